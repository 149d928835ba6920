// Stand-in for Unity's built-in components (camera, renderer, animator, audio source, canvas); no engine is available here.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		static Camera mainCamera;

		/// <summary>
		/// Unity's main is read-only and needs the MainCamera tag. Here a camera set through the
		/// setter is returned first, otherwise the first enabled camera on an active object,
		/// whatever its tag.
		/// </summary>
		public static Camera main
		{
			get
			{
				if (mainCamera)
					return mainCamera;
				foreach (GameObject go in GameObject.all)
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c is not null && c.enabled)
						return c;
				}
				return null;
			}
			set { mainCamera = value; }
		}
	}

	public class Renderer : Component
	{
		Material materialValue;

		public Material material => materialValue ??= new Material { name = name };
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		bool playing;

		// The host's side: the behaviours on the controller's state machine, as the scene's controller holds them.
		public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		internal override void EngineRefresh()
		{
			bool wanted = isActiveAndEnabled;
			if (wanted && !playing)
				foreach (StateMachineBehaviour behaviour in behaviours)
					behaviour.OnStateMachineEnter(this, 0);
			playing = wanted;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			return integers.TryGetValue(name, out int value) ? value : 0;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal bool playing;

		public AudioClip clip { get; set; }

		public void Play()
		{
			playing = clip;
		}
	}

	public sealed class Canvas : Behaviour
	{
		public static int forceUpdateCount;

		public float scaleFactor => 1f;

		public static void ForceUpdateCanvases()
		{
			forceUpdateCount++;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;
	}
}
