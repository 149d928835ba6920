// Stand-in for Unity's Transform and RectTransform: position, rotation, scale and the object hierarchy; no engine is available here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent => parentValue;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// Only direct children are matched by exact name; Unity also accepts a '/' path to search
		/// deeper in the hierarchy.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetAsLastSibling()
		{
			if (parentValue is null)
				return;
			RemoveRef(parentValue.children, this);
			parentValue.children.Add(this);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform t = parent; t is not null; t = t.parentValue)
				if (ReferenceEquals(t, this))
					return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			gameObject.EngineRefresh();
		}

		internal void Attach(Transform p)
		{
			if (parentValue is not null)
				RemoveRef(parentValue.children, this);
			parentValue = p;
			p?.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentValue is null ? localPosition : parentValue.LocalToWorld(localPosition); }
			set { localPosition = parentValue is null ? value : parentValue.WorldToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue is null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Vector3 up => rotation * Vector3.up;

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformPoint(float x, float y, float z) => LocalToWorld(new Vector3(x, y, z));

		internal Vector3 LocalToWorld(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(p, localScale) + localPosition;
			return parentValue is null ? v : parentValue.LocalToWorld(v);
		}

		internal Vector3 WorldToLocal(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * ((parentValue is null ? p : parentValue.WorldToLocal(p)) - localPosition);
			return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
		}

		static float Divide(float a, float b) => b == 0f ? 0f : a / b;

		internal override void EngineDestroy()
		{
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		Vector2 size = new Vector2(100f, 100f);

		/// <summary>
		/// The rect always starts at the origin here; in Unity its position depends on the pivot,
		/// so with the default centre pivot a 100 by 100 rect starts at -50, -50.
		/// </summary>
		public Rect rect => new Rect(0f, 0f, size.x, size.y);

		public Vector2 sizeDelta
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// This sets the size directly and ignores anchors, whereas Unity changes sizeDelta
		/// according to the current anchors.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				this.size.x = size;
			else
				this.size.y = size;
		}

		public void SetSizeWithCurrentAnchors(Axis axis, double size) => SetSizeWithCurrentAnchors(axis, (float)size);

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			fourCornersArray[0] = TransformPoint(0f, 0f, 0f);
			fourCornersArray[1] = TransformPoint(0f, size.y, 0f);
			fourCornersArray[2] = TransformPoint(size.x, size.y, 0f);
			fourCornersArray[3] = TransformPoint(size.x, 0f, 0f);
		}
	}
}
