// Stand-in for PlayFab's JSON wrapper (PlayFab.Json), handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}

		public static string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}
