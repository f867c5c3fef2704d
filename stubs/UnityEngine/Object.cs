// Stand-in for UnityEngine.Object: names, instance ids, Destroy/Instantiate/Find*, and Unity's "destroyed equals null".
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId = 1;

        private readonly int _instanceId;
        private string _name;

        internal bool IsDestroyed;

        public Object()
        {
            _instanceId = _nextInstanceId++;
        }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here; in Unity,
        /// Equals follows the same destroyed-equals-null rule as ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        // Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.IsDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.IsDestroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.IsDestroyed;
        }

        // Destroyed at the end of the current frame (PlayerLoop.RunFrame), as Unity does.
        public static void Destroy(Object obj)
        {
            PlayerLoop.QueueDestroy(obj);
        }

        /// <summary>
        /// A target that is not a root marks its topmost parent instead, while Unity accepts only
        /// root objects and warns and does nothing for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (ReferenceEquals(go, null))
            {
                return;
            }
            Transform root = go.transform;
            while (!ReferenceEquals(root.ParentTransform, null))
            {
                root = root.ParentTransform;
            }
            root.gameObject.KeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            return found.Length > 0 ? (T)found[0] : null;
        }

        // Active objects only; the array's runtime type is type[] (ProjectRoot casts it "as GameObject[]").
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                    continue;
                }
                foreach (Component component in go.Components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = found[i];
            }
            return result;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        // A new object with the same component types and the children copied recursively; public fields
        // are copied, references into the copied hierarchy point at the copies. The copy is named "<name>(Clone)".
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component)
            {
                source = ((Component)(Object)original).gameObject;
            }
            if (ReferenceEquals(source, null))
            {
                // Unity also copies other objects, such as ScriptableObjects, which throw here.
                throw new NotSupportedException("Instantiate: only GameObjects and components can be copied here.");
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            if (!ReferenceEquals(parent, null))
            {
                copy.transform.ParentTransform = parent;
                parent.Children.Add(copy.transform);
            }
            if (copy.activeInHierarchy)
            {
                GameObject.ActivateTree(copy);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActiveSelfQuietly(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            foreach (Component component in source.Components.ToArray())
            {
                if (component is Transform)
                {
                    continue;
                }
                Component added = copy.AddComponentInternal(component.GetType(), null, 0, false, false);
                if (component is Behaviour)
                {
                    ((Behaviour)added).EnabledFlag = ((Behaviour)component).EnabledFlag;
                }
                map[component] = added;
            }
            foreach (Transform child in source.transform.Children.ToArray())
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.ParentTransform = copy.transform;
                copy.transform.Children.Add(childCopy.transform);
            }
            return copy;
        }

        // Game types: their public fields (Unity copies serialized fields). Stand-in types of this library
        // (Text, Image, ...): their whole plain state.
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            Assembly stubs = typeof(Object).Assembly;
            for (Type type = source.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool own = type.Assembly == stubs;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || (!own && !field.IsPublic))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    Object asset = value as Object;
                    if (!ReferenceEquals(asset, null))
                    {
                        Object mapped;
                        field.SetValue(copy, map.TryGetValue(asset, out mapped) ? mapped : asset);
                    }
                    else if (value == null || field.FieldType.IsValueType || value is string || own)
                    {
                        field.SetValue(copy, value);
                    }
                    else if (value is System.Collections.IList && field.FieldType.IsGenericType)
                    {
                        // a serialized list: a new list of the same items, references into the copied tree mapped
                        System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(field.FieldType);
                        foreach (object item in (System.Collections.IList)value)
                        {
                            Object mappedItem;
                            list.Add(item is Object && map.TryGetValue((Object)item, out mappedItem) ? mappedItem : item);
                        }
                        field.SetValue(copy, list);
                    }
                }
            }
        }
    }
}
