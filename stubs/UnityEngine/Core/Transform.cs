// Stand-in for Unity's UnityEngine.Transform and RectTransform: the parent/children hierarchy and the stored placement values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Unlike Unity, the getter and setter only add or subtract the parent's position,
            // ignoring the parent's rotation and scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            // The value becomes the local rotation as given, so under a rotated parent the world
            // rotation differs from the value set, unlike Unity.
            set => localRotation = value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Unity multiplies in the parents' scales; here it is the local scale alone.
        /// </summary>
        public Vector3 lossyScale => localScale;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                    t = t._parent;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// worldPositionStays is ignored and the local values are kept either way, where Unity with
        /// true changes them to keep the world placement.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent)
                return;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                foreach (Transform t in SelfAndDescendants())
                {
                    t.gameObject.sceneHandle = p.gameObject.sceneHandle;
                    t.gameObject.isAsset = p.gameObject.isAsset;
                }
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive)
                Lifecycle.HierarchyActivationChanged(gameObject, isActive);
        }

        public Transform Find(string n)
        {
            string[] parts = n.Split('/');
            Transform t = this;
            foreach (string part in parts)
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
                return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList())
                child.SetParent(null);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t._parent)
                if (t == p)
                    return true;
            return false;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        /// <summary>
        /// relativeTo is ignored, so the rotation is always applied in local space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Translate(float x, float y, float z, Space relativeTo) => localPosition += new Vector3(x, y, z);

        public void Translate(Vector3 translation) => localPosition += translation;

        public Vector3 TransformPoint(Vector3 p) => position + p;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
                foreach (Transform t in child.SelfAndDescendants())
                    yield return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}
