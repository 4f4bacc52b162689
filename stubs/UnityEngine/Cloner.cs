// Stand-in for the engine's Instantiate (UnityEngine): copies a hierarchy with its serialised fields,
// pointing references inside the original at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerialisedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) fields.Add(f);
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        internal static Object Clone(Object original, Transform parent, Tuple<Vector3, Quaternion> placement)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            Engine.suspended++;
            GameObject copy;
            try
            {
                copy = Shell(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
                }
            }
            finally { Engine.suspended--; }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (parent == null && placement == null)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            if (placement != null)
            {
                copy.transform.position = placement.Item1;
                copy.transform.rotation = placement.Item2;
            }
            Engine.Wake(copy);
            return (Object)map[original];
        }

        static GameObject Shell(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                Shell(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerialisedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map), i);
                return result;
            }
            // Dictionaries are copied entry by entry in this stub, unlike Unity, which does not
            // serialise dictionary fields and leaves the copy's field at its own initial value.
            if (value is IDictionary dict)
            {
                IDictionary result = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) result[Copy(e.Key, map)] = Copy(e.Value, map);
                return result;
            }
            if (value is IList list)
            {
                IList result = (IList)Activator.CreateInstance(t);
                foreach (object item in list) result.Add(Copy(item, map));
                return result;
            }
            // Delegate fields are copied and retargeted at the copies in this stub, unlike Unity,
            // which does not serialise delegates.
            if (value is Delegate d) return CopyDelegate(d, map);
            if (t.IsValueType) return value;
            if (t.IsDefined(typeof(SerializableAttribute), false) || t.IsDefined(typeof(CompilerGeneratedAttribute), false)
                || typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                object result = Activator.CreateInstance(t, true);
                CopyFields(value, result, map);
                return result;
            }
            // An object of a class without [Serializable] is shared by reference between original
            // and copy in this stub, unlike Unity, which does not serialise such a field and
            // leaves the copy's field at its initial value.
            return value;
        }

        // A listener whose target lies inside the original calls the copy of that target.
        static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1) return Delegate.Combine(parts.Select(p => CopyDelegate(p, map)).ToArray());
            object target = d.Target;
            if (target == null) return d;
            object newTarget = target is Object o ? (map.TryGetValue(o, out object m) ? m : o) : Copy(target, map);
            return ReferenceEquals(newTarget, target) ? d : Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
        }
    }
}
