// Stand-in for the Unity engine's Instantiate: copies an object tree and the serialized fields of its components,
// pointing references inside the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly HashSet<Type> baseTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };

        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var sources = new List<GameObject>();
            GameObject root;
            cloneDepth++;
            try
            {
                root = CloneTree(sourceRoot, null, map, sources);
                foreach (GameObject source in sources)
                {
                    foreach (Component c in source.components)
                    {
                        if (!(c is Transform) && map.TryGetValue(c, out object copy)) CopySerialized(c, copy, c.GetType(), map, 0);
                    }
                }
                root.name = sourceRoot.name + "(Clone)";
                Transform rt = root.transform;
                Vector3 worldPosition = sourceRoot.transform.position;
                Quaternion worldRotation = sourceRoot.transform.rotation;
                if (!Object.IsNull(parent))
                {
                    rt.parentTransform = parent;
                    parent.children.Add(rt);
                }
                if (position.HasValue)
                {
                    rt.position = position.Value;
                    rt.rotation = rotation;
                }
                else if (Object.IsNull(parent))
                {
                    rt.position = worldPosition;
                    rt.rotation = worldRotation;
                }
            }
            finally
            {
                cloneDepth--;
            }
            Sync(Subtree(root));
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, GameObject parentCopy, Dictionary<object, object> map, List<GameObject> sources)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.CopyPoseFrom(source.transform);
            if (parentCopy != null)
            {
                copy.transform.parentTransform = parentCopy.transform;
                parentCopy.transform.children.Add(copy.transform);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            sources.Add(source);
            foreach (Component component in source.components.ToArray())
            {
                if (component is Transform || component.destroyed) continue;
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.owner = copy;
                if (component is Behaviour b) ((Behaviour)c).enabledFlag = b.enabledFlag;
                copy.components.Add(c);
                map[component] = c;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (!child.destroyed) CloneTree(child.gameObject, copy, map, sources);
            }
            return copy;
        }

        private static void CopySerialized(object source, object target, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), field.FieldType, map, depth));
            }
        }

        private static object CopyValue(object value, Type declared, Dictionary<object, object> map, int depth)
        {
            // Unity never leaves a serialized field of a plain [Serializable] class null and gives
            // the copy a fresh instance; here null stays null.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            // Any struct is copied whole here, including one without [Serializable] that Unity
            // would not serialize and would leave at its default.
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map, depth + 1));
                return copy;
            }
            if (depth > 10) return null;
            // Unity serializes a plain class by its declared field type, so a subclass instance
            // comes back as the base class; here the runtime type is kept when it is serializable
            // itself.
            Type plain = IsSerializableType(type, true) ? type : declared;
            object instance;
            try
            {
                instance = Activator.CreateInstance(plain, true);
            }
            catch (MissingMethodException)
            {
                instance = RuntimeHelpers.GetUninitializedObject(plain);
            }
            CopySerialized(value, instance, plain, map, depth + 1);
            return instance;
        }

        // Unity's rule: public or [SerializeField] fields, not [NonSerialized], of a serializable type.
        // The stand-in's own types also keep the values of their public auto-properties.
        private static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(object) && !baseTypes.Contains(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool chosen = field.IsPublic || field.IsDefined(typeof(SerializeField)) || engineType && IsPublicAutoProperty(t, field);
                    if (chosen && IsSerializableType(field.FieldType, true)) list.Add(field);
                }
            }
            return fieldCache[type] = list;
        }

        private static bool IsPublicAutoProperty(Type type, FieldInfo field)
        {
            const string suffix = ">k__BackingField";
            if (!field.Name.StartsWith("<") || !field.Name.EndsWith(suffix)) return false;
            string name = field.Name.Substring(1, field.Name.Length - 1 - suffix.Length);
            PropertyInfo property = type.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            return property?.GetMethod?.IsPublic == true && property.SetMethod?.IsPublic == true;
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            return type.Assembly != typeof(object).Assembly && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
