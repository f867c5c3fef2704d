// Stand-in for UnityEngine.GameObject: name, tag, active state, components, the scene's object list and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live object of the scene, in creation order.
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();
        internal bool KeepOnLoad;

        private readonly Transform _transform;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object carries a RectTransform here, so GetComponent<RectTransform>() answers on UI and world objects alike.
            _transform = new RectTransform();
            _transform.Owner = this;
            _transform.Awoken = true;
            Components.Add(_transform);
            All.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform.ParentTransform;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores the call in this stub; Unity throws
            // MissingReferenceException when a destroyed object is used.
            if (_activeSelf == value || IsDestroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive)
            {
                ActivateTree(this);
            }
            else if (wasActive && !nowActive)
            {
                DeactivateTree(this);
            }
        }

        internal void SetActiveSelfQuietly(bool value)
        {
            _activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// This stub searches objects whether they are active or not; Unity's GetComponentInParent
        /// without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform current = _transform; !ReferenceEquals(current, null); current = current.ParentTransform)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in go._transform.Children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        // Adds the component; its empty public component/GameObject fields are filled as the scene would
        // (SceneFields), then Awake and OnEnable run if the object is active.
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponentInternal(typeof(T), null, 0, true, true);
        }

        internal Component AddComponentInternal(Type type, List<Type> ownerChain, int depth, bool fillFields, bool wake)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.Owner = this;
            Components.Add(component);
            if (fillFields)
            {
                SceneFields.Fill(component, ownerChain, depth);
            }
            if (wake && activeInHierarchy)
            {
                Wake(component);
                Enable(component);
            }
            return component;
        }

        // Unity: by name, or by path "A/B" (a leading "/" means A is a root). Active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in All)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform current = go._transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    current = current.ParentTransform;
                    if (ReferenceEquals(current, null) || current.gameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && (!fromRoot || ReferenceEquals(current.ParentTransform, null)))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Any string works as a tag in this stub, and one that matches nothing gives null; Unity
        /// throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in All)
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        // ---- life cycle (messages by reflection, see PlayerLoop) ----

        internal static void Wake(Component component)
        {
            if (component.Awoken)
            {
                return;
            }
            component.Awoken = true;
            PlayerLoop.Send(component, "Awake");
        }

        internal static void Enable(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (ReferenceEquals(behaviour, null) || !behaviour.Awoken || behaviour.EnabledSent || !behaviour.EnabledFlag || component.IsDestroyed)
            {
                return;
            }
            if (!component.gameObject.activeInHierarchy)
            {
                return;
            }
            behaviour.EnabledSent = true;
            PlayerLoop.Send(component, "OnEnable");
        }

        internal static void Disable(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (ReferenceEquals(behaviour, null) || !behaviour.EnabledSent)
            {
                return;
            }
            behaviour.EnabledSent = false;
            PlayerLoop.Send(component, "OnDisable");
        }

        // The object has just become active in the hierarchy: Awake (first time) and OnEnable, children too.
        internal static void ActivateTree(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (component.IsDestroyed)
                {
                    continue;
                }
                Wake(component);
                Enable(component);
            }
            foreach (Transform child in go._transform.Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        // The object has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                Disable(component);
                if (component is MonoBehaviour)
                {
                    PlayerLoop.StopCoroutines((MonoBehaviour)component);
                }
            }
            foreach (Transform child in go._transform.Children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        // Destroys the object and its children now: OnDisable, OnDestroy, coroutines and invokes stop.
        internal static void DestroyNow(GameObject go)
        {
            if (go.IsDestroyed)
            {
                return;
            }
            Transform parent = go._transform.ParentTransform;
            if (!ReferenceEquals(parent, null))
            {
                parent.Children.Remove(go._transform);
                go._transform.ParentTransform = null;
            }
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                DestroyComponent(component, false);
            }
            foreach (Transform child in go._transform.Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.IsDestroyed = true;
            All.Remove(go);
        }

        internal static void DestroyComponent(Component component, bool removeFromObject)
        {
            if (component.IsDestroyed)
            {
                return;
            }
            Disable(component);
            if (component is MonoBehaviour)
            {
                PlayerLoop.StopCoroutines((MonoBehaviour)component);
                PlayerLoop.CancelInvokes((MonoBehaviour)component);
            }
            if (component.Awoken && !(component is Transform))
            {
                PlayerLoop.Send(component, "OnDestroy");
            }
            component.IsDestroyed = true;
            if (removeFromObject)
            {
                component.gameObject.Components.Remove(component);
            }
        }
    }
}
