using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Manager.Save
{
    /// <summary>
    /// Saves game states to files under Application.persistentDataPath (paths such as
    /// "RentaBex/Bang/bang_20240101_120000_v1.sav"), written with protobuf-net's runtime model.
    /// </summary>
    public static class SaveManager
    {
        private const int FirstSubTypeNumber = 100;

        private static readonly Dictionary<Type, RuntimeTypeModel> Models = new Dictionary<Type, RuntimeTypeModel>();

        internal static RuntimeTypeModel GetModel(Type rootType)
        {
            RuntimeTypeModel model;
            if (!Models.TryGetValue(rootType, out model))
            {
                model = CreateModel(rootType);
                Models.Add(rootType, model);
            }
            return model;
        }

        public static void SaveGameState<T>(T gameState, string path)
        {
            string fullPath = GetFullPath(path);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                using (FileStream stream = File.Create(fullPath))
                {
                    GetModel(typeof(T)).Serialize(stream, gameState);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("SaveManager - cannot save " + path + " : " + e.Message);
            }
        }

        public static T LoadGameState<T>(string path)
        {
            using (FileStream stream = File.OpenRead(GetFullPath(path)))
            {
                return (T)GetModel(typeof(T)).Deserialize(stream, null, typeof(T));
            }
        }

        /// <summary>Every saved state matching the pattern (e.g. "RentaBex/Bang/bang_*.sav"), keyed by its path.</summary>
        public static Dictionary<string, T> GetLocalGameState<T>(string searchPattern)
        {
            Dictionary<string, T> gameStates = new Dictionary<string, T>();
            string directory = Path.GetDirectoryName(searchPattern) ?? string.Empty;
            string fullDirectory = GetFullPath(directory);
            if (!Directory.Exists(fullDirectory))
            {
                return gameStates;
            }

            foreach (string file in Directory.GetFiles(fullDirectory, Path.GetFileName(searchPattern)).OrderBy(f => f))
            {
                string path = directory.Length > 0 ? directory + "/" + Path.GetFileName(file) : Path.GetFileName(file);
                try
                {
                    gameStates.Add(path, LoadGameState<T>(path));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("SaveManager - cannot read " + path + " : " + e.Message);
                }
            }
            return gameStates;
        }

        public static void DeleteSavedGame(string path)
        {
            string fullPath = GetFullPath(path);
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        private static string GetFullPath(string path)
        {
            return Path.Combine(Application.persistentDataPath, path);
        }

        /// <summary>
        /// A model of the [ProtoContract] types reachable from the root type, read from their [ProtoMember]s
        /// (their [ProtoInclude]s are not used); the sub-types of a contract class, or of a contract interface
        /// used as a member type, are numbered from 100 in the order of their full names.
        /// </summary>
        private static RuntimeTypeModel CreateModel(Type rootType)
        {
            Type[] gameTypes = typeof(SaveManager).Assembly.GetTypes();
            const BindingFlags declaredMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            // The types reachable from the root, with their members and sub-types.
            List<Type> types = new List<Type>();
            Dictionary<Type, List<KeyValuePair<int, string>>> members = new Dictionary<Type, List<KeyValuePair<int, string>>>();
            Dictionary<Type, List<Type>> subTypes = new Dictionary<Type, List<Type>>();
            Queue<Type> pending = new Queue<Type>();
            pending.Enqueue(rootType);
            while (pending.Count > 0)
            {
                Type type = pending.Dequeue();
                if (types.Contains(type))
                {
                    continue;
                }
                types.Add(type);
                if (type.IsEnum)
                {
                    continue;
                }
                if (type.BaseType != null && IsContract(type.BaseType))
                {
                    pending.Enqueue(type.BaseType);
                }

                members[type] = new List<KeyValuePair<int, string>>();
                foreach (MemberInfo member in type.GetMembers(declaredMembers))
                {
                    ProtoMemberAttribute protoMember = member.GetCustomAttribute<ProtoMemberAttribute>();
                    if (protoMember == null || !(member is FieldInfo || member is PropertyInfo))
                    {
                        continue;
                    }
                    members[type].Add(new KeyValuePair<int, string>(protoMember.Tag, member.Name));
                    Type memberType = member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
                    Type elementType = GetElementType(memberType);
                    if (elementType.IsEnum || IsContract(elementType))
                    {
                        pending.Enqueue(elementType);
                    }
                }

                subTypes[type] = gameTypes.Where(t => IsDirectSubType(t, type)).OrderBy(t => t.FullName).ToList();
                subTypes[type].ForEach(pending.Enqueue);
            }

            // Every type is added before any member or sub-type refers to it, so none is added with its attributes.
            RuntimeTypeModel model = RuntimeTypeModel.Create();
            foreach (Type type in types)
            {
                MetaType metaType = model.Add(type, false);
                if (type.IsEnum)
                {
                    metaType.EnumPassthru = true;
                }
                else if (!type.IsInterface && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    metaType.UseConstructor = false;
                }
            }
            foreach (Type type in types.Where(t => !t.IsEnum))
            {
                MetaType metaType = model[type];
                members[type].ForEach(m => metaType.Add(m.Key, m.Value));
                int subTypeNumber = FirstSubTypeNumber;
                subTypes[type].ForEach(t => metaType.AddSubType(subTypeNumber++, t));
            }
            return model;
        }

        private static bool IsContract(Type type)
        {
            return type.IsDefined(typeof(ProtoContractAttribute), false) && !type.IsGenericTypeDefinition;
        }

        /// <summary>Whether <paramref name="type"/> derives from the class <paramref name="baseType"/>, or implements the interface and derives from no class that does.</summary>
        private static bool IsDirectSubType(Type type, Type baseType)
        {
            if (!type.IsClass || type.IsGenericTypeDefinition || type == baseType)
            {
                return false;
            }
            if (baseType.IsInterface)
            {
                return baseType.IsAssignableFrom(type) && (type.BaseType == null || !baseType.IsAssignableFrom(type.BaseType));
            }
            return type.BaseType == baseType;
        }

        private static Type GetElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType)
            {
                return type.GetGenericArguments().Last();
            }
            return type;
        }
    }
}
