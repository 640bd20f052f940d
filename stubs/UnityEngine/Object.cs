// Stand-in for the Unity engine: objects, game objects, components, behaviours and their attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    #region Attributes

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type mRequired;

        public RequireComponent(Type requiredComponent)
        {
            mRequired = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    #endregion

    #region Object

    public class Object
    {
        private string mName = string.Empty;
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.RequestDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the owner whether or not it has a parent, while Unity applies
            // DontDestroyOnLoad only to root game objects or components on them and warns
            // otherwise.
            GameObject owner = target is Component component ? component.gameObject : target as GameObject;
            if (owner is not null)
            {
                owner.mDontDestroyOnLoad = true;
            }
        }

        /// <summary>An active deep copy of a game object's hierarchy (or of a component's object).</summary>
        public static Object Instantiate(Object original)
        {
            Component sourceComponent = original as Component;
            GameObject source = sourceComponent is not null ? sourceComponent.gameObject : original as GameObject;
            // Anything other than a game object or component throws here, while Unity's
            // Instantiate also clones other objects such as ScriptableObjects.
            if (source is null)
            {
                throw new ArgumentException("Instantiate copies game objects and components only.", nameof(original));
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sourceComponents = new List<Component>();
            GameObject copy = CopyHierarchy(source, null, map, sourceComponents);
            foreach (Component from in sourceComponents)
            {
                CopySerializedFields(from, (Component)map[from], map);
            }
            Engine.AwakenHierarchy(copy);
            return sourceComponent is not null ? map[sourceComponent] : copy;
        }

        /// <summary>Active, live objects of the type, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject.mDestroyed || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }
                foreach (Component component in gameObject.Components)
                {
                    if (!component.mDestroyed && type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            found.CopyTo(result);
            return result;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.mDestroyed;
            bool bGone = b is null || b.mDestroyed;
            // Two destroyed objects compare equal here even when they are distinct, while Unity
            // compares two non-null references by instance ID, so distinct destroyed objects stay
            // unequal.
            if (aGone || bGone)
            {
                return aGone && bGone;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return (other is null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #region Instantiate

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sourceComponents)
        {
            // Each copy keeps its source's name, the root included, while Unity appends "(Clone)"
            // to the root copy's name.
            GameObject copy = new GameObject(source.name);
            // The root copy is always active, even from an inactive source, while Unity's
            // Instantiate keeps the source's active state.
            copy.mActiveSelf = parent is null || source.mActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocalFrom(source.transform);
            if (parent is not null)
            {
                copy.transform.SetParent(parent);
            }
            foreach (Component component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component fresh = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(fresh);
                map[component] = fresh;
                sourceComponents.Add(component);
            }
            foreach (Transform child in source.transform.Children)
            {
                CopyHierarchy(child.gameObject, copy.transform, map, sourceComponents);
            }
            return copy;
        }

        /// <summary>Public and [SerializeField] instance fields, from the type down to Component.</summary>
        private static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FIELDS))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    if (copy.GetValue(i) is Object element && map.TryGetValue(element, out mapped))
                    {
                        copy.SetValue(mapped, i);
                    }
                }
                return copy;
            }
            // Lists and other class instances stay shared with the source, while Unity's
            // serialization gives the copy its own lists and serializable class objects.
            return value;
        }

        #endregion
    }

    #endregion

    #region GameObject

    public sealed class GameObject : Object
    {
        private readonly List<Component> mComponents = new List<Component>();
        private readonly Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mDontDestroyOnLoad;
        internal bool mIsAsset;

        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            Attach(mTransform);
            Engine.Register(this);
        }

        internal List<Component> Components
        {
            get { return mComponents; }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool active
        {
            get { return mActiveSelf; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = mTransform.ParentInternal;
                return mActiveSelf && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            mActiveSelf = value;
            if (value)
            {
                Engine.AwakenHierarchy(this);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject member in Engine.Hierarchy(this))
            {
                member.mActiveSelf = state;
            }
            if (state)
            {
                Engine.AwakenHierarchy(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(requirement.mRequired) is null)
                {
                    AddComponent(requirement.mRequired);
                }
            }
            if (componentType == typeof(Transform))
            {
                return mTransform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Awaken(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Self first, then depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject member in Engine.Hierarchy(this))
            {
                if (!includeInactive && !member.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in member.mComponents)
                {
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>Active objects only; the name may be a path such as "A/B" ("/A/B" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = parts[0].Length == 0;
            foreach (GameObject candidate in Engine.SceneObjects)
            {
                if (candidate.mDestroyed || !candidate.activeInHierarchy || (fromRoot && candidate.mTransform.ParentInternal is not null))
                {
                    continue;
                }
                Transform current = candidate.name == parts[fromRoot ? 1 : 0] ? candidate.mTransform : null;
                for (int i = fromRoot ? 2 : 1; i < parts.Length && current is not null; i++)
                {
                    Transform child = current.FindDirectChild(parts[i]);
                    current = child is not null && child.gameObject.mActiveSelf ? child : null;
                }
                if (current is not null)
                {
                    return current.gameObject;
                }
            }
            return null;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component component in mComponents)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        internal void Attach(Component component)
        {
            component.mGameObject = this;
            mComponents.Add(component);
        }
    }

    #endregion

    #region Components

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public Renderer renderer
        {
            get { return mGameObject.renderer; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return mGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            // Only stores the flag, while in Unity changing enabled on an active MonoBehaviour
            // also calls its OnEnable or OnDisable.
            set { mEnabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        /// <summary>Runs to the first yield at once; stops with its owner.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned, while Unity's StartCoroutine returns a Coroutine that can be
            // yielded on or passed to StopCoroutine.
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>A plain object, attached to no game object.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable runs on the new instance here, while Unity's CreateInstance
            // calls both.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    #endregion
}
