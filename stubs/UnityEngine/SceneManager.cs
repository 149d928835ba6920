// Stand-in for UnityEngine.SceneManagement: scenes are builders that the host registers; no engine is available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name)
		{
			this.name = name;
		}

		public string name { get; }
	}

	public static class SceneManager
	{
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string activeScene = "";
		static string pendingScene;

		public static void LoadScene(string sceneName)
		{
			// Unlike Unity, which logs an error for a scene missing from the build, an
			// unregistered name throws here, and outside a Step the load runs at once.
			if (!builders.TryGetValue(sceneName, out Action builder))
				throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it was not registered with UnityHost.RegisterScene.");
			if (UnityHost.inFrame)
			{
				pendingScene = sceneName;
				return;
			}
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parentValue is null && !go.dontDestroyOnLoad)
					go.EngineDestroy();
			activeScene = sceneName;
			builder();
		}

		public static Scene GetActiveScene() => new Scene(activeScene);

		internal static void LoadPending()
		{
			string scene = pendingScene;
			pendingScene = null;
			if (scene is not null)
				LoadScene(scene);
		}

		internal static void Clear()
		{
			builders.Clear();
			activeScene = "";
			pendingScene = null;
		}
	}
}
