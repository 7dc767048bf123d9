// Engine stand-in: UnityEngine.GameObject, with Unity's activation rules (Awake then OnEnable when
// an object first becomes active, OnDisable when it leaves, coroutines stopped on deactivation).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool isPrefab;   // an asset: never active in the scene, only a source for Instantiate
        internal bool pending;    // being built (Instantiate, the host part): no messages yet
        internal bool wasActive;  // the active state the messages last saw
        Transform transformField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { FinishClone(); }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components.Contains(typeof(RectTransform))) ReplaceTransform(new RectTransform());
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AttachRaw((Component)Activator.CreateInstance(t, true));
            FinishClone();
        }

        /// <summary>Creates an object still being built: it gets its messages at FinishClone.</summary>
        internal GameObject(string name, bool building)
        {
            this.name = name;
            pending = true;
            transformField = new Transform();
            AttachRaw(transformField);
            World.Register(this);
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept here; Unity throws for a tag that is not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any number is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformField; t != null; t = t.parent)
                {
                    var go = t.gameObject;
                    if (!go.activeSelfField || go.pending || go.isPrefab || go.destroyed) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            activeSelfField = value;
            World.Refresh(this);
        }

        internal void SetActiveRaw(bool value) => activeSelfField = value;

        internal void ReplaceTransform(Transform t)
        {
            if (t == null) return;
            components.Remove(transformField);
            transformField = t;
            components.Insert(0, t);
            t.gameObject = this;
        }

        internal void AttachRaw(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Ends building: the object and its children get Awake and OnEnable if active.</summary>
        internal void FinishClone()
        {
            foreach (var t in transformField.SelfAndDescendants()) t.gameObject.pending = false;
            World.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformField is RectTransform)) ReplaceRect();
                return transformField;
            }
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(c);
            if (activeInHierarchy) World.Wake(c);
            return c;
        }

        void ReplaceRect()
        {
            var old = transformField;
            var rect = new RectTransform();
            rect.CopyFrom(old);
            ReplaceTransform(rect);
            old.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => c && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            foreach (var t in transformField.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                found.AddRange(t.gameObject.components.Where(c => c && c is T).Cast<T>());
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transformField; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>Calls the method of that name on every script of the object (private ones too).</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && c) received |= Messages.Call(c, methodName, value == null ? null : new[] { value });
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void OnDestroyed()
        {
            foreach (var c in components) c.destroyed = true;
        }
    }
}
