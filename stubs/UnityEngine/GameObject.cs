// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;       // a loaded prefab: never live, gets no messages
        internal bool m_DontDestroy;
        internal string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.s_CreatingAssets) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Components.Add(new Transform { m_GameObject = this });
            if (!asset) Engine.Register(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer here; Unity accepts only layers 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }
        public string tag
        {
            get => m_Tag;
            set
            {
                if (!TagManager.IsTag(value)) throw new UnityException($"Tag: {value} is not defined.");
                m_Tag = value;
            }
        }
        /// <summary>
        /// Every live object not marked DontDestroyOnLoad reports a scene named Main here, whatever
        /// the loaded scene is called; Unity gives the real scene's name.
        /// </summary>
        public SceneManagement.Scene scene => new SceneManagement.Scene(m_IsAsset ? null : m_DontDestroy ? "DontDestroyOnLoad" : "Main");

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !m_IsAsset && ActiveInTree;
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        // Sends OnEnable/OnDisable (and a first Awake) through the tree whose activeInHierarchy changes.
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform) || RectTransform.NeededBy(type))
            {
                RectTransform rt = transform as RectTransform ?? Transform.Upgrade(this);
                if (type == typeof(RectTransform)) return rt;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogError($"Can't add component '{type.Name}' to {name} because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.Added();
            if (activeInHierarchy && !Engine.s_Building) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.Find(c => type.IsInstanceOfType(c) && Alive(c));
        public T[] GetComponents<T>() => Collect<T>(this, false, true, false).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = Collect<T>(this, true, includeInactive, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(this, true, includeInactive, false).ToArray();

        // Depth-first from this object; inactive objects (and their children) are skipped unless asked.
        static List<T> Collect<T>(GameObject root, bool children, bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            void Walk(GameObject go)
            {
                if (!includeInactive && !go.ActiveInTree) return;
                foreach (Component c in go.m_Components)
                    if (c is T t && Alive(c)) { list.Add(t); if (firstOnly) return; }
                if (!children) return;
                foreach (Transform ch in go.transform.m_Children.ToArray())
                {
                    if (firstOnly && list.Count > 0) return;
                    Walk(ch.m_GameObject);
                }
            }
            Walk(root);
            return list;
        }

        // Unity's built-in meshes: a renderer and the matching collider.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // The MeshFilter here holds no mesh, unlike Unity's, which gets the built-in mesh for
            // the shape; only the collider's box stands for the shape.
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                default: go.AddComponent<MeshCollider>().m_Shape = type; break;
            }
            return go;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }
}
