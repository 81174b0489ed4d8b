// Engine stand-in: GameObject and Transform. Position is the parent's position plus localPosition;
// rotation and scale do not move children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        private Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            Engine.all.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Runs Awake (the first time) and OnEnable, or OnDisable, on the objects whose state changes.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
                Engine.Activate(_transform, value);
        }

        /// <summary>Awake runs at once (on an active object), then OnEnable.</summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.go = this;
            components.Add(component);
            if (activeInHierarchy && !Engine.loading)
                Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    return (T)c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            Collect(_transform, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : Component
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
            {
                if (c is T && !c.destroyed)
                    found.Add((T)c);
            }
            foreach (Transform child in t.children)
                Collect(child, found, includeInactive);
        }

        /// <summary>Calls the named method on every component, private and inherited ones included.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.all)
            {
                if (go.name == name && go.activeInHierarchy && !go.destroyed)
                    return go;
            }
            return null;
        }
    }

    public class Transform : Component, System.Collections.IEnumerable
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// Stored apart from localRotation here, so setting localRotation leaves this unchanged and
        /// setting this does not rotate. In Unity both read and write the one rotation.
        /// </summary>
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform value)
        {
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = value;
            if (value != null)
                value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        /// <summary>The children, for foreach.</summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot of the children here, so reparenting inside a foreach skips
            // none; Unity's enumerator reads the live child list by index.
            return children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Moves along the world axes here whatever the rotation, unlike Unity, whose Translate(x,
        /// y, z) moves along the object's own axes by default.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localEulerAngles += eulerAngles;
            localRotation = Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z);
        }

        public Transform FindChild(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name && !child.destroyed)
                    return child;
            }
            return null;
        }
    }
}
