// Stand-in for Unity's Component and Behaviour, the parts attached to a GameObject; no engine is available here.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject => gameObjectValue;

		public Transform transform => gameObjectValue?.transform;

		public T GetComponent<T>() => gameObjectValue.GetComponent<T>();

		public T GetComponentInChildren<T>() => gameObjectValue.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);

		internal virtual void EngineRefresh()
		{
		}

		internal override void EngineDestroy()
		{
			if (destroyed)
				return;
			RemoveRef(gameObjectValue.components, this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				EngineRefresh();
			}
		}

		public bool isActiveAndEnabled => enabledValue && !destroyed && gameObjectValue.activeInHierarchy;
	}
}
