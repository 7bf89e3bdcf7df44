// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour (the Unity engine is not on this machine).
// Lifecycle messages are found by name, as the engine does; the frame loop is in FrameDriver.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name = string.Empty;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return o is null || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && _destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g)
            {
                return GameObject.CloneTree(g, parent);
            }
            if (original is Component c)
            {
                GameObject copy = GameObject.CloneTree(c.gameObject, parent);
                return copy._components[c.gameObject._components.IndexOf(c)];
            }
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            GameObject.CopyFields(original, o, null);
            o.name = original.name + "(Clone)";
            return o;
        }

        public static void Destroy(Object o) { DestroyImmediate(o); }
        public static void Destroy(Object o, float t) { DestroyImmediate(o); }
        public static void DestroyImmediate(Object o)
        {
            if (IsNull(o)) return;
            if (o is GameObject g) g.DestroyTree();
            else if (o is Component c) c.gameObject.RemoveComponent(c);
            else o._destroyed = true;
        }
        public static void DontDestroyOnLoad(Object o) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> _live = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        internal bool _asset;
        bool _activeSelf = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            _components.Add(new Transform { _gameObject = this });
            if (!asset) _live.Add(this);
        }
        // 资源(不运行生命周期)
        public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)_components[0]; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Refresh();
        }

        // 按层级状态运行 Awake/OnEnable/OnDisable
        internal void Refresh()
        {
            if (_asset || _destroyed) return;
            foreach (Component c in _components.ToArray())
            {
                if (c is Behaviour b) b.RefreshState();
            }
            foreach (Transform t in transform._children.ToArray()) t.gameObject.Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    var rt = new RectTransform { _gameObject = this };
                    transform.MoveTo(rt);
                    _components[0] = rt;
                }
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is Behaviour b && !_asset && activeInHierarchy) b.RefreshState();
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) b.Kill();
            c._destroyed = true;
            _components.Remove(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(_components.OfType<T>());
            foreach (Transform t in transform._children) t.gameObject.Collect(list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in _live.ToArray())
            {
                if (g.transform.parent == null && g.activeInHierarchy)
                {
                    if (g.name == name) return g;
                    int i = name.IndexOf('/');
                    if (i > 0 && g.name == name.Substring(0, i))
                    {
                        Transform t = g.transform.Find(name.Substring(i + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
            }
            foreach (GameObject g in _live.ToArray())
            {
                if (g.name == name && g.activeInHierarchy) return g;
            }
            return null;
        }

        internal void DestroyTree()
        {
            foreach (Transform t in transform._children.ToArray()) t.gameObject.DestroyTree();
            foreach (Component c in _components.ToArray())
            {
                if (c is Behaviour b) b.Kill();
                c._destroyed = true;
            }
            transform.Detach();
            _destroyed = true;
            _live.Remove(this);
        }

        // 复制一棵物体树: 同名、同激活状态、同组件与序列化字段; 树内引用指向复制品
        internal static GameObject CloneTree(GameObject src, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyShape(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is GameObject)) CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null) root.transform.SetParent(parent, false);
            root.Refresh();
            return root;
        }
        static GameObject CopyShape(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { _activeSelf = src._activeSelf, tag = src.tag, layer = src.layer };
            map[src] = g;
            if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
            map[src.transform] = g.transform;
            foreach (Component c in src._components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = g;
                g._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform t in src.transform._children)
            {
                GameObject child = CopyShape(t.gameObject, map);
                child.transform._parent = g.transform;
                g.transform._children.Add(child.transform);
            }
            return g;
        }
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly)
                        && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.Name == "_gameObject" || f.Name == "_parent" || f.Name == "_children") continue;
                    object v = f.GetValue(from);
                    if (!IsSerializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(v, map));
                }
            }
        }
        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" || t == typeof(AnimationCurve);
        }
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map != null && map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(CopyValue(e, map));
                return copy;
            }
            return v;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(_gameObject.GetComponents<T>()); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; RefreshState(); }
        }
        public bool isActiveAndEnabled { get { return _onEnabled; } }

        internal void RefreshState()
        {
            if (_gameObject == null || _gameObject._asset || _destroyed) return;
            bool active = _gameObject.activeInHierarchy;
            if (active && !_awoken)
            {
                _awoken = true;
                FrameDriver._behaviours.Add(this);
                Send("Awake");
                if (_destroyed) return;
            }
            bool want = active && m_Enabled && _awoken;
            if (want && !_onEnabled)
            {
                _onEnabled = true;
                Send("OnEnable");
            }
            else if (!want && _onEnabled)
            {
                _onEnabled = false;
                if (this is MonoBehaviour m && !active) m.StopAllCoroutines();
                Send("OnDisable");
            }
        }
        internal void Kill()
        {
            if (_onEnabled)
            {
                _onEnabled = false;
                Send("OnDisable");
            }
            if (this is MonoBehaviour m) m.StopAllCoroutines();
            if (_awoken) Send("OnDestroy");
            FrameDriver._behaviours.Remove(this);
        }

        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal void Send(string message)
        {
            Type type = GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            _coroutines.Add(c);
            FrameDriver._coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray()) c.Stop();
        }
    }
}
