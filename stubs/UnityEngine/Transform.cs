// Part of the plain Unity engine stand-in written for this project: Transform and RectTransform
// (hierarchy, local and world position, rotation and scale). No rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyLinks (Transform other)
		{
			gameObject = other.gameObject;
			parentTransform = other.parentTransform;
			children = other.children;
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			if (parentTransform != null) parentTransform.children [parentTransform.children.IndexOf (other)] = this;
			foreach (Transform c in children) c.parentTransform = this;
		}

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (!was && now) Engine.Activate (gameObject);
			else if (was && !now) Engine.Deactivate (gameObject);
		}
		static float Div (float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		/// <summary>
		/// A root transform is left where it is in this stub, unlike Unity, where the same call
		/// also reorders root objects within their scene.
		/// </summary>
		public void SetSiblingIndex (int index) { if (parentTransform == null) return; List<Transform> l = parentTransform.children; l.Remove (this); l.Insert (Math.Min (index, l.Count), this); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild (string path) { return Find (path); }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale {
			get { Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale; return new Vector3 (p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 s = new Vector3 (p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return position + rotation * s;
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 d = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (d.x, localScale.x), Div (d.y, localScale.y), Div (d.z, localScale.z));
		}
		public void Rotate (Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis (angle, axis); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2 (100f, 100f);

		/// <summary>
		/// In this stub the anchored position is always the local x and y; in Unity it is measured
		/// from the anchor reference point, so it matches the local position only for some anchor
		/// and pivot setups.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// This stub has no anchors, so the rect is always sizeDelta placed around the pivot; in
		/// Unity, anchors that are apart add part of the parent's size, so rect and sizeDelta can
		/// differ.
		/// </summary>
		public Rect rect { get { return new Rect (-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors (Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta = new Vector2 (size, sizeDelta.y);
			else sizeDelta = new Vector2 (sizeDelta.x, size);
		}
		public enum Axis { Horizontal, Vertical }
	}
}
