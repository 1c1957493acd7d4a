// Stand-in for Unity's serialization rules: which fields a scene, a prefab or an asset holds, and how Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                return false;
            if (f.Name.Contains("k__BackingField"))
                return f.IsDefined(typeof(SerializeField), true) || HasOdinSerialize(f);
            // A public or marked field counts whatever its type. Unity also skips fields of types
            // it cannot serialize, such as dictionaries, multidimensional arrays and lists of
            // lists, so more fields are copied here than Unity would copy.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || HasOdinSerialize(f);
        }

        private static bool HasOdinSerialize(MemberInfo m) => m.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute");

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f))
                        yield return f;
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
            && t.Namespace?.StartsWith("System") != true && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }

    /// <summary>Instantiate's copy: the hierarchy, each component's serialized fields, references inside the copy pointing at the copy.</summary>
    internal static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateCopies(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, 0);
            if (parent != null)
                root.transform.SetParent(parent, false);
            root.SetActive(original.activeSelf);
            return root;
        }

        private static GameObject CreateCopies(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(false);
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.anchoredPosition = rf.anchoredPosition;
                rt.pivot = rf.pivot;
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
            }
            copy.layer = original.layer;
            copy.tag = original.tag;
            foreach (Component c in original.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                if (c is Behaviour b)
                    ((Behaviour)cc).enabled = b.enabled;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CreateCopies(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                if (child.gameObject.activeSelf)
                    childCopy.SetActive(true);
            }
            return copy;
        }

        internal static Object CloneAsset(Object original)
        {
            // Unity's Instantiate of an asset copies through serialization, but this is a shallow
            // memberwise copy. Arrays, lists and nested objects stay shared with the original, and
            // fields Unity would not serialize are copied as well.
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Delegate d when d.Target is Object target && map.TryGetValue(target, out Object copy):
                    return Delegate.CreateDelegate(d.GetType(), copy, d.Method);
                case string _:
                    return value;
                case Array array:
                    {
                        var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                            copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                        return copy;
                    }
                case IList list when value.GetType().IsGenericType:
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                            copy.Add(CopyValue(item, map, depth + 1));
                        return copy;
                    }
                // Unity does not serialize dictionaries, so its clone keeps whatever its own field
                // initializer builds; here the entries are copied into the clone.
                case IDictionary dict when value.GetType().IsGenericType:
                    {
                        var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                        foreach (DictionaryEntry e in dict)
                            copy[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                        return copy;
                    }
            }
            Type t = value.GetType();
            if (depth < 10 && Serialization.IsPlainSerializable(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // A class object that reaches this point, such as one without [Serializable], ends up
            // shared by the original and the clone. Unity does not serialize such a class, so its
            // clone keeps its own initializer value instead.
            return value;
        }
    }

    /// <summary>What a scene with every reference set would give: a component made by the stand-in gets a blank object for each null serialized reference.</summary>
    internal static class BlankReferences
    {
        private static readonly Stack<Type> Filling = new Stack<Type>();

        internal static void Fill(Component c) => Fill(c, c.gameObject);

        private static void Fill(object target, GameObject owner)
        {
            Type type = target.GetType();
            if (Filling.Contains(type) || Filling.Count > 6)
                return;
            Filling.Push(type);
            try
            {
                foreach (FieldInfo f in Serialization.SerializedFields(type))
                {
                    // a toggle that the scene puts in no group has none
                    if (f.GetValue(target) != null || target is UI.Toggle && f.FieldType == typeof(UI.ToggleGroup))
                        continue;
                    object blank = Blank(f.FieldType, f.Name, owner);
                    if (blank != null)
                        f.SetValue(target, blank);
                }
            }
            finally
            {
                Filling.Pop();
            }
        }

        private static object Blank(Type t, string fieldName, GameObject owner)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(t);
            bool ours = t.Assembly == typeof(Object).Assembly;
            if (t == typeof(GameObject))
                return Child(fieldName, owner, false);
            if (t == typeof(Transform) || t == typeof(RectTransform))
                return Child(fieldName, owner, false).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || Filling.Contains(t))
                    return null;
                bool prefab = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                if (!ours && !prefab && IsSingleton(t))
                {
                    Object existing = Object.FindObjectOfType(t);
                    if (existing != null)
                        return existing;
                }
                return Child(fieldName, owner, prefab).AddComponent(t);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
                return ours && !t.IsAbstract ? ScriptableObject.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null)
                    return null;
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = fieldName;
                return asset;
            }
            if (Serialization.IsPlainSerializable(t))
            {
                object holder = Activator.CreateInstance(t, true);
                Fill(holder, owner);
                return holder;
            }
            return null;
        }

        /// <summary>A view that keeps its one instance in a static field: a reference to it points at the one the scene holds.</summary>
        private static bool IsSingleton(Type t) =>
            t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType.IsAssignableFrom(t))
            || t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(p => p.PropertyType.IsAssignableFrom(t));

        private static GameObject Child(string name, GameObject owner, bool asset)
        {
            if (asset)
                return new GameObject(name, true);
            var go = new GameObject(name, owner.isAsset);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
