// Stand-in for PlayFab's shared model base (PlayFab.SharedModels).
namespace PlayFab.SharedModels
{
	public class PlayFabResultCommon
	{
	}
}
