// Stand-in for the Unity engine's Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
            }
            Engine.ActiveChanged(gameObject, was);
        }

        /// <summary>
        /// Matches only direct children by exact name, unlike Unity, where Find also follows paths
        /// with '/' through deeper children.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in mChildren) if (c.name == n) return c;
            return null;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = mParent == null ? p : mParent.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0.0f ? 0.0f : a / b; }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Translate(Vector3 translation) { localPosition += localRotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100.0f, 100.0f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        /// <summary>
        /// Built from sizeDelta and pivot alone, with anchors and offsets ignored, unlike Unity,
        /// where the rect also depends on the anchors and the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r)
            {
                anchoredPosition = r.anchoredPosition;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                sizeDelta = r.sizeDelta;
                pivot = r.pivot;
                offsetMin = r.offsetMin;
                offsetMax = r.offsetMax;
            }
        }
    }
}
