// Stand-in for PlayFab's error types (PlayFabError, PlayFabErrorCode) of the PlayFab client SDK.
namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Unknown = 1,
		InvalidParams = 1000,
		AccountNotFound = 1001,
		InvalidFacebookToken = 1013,
		ItemNotFound = 1047,
		WrongVirtualCurrency = 1052,
		WrongPrice = 1053,
		NameNotAvailable = 1058,
		InsufficientFunds = 1059,
		NotAuthenticated = 1074,
		ServiceUnavailable = 1123,
		ConcurrentEditError = 1133,
		UsersAlreadyFriends = 1183
	}

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
	}
}
