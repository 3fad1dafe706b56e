// Stand-in for Unity's Instantiate (no Unity here): a deep copy of a hierarchy whose references inside it point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null) source = sourceComponent.go;
            if (source == null)
            {
                Object copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);

            Vector3 pos = position ?? source.transform.position;
            Quaternion rot = rotation ?? source.transform.rotation;
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
                if (position.HasValue || worldSpace)
                {
                    root.transform.position = pos;
                    root.transform.rotation = rot;
                }
            }
            else
            {
                root.transform.localPosition = pos;
                root.transform.localRotation = rot;
            }
            if (parent == null || parent.go.live) Engine.Liven(root);
            return sourceComponent != null ? map[sourceComponent] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.transform.GetType());
            map[src] = go;
            map[src.transform] = go.transform;
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            go.transform.CopyLocal(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.go, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static bool EngineOwned(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        internal static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            bool stub = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && !EngineOwned(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized && !stub) continue;
                    if (stub || t.Assembly == typeof(Object).Assembly || Loader.IsSerialized(f)) yield return f;
                }
            }
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                object v;
                if (CopyValue(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
            }
        }

        // False when the value is not copied and the copy keeps its own.
        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null) return true;
            if (value is Delegate) return false;
            // An event's copy gets its persistent calls (targets pointed at the copies), not its runtime listeners.
            Events.UnityEventBase ev = value as Events.UnityEventBase;
            if (ev != null)
            {
                var evCopy = (Events.UnityEventBase)Activator.CreateInstance(value.GetType(), true);
                foreach (Events.PersistentCall call in ev.m_PersistentCalls)
                {
                    object target, argument;
                    CopyValue(call.target, typeof(Object), map, depth + 1, out target);
                    CopyValue(call.argument, typeof(Object), map, depth + 1, out argument);
                    evCopy.m_PersistentCalls.Add(new Events.PersistentCall { target = (Object)target, methodName = call.methodName, argument = (Object)argument });
                }
                result = evCopy;
                return true;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType && !Loader.IsSerializableClass(vt)) return true;
            if (depth > 16) return true;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e;
                    if (CopyValue(array.GetValue(i), vt.GetElementType(), map, depth + 1, out e)) copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    object e;
                    CopyValue(item, vt.GetGenericArguments()[0], map, depth + 1, out e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (Loader.IsSerializableClass(vt))
            {
                object copy = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !Loader.IsSerialized(f)) continue;
                        object e;
                        if (CopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
                    }
                }
                result = copy;
                return true;
            }
            // Other runtime objects (dictionaries, plain classes) are not serialized: the copy keeps its own.
            return vt.Assembly == typeof(Object).Assembly;
        }

        static object CloneAsset(Object original)
        {
            MethodInfo m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            // A shallow member copy, so arrays, lists and other reference fields stay shared with
            // the original. Unity's Instantiate of an asset gives the copy its own serialized
            // data.
            Object copy = (Object)m.Invoke(original, null);
            copy.destroyed = false;
            return copy;
        }
    }
}
