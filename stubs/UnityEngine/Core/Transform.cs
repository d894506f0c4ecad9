// Stand-in for UnityEngine's Transform (engine not rebuilt): parent TRS hierarchy, Translate/Rotate, Find, child enumeration
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// These are public fields here, but properties in Unity, so an assignment such as
        /// localPosition.x = 1 compiles here and not against Unity.
        /// </summary>
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Public here, so a Transform can be made with new, while Unity's Transform has no public
        /// constructor and only comes from a GameObject.
        /// </summary>
        public Transform() { }

        public Transform parent
        {
            get { return parentRaw; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentRaw != null) t = t.parentRaw;
                return t;
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.destroyed) p = null;
            if (ReferenceEquals(p, parentRaw)) return;
            for (Transform t = p; (object)t != null; t = t.parentRaw)
                if (ReferenceEquals(t, this)) { Debug.LogError("Can't parent a transform under itself: " + name); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var before = Engine.ActiveStates(gameObject);
            GameObject oldRoot = root.gameObject;
            if ((object)parentRaw != null) parentRaw.children.Remove(this);
            parentRaw = p;
            if ((object)p != null) p.children.Add(this);
            else gameObject.ownScene = oldRoot.ownScene;    // un-parented: stays in the scene it was in
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ActivationChanged(before);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return (object)parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set { localPosition = (object)parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentRaw == null ? localRotation : parentRaw.rotation * localRotation; }
            set { localRotation = (object)parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return (object)parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); }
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

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        // In Unity's rule, Self space moves along the object's own axes: position += rotation * v.
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list here, while Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        // A descendant by name or path "a/b", inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
