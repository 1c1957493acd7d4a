// Stand-in for Unity's UnityEngine.Object: names, copies (Instantiate), destruction and Unity's "destroyed equals null" rule.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Follows Unity's rule that a destroyed object equals null and converts to false. Unlike
    /// Unity, Destroy with a delay ignores the delay and queues the object for the end of the
    /// current frame, and the worldPositionStays argument of Instantiate is ignored.
    /// DontDestroyOnLoad moves the object's root hierarchy into the dontDestroyOnLoad scene.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public string name
        {
            get => _name ?? GetType().Name;
            set => _name = value;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Instantiate((Object)original, null);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original) => Instantiate(original, null);

        /// <summary>Copies an object as Unity does: a GameObject with its components, their serialized fields and its children;
        /// references inside the copied hierarchy point at the copies.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return Cloner.CloneGameObject(go, parent);
            if (original is Component c)
            {
                GameObject copy = Cloner.CloneGameObject(c.gameObject, parent);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            return Cloner.CloneAsset(original);
        }

        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);

        public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj);

        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go == null)
                return;
            Transform root = go.transform.root;
            root.gameObject.MoveToScene(SceneManagement.SceneManager.dontDestroyOnLoadScene);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.sceneObjects.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                        found.Add(c);
            }
            return found.ToArray();
        }
    }
}
