// Stand-in for UnityEngine.GameObject, the scene object holding components; no engine is available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;
		readonly Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			objectName = name;
			// Every object gets a RectTransform here, unlike Unity, where only UI objects have one
			// and the others get a plain Transform.
			transformValue = new RectTransform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			all.Add(this);
		}

		public Transform transform => transformValue;

		public GameObject gameObject => this;

		public bool activeSelf => activeSelfValue;

		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active => activeInHierarchy;

		public bool activeInHierarchy => activeSelfValue && !destroyed && (transformValue.parentValue is null || transformValue.parentValue.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeSelfValue || destroyed)
				return;
			activeSelfValue = value;
			EngineRefresh();
		}

		/// <summary>
		/// Only an exact name match is tried here. Unity also accepts a path with slashes through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in all)
				if (go.objectName == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					list.Add(t);
					if (first)
						return;
				}
			}
			foreach (Transform child in transformValue.children)
			{
				child.gameObject.Collect(list, includeInactive, first);
				if (first && list.Count > 0)
					return;
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			c.EngineRefresh();
			return c;
		}

		internal Component Attach(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return transformValue;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
				MonoBehaviour.all.Add(mb);
			return c;
		}

		internal void EngineRefresh()
		{
			foreach (Component c in components.ToArray())
				c.EngineRefresh();
			foreach (Transform child in transformValue.children.ToArray())
				child.gameObject.EngineRefresh();
		}

		internal override void EngineDestroy()
		{
			if (destroyed)
				return;
			foreach (Component c in components.ToArray())
				c.EngineDestroy();
			foreach (Transform child in transformValue.children.ToArray())
				child.gameObject.EngineDestroy();
			transformValue.Attach(null);
			RemoveRef(all, this);
			transformValue.destroyed = true;
			destroyed = true;
		}
	}
}
