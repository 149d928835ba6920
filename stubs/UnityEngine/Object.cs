// Stand-in for UnityEngine.Object, the base of scene objects and assets; no engine is available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName = "";
		internal bool destroyed;
		internal static List<(Object obj, float due)> pendingDestroys = new List<(Object obj, float due)>();

		public string name
		{
			get { return this is Component c && c.gameObject is not null ? c.gameObject.name : objectName; }
			set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !(o is null || o.destroyed);

		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, Quaternion.identity);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, Quaternion.identity);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				pendingDestroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is not null)
				obj.EngineDestroy();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
			while (t?.parentValue is not null)
				t = t.parentValue;
			if (t is not null)
				t.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjects<T>(true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjects<T>(false);

		static T[] FindObjects<T>(bool first) where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in GameObject.all)
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T g)
					list.Add(g);
				foreach (Component c in go.components)
					if (c is T t && !c.destroyed)
						list.Add(t);
				if (first && list.Count > 0)
					break;
			}
			return list.ToArray();
		}

		internal virtual void EngineDestroy()
		{
			destroyed = true;
		}

		internal static void RunDestroys()
		{
			while (true)
			{
				int i = pendingDestroys.FindIndex(p => p.due <= Time.time);
				if (i < 0)
					break;
				Object obj = pendingDestroys[i].obj;
				pendingDestroys.RemoveAt(i);
				obj.EngineDestroy();
			}
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
				list.RemoveAt(i);
		}

		static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				// MemberwiseClone is shallow, so reference fields such as a Material's
				// dictionaries stay shared with the original. Unity's Instantiate gives an asset
				// an independent copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(source, map, sources);
			foreach (Component c in sources)
				CopyFields(c, (Component)map[c], map);
			root.name = source.name + "(Clone)";
			root.transform.Attach(parent);
			if (parent is null || worldPositionStays)
			{
				root.transform.position = source.transform.position;
				root.transform.rotation = source.transform.rotation;
			}
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation;
			}
			root.EngineRefresh();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				map[c] = go.Attach(c.GetType());
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map, sources).transform.Attach(go.transform);
			return go;
		}

		static void CopyFields(Component source, Component target, Dictionary<object, object> map)
		{
			if (source is Transform st && target is Transform tt)
			{
				tt.localPosition = st.localPosition;
				tt.localRotation = st.localRotation;
				tt.localScale = st.localScale;
			}
			if (source is Behaviour sb && target is Behaviour tb)
				tb.enabledValue = sb.enabledValue;
			// Every instance field is copied here, private ones too, and class instances other
			// than those Remap handles are shared with the source. Unity copies only serialized
			// fields (public or marked for serialization). It gives serializable classes fresh
			// copies and leaves other private fields at their defaults.
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out object mapped) ? mapped : o;
				case UnityEvent e:
					return e.Copy();
				case RectOffset r:
					return new RectOffset(r.left, r.right, r.top, r.bottom);
				case Array a when a.Rank == 1:
					Array array = (Array)a.Clone();
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Remap(a.GetValue(i), map), i);
					return array;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList list = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l)
						list.Add(Remap(item, map));
					return list;
				default:
					return value;
			}
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
