// Stand-in for Unity's UnityEngine.Resources: reads the game's assets, shipped as JSON data files under Resources/, into the real classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads an asset from its JSON file and caches it by path, so later loads of that path return
    /// the same instance. A missing file or an asset of another type gives null.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// An asset is a file &lt;path&gt;.json. Its "$type" names the class (a GameObject prefab lists "components" and "children");
    /// every other key sets the field or property of that name. A value for a UnityEngine.Object field is the path of another
    /// asset (one shared copy, as in Unity), an inline object with "$type", or {"$ref": "Child/Path"} inside a prefab;
    /// an object with "$type" makes an instance of that class (for polymorphic lists); dictionaries are JSON objects.
    /// </summary>
    public static class Resources
    {
        /// <summary>The environment variable that points the asset folder elsewhere.</summary>
        public const string PathVariable = "UNITY_RESOURCES_PATH";

        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        public static string Root
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PathVariable);
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Resources") : path;
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (Cache.TryGetValue(path, out Object cached) && cached != null)
                return type.IsInstanceOfType(cached) ? cached : null;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
                return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var reader = new AssetReader(path);
                Object asset = (Object)reader.Read(doc.RootElement, typeof(Object), null);
                if (asset != null && asset.name == asset.GetType().Name)
                    asset.name = Path.GetFileName(path);
                Cache[path] = asset;
                reader.ResolveReferences();
                return type.IsInstanceOfType(asset) ? asset : null;
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.GetRelativePath(Root, f).Replace('\\', '/').Replace(".json", "")))
                .Where(a => a != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));

        /// <summary>
        /// The request is already complete when it is returned, while Unity finishes a
        /// ResourceRequest over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { asset = Load(path, type) };
            request.Complete();
            return request;
        }

        private sealed class AssetReader
        {
            private readonly List<(object target, MemberInfo member, GameObject root, string path)> _references = new List<(object, MemberInfo, GameObject, string)>();
            private readonly List<(IDictionary dict, object key, Type type, GameObject root, string path)> _entryReferences = new List<(IDictionary, object, Type, GameObject, string)>();
            private string _path;

            public AssetReader(string path)
            {
                _path = path;
            }

            /// <summary>The asset being read is known by its path before its fields are read, so an asset may name itself.</summary>
            private void Register(Object asset)
            {
                if (_path == null)
                    return;
                Cache[_path] = asset;
                _path = null;
            }

            public object Read(JsonElement e, Type type, GameObject root)
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.Null:
                    case JsonValueKind.Undefined:
                        return null;
                    case JsonValueKind.String when typeof(Object).IsAssignableFrom(type):
                        return Load(e.GetString(), type);
                    case JsonValueKind.String when type.IsEnum:
                        return Enum.Parse(type, e.GetString());
                    case JsonValueKind.Array when type.IsArray:
                        {
                            Type element = type.GetElementType();
                            var items = e.EnumerateArray().Select(x => Read(x, element, root)).ToArray();
                            var array = Array.CreateInstance(element, items.Length);
                            for (int i = 0; i < items.Length; i++)
                                array.SetValue(items[i], i);
                            return array;
                        }
                    case JsonValueKind.Array when typeof(IList).IsAssignableFrom(type):
                        {
                            var list = (IList)Activator.CreateInstance(type);
                            Type element = type.GetGenericArguments().FirstOrDefault() ?? typeof(object);
                            foreach (JsonElement x in e.EnumerateArray())
                                list.Add(Read(x, element, root));
                            return list;
                        }
                    case JsonValueKind.Array when type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color):
                        {
                            float[] v = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                            if (type == typeof(Vector2))
                                return new Vector2(v[0], v[1]);
                            if (type == typeof(Vector3))
                                return new Vector3(v[0], v[1], v[2]);
                            return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
                        }
                    case JsonValueKind.Object:
                        return ReadObject(e, type, root);
                    default:
                        return JsonSerializer.Deserialize(e.GetRawText(), Nullable.GetUnderlyingType(type) ?? type);
                }
            }

            private object ReadObject(JsonElement e, Type type, GameObject root)
            {
                if (e.TryGetProperty("$ref", out JsonElement reference))
                    return new PendingReference(reference.GetString());
                Type actual = e.TryGetProperty("$type", out JsonElement typeName) ? FindType(typeName.GetString()) : type;
                if (typeof(IDictionary).IsAssignableFrom(actual) && actual.IsGenericType)
                {
                    var dict = (IDictionary)Activator.CreateInstance(actual);
                    Type[] args = actual.GetGenericArguments();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        object value = Read(p.Value, args[1], root);
                        if (value is PendingReference pending)
                            _entryReferences.Add((dict, ReadKey(p.Name, args[0]), args[1], root, pending.Path));
                        else
                            dict[ReadKey(p.Name, args[0])] = value;
                    }
                    return dict;
                }
                if (actual == typeof(GameObject))
                    return ReadGameObject(e, root);
                object target = typeof(ScriptableObject).IsAssignableFrom(actual)
                    ? ScriptableObject.CreateInstance(actual)
                    : Activator.CreateInstance(actual, true);
                if (target is Object asset)
                    Register(asset);
                Fill(target, e, root);
                return target;
            }

            private GameObject ReadGameObject(JsonElement e, GameObject root)
            {
                var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
                Register(go);
                root = root ?? go;
                if (e.TryGetProperty("active", out JsonElement active))
                    go.SetActive(active.GetBoolean());
                if (e.TryGetProperty("children", out JsonElement children))
                    foreach (JsonElement child in children.EnumerateArray())
                        ReadGameObject(child, root).transform.SetParent(go.transform, false);
                if (e.TryGetProperty("components", out JsonElement components))
                {
                    foreach (JsonElement ce in components.EnumerateArray())
                    {
                        Type ct = FindType(ce.GetProperty("$type").GetString());
                        var c = (Component)Activator.CreateInstance(ct, true);
                        c.gameObject = go;
                        go.components.Add(c);
                        Fill(c, ce, root);
                        BlankReferences.Fill(c);
                    }
                }
                return go;
            }

            private void Fill(object target, JsonElement e, GameObject root)
            {
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    if (p.Name.StartsWith("$") || p.Name == "components" || p.Name == "children")
                        continue;
                    MemberInfo member = FindMember(target.GetType(), p.Name);
                    if (member == null)
                        throw new InvalidDataException("No field or property '" + p.Name + "' in " + target.GetType().FullName);
                    Type memberType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                    object value = Read(p.Value, memberType, root);
                    if (value is PendingReference pending)
                    {
                        _references.Add((target, member, root, pending.Path));
                        continue;
                    }
                    Set(target, member, value);
                }
            }

            public void ResolveReferences()
            {
                foreach (var (target, member, root, path) in _references)
                {
                    Type memberType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                    Transform found = path == "" ? root.transform : root.transform.Find(path);
                    object value = found == null ? null : memberType == typeof(GameObject) ? found.gameObject : (object)found.gameObject.GetComponent(memberType);
                    Set(target, member, value);
                }
                foreach (var (dict, key, type, root, path) in _entryReferences)
                {
                    Transform found = root.transform.Find(path);
                    dict[key] = found == null ? null : type == typeof(GameObject) ? found.gameObject : (object)found.gameObject.GetComponent(type);
                }
            }

            private static void Set(object target, MemberInfo member, object value)
            {
                if (member is FieldInfo f)
                    f.SetValue(target, value);
                else
                    ((PropertyInfo)member).SetValue(target, value);
            }

            private static object ReadKey(string key, Type type)
            {
                if (type == typeof(string))
                    return key;
                if (type.IsEnum)
                    return Enum.Parse(type, key);
                return Convert.ChangeType(key, type);
            }

            private static MemberInfo FindMember(Type type, string name)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(name, flags);
                    if (f != null)
                        return f;
                    PropertyInfo p = t.GetProperty(name, flags);
                    if (p != null && p.CanWrite)
                        return p;
                }
                return null;
            }

            internal static Type FindType(string name)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(name);
                    if (t != null)
                        return t;
                }
                throw new InvalidDataException("Unknown type in asset: " + name);
            }

            private sealed class PendingReference
            {
                public readonly string Path;

                public PendingReference(string path)
                {
                    Path = path;
                }
            }
        }
    }
}
