// Stand-in for the Unity engine: objects, the GameObject hierarchy and components. Only what the
// scripts of src/ call; the frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int instanceId = ++lastId;
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A GameObject is cloned with its whole hierarchy and named "X(Clone)"; a component
        /// clones its GameObject and returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
            {
                return go.cloneHierarchy(null) as T;
            }
            Component component = original as Component;
            GameObject copy = component.gameObject.cloneHierarchy(null);
            return copy.components[component.gameObject.components.IndexOf(component)] as T;
        }

        /// <summary>
        /// Destruction happens at once here, and the cast throws InvalidCastException for a
        /// component. Unity waits until the end of the frame, and when given a component it removes
        /// only that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroyHierarchy();
        }

        /// <summary>
        /// Does nothing here; Unity moves the object into a scene that is kept across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object", false)
        {
        }

        /// <summary>
        /// Objects built while a prefab loads are assets: outside the scene, found by no Find and
        /// given no frames.
        /// </summary>
        internal GameObject(string name, bool isRect)
        {
            this.name = name;
            isAsset = Host.loadingAsset;
            transform = isRect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!isAsset)
            {
                Host.roots.Add(transform);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            if (wasActive && !value)
            {
                // As in Unity, a rigidbody taken out of the scene comes back at rest.
                foreach (Rigidbody body in transform.GetComponentsInChildren<Rigidbody>())
                {
                    body.velocity = Vector3.zero;
                }
            }
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                Host.onActivated(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Host.onDeactivated();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            addComponent(component);
            return component;
        }

        internal void addComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (!isAsset)
            {
                Host.onComponentAdded(component);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A name, or a path "A/B/C" from a root; only active objects are found.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] names = name.Split('/');
            foreach (Transform root in Host.roots.ToArray())
            {
                Transform found = names.Length > 1 ? findPath(root, names) : findName(root, name);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        private static Transform findPath(Transform tm, string[] names)
        {
            if (tm.name != names[0] || !tm.gameObject.activeInHierarchy)
            {
                return null;
            }
            for (int i = 1; i < names.Length && tm != null; i++)
            {
                tm = tm.Find(names[i]);
            }
            return tm != null && tm.gameObject.activeInHierarchy ? tm : null;
        }

        private static Transform findName(Transform tm, string name)
        {
            if (!tm.gameObject.activeInHierarchy)
            {
                return null;
            }
            if (tm.name == name)
            {
                return tm;
            }
            foreach (Transform child in tm.children)
            {
                Transform found = findName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the hierarchy with each component's field values; a listener that code added to
        /// a UnityEvent is not copied, as in Unity.
        /// </summary>
        internal GameObject cloneHierarchy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, transform is RectTransform);
            copy.tag = tag;
            copy.active = active;
            copy.transform.copyFrom(transform);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            for (int i = 1; i < components.Count; i++)
            {
                Component component = components[i].cloneComponent();
                copy.addComponent(component);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.cloneHierarchy(copy.transform);
            }
            return copy;
        }

        internal void destroyHierarchy()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.destroyHierarchy();
            }
            transform.SetParent(null);
            Host.roots.Remove(transform);
            foreach (Component component in components.ToArray())
            {
                Host.onComponentDestroyed(component);
            }
            destroyed = true;
            Host.onDeactivated();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform tm = transform; tm != null; tm = tm.parent)
            {
                T found = tm.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            collectInChildren(transform, list);
            return list.ToArray();
        }

        private static void collectInChildren<T>(Transform tm, List<T> list)
        {
            if (!tm.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in tm.gameObject.components)
            {
                if (component is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in tm.children)
            {
                collectInChildren(child, list);
            }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just gives false here, whereas Unity reports it as an
            // error.
            return gameObject.tag == tag;
        }

        internal Component cloneComponent()
        {
            // MemberwiseClone copies references as they stand, so a field pointing at an object in
            // the cloned hierarchy still points at the original, and a list is shared by both
            // copies. Unity points such references at the copies and gives each copy its own
            // serialized lists.
            Component copy = (Component)MemberwiseClone();
            copy.instanceId = ++lastId;
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType) && field.GetValue(this) != null)
                    {
                        field.SetValue(copy, Activator.CreateInstance(field.FieldType));
                    }
                }
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it calls no OnEnable or OnDisable, which Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.startCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Host.findMessage(GetType(), methodName);
            return Host.startCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.stopCoroutine(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invoke(this, methodName, time);
        }
    }

    public class Transform : Component
    {
        private Transform parentTm;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTm; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTm != null)
            {
                parentTm.children.Remove(this);
            }
            else
            {
                Host.roots.Remove(this);
            }
            parentTm = newParent;
            if (parentTm != null)
            {
                parentTm.children.Add(this);
            }
            else if (!gameObject.isAsset && !gameObject.destroyed)
            {
                Host.roots.Add(this);
            }
            // Only the world position is kept here; Unity also keeps the world rotation and scale
            // when worldPositionStays is true.
            if (worldPositionStays)
            {
                position = worldPosition;
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                Host.onActivated(gameObject);
            }
            else if (wasActive && !gameObject.activeInHierarchy)
            {
                Host.onDeactivated();
            }
        }

        internal Quaternion rotation
        {
            get
            {
                Quaternion local = Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z);
                return parentTm == null ? local : parentTm.rotation * local;
            }
        }

        internal Vector3 lossyScale
        {
            get { return parentTm == null ? localScale : Vector3.Scale(parentTm.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTm == null)
                {
                    return localPosition;
                }
                return parentTm.position + parentTm.rotation * Vector3.Scale(parentTm.lossyScale, localPosition);
            }
            set
            {
                if (parentTm == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentTm.rotation) * (value - parentTm.position);
                Vector3 scale = parentTm.lossyScale;
                localPosition = new Vector3(divide(local.x, scale.x), divide(local.y, scale.y), divide(local.z, scale.z));
            }
        }

        private static float divide(float value, float scale)
        {
            return scale == 0 ? 0 : value / scale;
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        public void Rotate(Vector3 eulers)
        {
            // Angles are added here. Unity's Rotate applies the turn to the local rotation as a
            // quaternion product, which matches this only when one axis turns at a time.
            localEulerAngles += eulers;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTm != null)
            {
                parentTm.children.Remove(this);
                parentTm.children.Insert(Mathf.Clamp(index, 0, parentTm.children.Count), this);
            }
        }

        /// <summary>
        /// A child path "A/B"; inactive children are found too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform tm = this;
            foreach (string childName in path.Split('/'))
            {
                tm = tm.children.Find(child => child.name == childName);
                if (tm == null)
                {
                    return null;
                }
            }
            return tm;
        }

        internal virtual void copyFrom(Transform original)
        {
            localPosition = original.localPosition;
            localEulerAngles = original.localEulerAngles;
            localScale = original.localScale;
        }
    }

    /// <summary>
    /// A UI transform; its anchored position is the local x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void copyFrom(Transform original)
        {
            base.copyFrom(original);
            sizeDelta = ((RectTransform)original).sizeDelta;
        }
    }
}
