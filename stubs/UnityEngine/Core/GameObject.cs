// Stand-in for Unity's UnityEngine.GameObject: components, activation (SetActive, activeSelf, activeInHierarchy), scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list whose first entry is the transform, works out activation up the
    /// parent chain and lists scene objects in sceneObjects.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>Every GameObject that lives in a scene (assets such as prefabs are not in this list).</summary>
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal int sceneHandle;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            // Every GameObject gets a RectTransform here, while Unity gives a plain Transform to
            // objects created this way.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            if (!asAsset)
            {
                sceneHandle = SceneManager.sceneForNewObjects.handle;
                sceneObjects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws when a tag not defined in its tag
        /// list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string t) => tag == t;

        public Scene scene => isAsset ? default : SceneManager.FindByHandle(transform.root.gameObject.sceneHandle);

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed)
                    return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject._activeSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
                Lifecycle.HierarchyActivationChanged(this, isActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            BlankReferences.Fill(c);
            Lifecycle.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToList())
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isAsset)
                    found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>
        /// The name is matched exactly, so a '/' is not read as a hierarchy path the way Unity's
        /// Find reads it.
        /// </summary>
        public static GameObject Find(string name) =>
            sceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal void MoveToScene(Scene target)
        {
            foreach (Transform t in transform.SelfAndDescendants())
                t.gameObject.sceneHandle = target.handle;
        }
    }
}
