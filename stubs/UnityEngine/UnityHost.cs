// Stand-in for Unity's player loop and scene loading: the host steps frames and builds scene objects; no engine is available here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static int frameCount;
		internal static bool inFrame;

		/// <summary>
		/// Unlike Unity's player loop, a step sends only Start, Update and LateUpdate, with no
		/// FixedUpdate or rendering callbacks, and a scene load requested during it runs only after
		/// the frame ends.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			frameCount++;
			Time.Advance(deltaTime);
			inFrame = true;
			try
			{
				MonoBehaviour[] behaviours = MonoBehaviour.all.ToArray();
				foreach (MonoBehaviour b in behaviours)
					if (b.live && !b.started)
					{
						b.started = true;
						b.SendEngineMessage("Start");
					}
				foreach (MonoBehaviour b in behaviours)
					if (b.live && b.started)
						b.SendEngineMessage("Update");
				foreach (MonoBehaviour b in behaviours)
					if (b.live && b.started)
						b.SendEngineMessage("LateUpdate");
				MonoBehaviour.RunInvocations();
				Object.RunDestroys();
			}
			finally
			{
				inFrame = false;
			}
			SceneManager.LoadPending();
			Input.EndFrame();
		}

		public static void Steps(int frames, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < frames; i++)
				Step(deltaTime);
		}

		public static T Create<T>(string name, Action<T> setup = null) where T : Component
		{
			GameObject go = new GameObject(name);
			go.activeSelfValue = false;
			T component = go.AddComponent<T>();
			Fill(component);
			setup?.Invoke(component);
			go.SetActive(true);
			return component;
		}

		public static T Fill<T>(T component) where T : Component
		{
			Fill(component, new List<Type> { component.GetType() });
			return component;
		}

		/// <summary>
		/// Unity leaves an unassigned object reference null; here each null public field gets a
		/// made-up child object, component or asset instead. The chain list stops recursion into a
		/// type that is already being filled.
		/// </summary>
		static void Fill(Component component, List<Type> chain)
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true || f.GetValue(component) is not null)
					continue;
				object value = Make(f.FieldType, f.Name, component.gameObject, chain);
				if (value is not null)
					f.SetValue(component, value);
			}
		}

		static object Make(Type type, string name, GameObject owner, List<Type> chain)
		{
			if (type == typeof(GameObject))
				return Child(name, owner);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || chain.Contains(type))
					return null;
				GameObject go = Child(name, owner);
				go.activeSelfValue = false;
				Component c = go.AddComponent(type);
				Fill(c, new List<Type>(chain) { type });
				go.SetActive(true);
				return c;
			}
			if (type == typeof(Sprite))
				return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			if (type == typeof(AudioClip))
				return AudioClip.Create(name, 0f);
			if (type == typeof(Texture) || type == typeof(Texture2D))
				return new Texture2D(1, 1) { name = name };
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			bool hasDefaultConstructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is not null;
			if (!type.IsClass || type.IsAbstract || !hasDefaultConstructor || type == typeof(Object))
				return null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.Assembly != typeof(object).Assembly)
				return Activator.CreateInstance(type, true);
			return null;
		}

		static GameObject Child(string name, GameObject owner)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		public static void RegisterScene(string name, Action builder)
		{
			SceneManager.builders[name] = builder;
		}

		/// <summary>
		/// Unity has no such call; it destroys root objects in up to three passes, logging
		/// failures, then clears all static state.
		/// </summary>
		public static void Reset()
		{
			for (int pass = 0; pass < 3 && GameObject.all.Count > 0; pass++)
				foreach (GameObject go in GameObject.all.ToArray())
					if (go.transform.parentValue is null)
					{
						try
						{
							go.EngineDestroy();
						}
						catch (Exception e)
						{
							Console.WriteLine("UnityHost.Reset: " + go.name + ": " + e.Message);
						}
					}
			foreach (MonoBehaviour b in MonoBehaviour.all)
				b.destroyed = true;
			foreach (GameObject go in GameObject.all)
				go.destroyed = true;
			GameObject.all.Clear();
			MonoBehaviour.all.Clear();
			MonoBehaviour.invocations.Clear();
			Object.pendingDestroys.Clear();
			SceneManager.Clear();
			Input.Clear();
			Time.Clear();
			Random.InitState(0);
			Application.openedURLs.Clear();
			Application.version = "1.0";
			Screen.SetResolution(1280, 720, false);
			Canvas.forceUpdateCount = 0;
			Camera.main = null;
			frameCount = 0;
			inFrame = false;
		}

		public static IEnumerable<MonoBehaviour> Behaviours() => MonoBehaviour.all.Where(b => !b.destroyed).ToArray();

		public static void SendMessageToAll(string methodName, params object[] args)
		{
			args ??= new object[0];
			foreach (MonoBehaviour b in MonoBehaviour.all.ToArray())
				if (b.live)
					b.SendEngineMessage(methodName, args);
		}
	}
}
