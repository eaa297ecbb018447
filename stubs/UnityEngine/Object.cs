// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId = 1;
        internal bool mDestroyed;
        internal int mId = sNextId++;
        string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }

        internal Object CloneShallow()
        {
            Object o = (Object)MemberwiseClone();
            o.mId = sNextId++;
            return o;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }

        public override int GetHashCode() { return mId; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj, float t = 0.0f) { Engine.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object from being destroyed
        /// when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, null, null); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, false, position, rotation); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, position, rotation); }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, false, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.SceneObjects(type, false)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.SceneObjects(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, whereas in Unity a GameObject made by
            // this constructor gets a plain Transform.
            mTransform = new RectTransform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.sObjects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
        }

        // True when this object lives in the scene (not in a prefab asset).
        internal bool InScene { get { return !mDestroyed && !mTransform.root.gameObject.mAsset; } }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && GetComponent(req) == null) AddComponent(req);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (activeInHierarchy && InScene) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents) if (!c.mDestroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.mTransform.mChildren.ToArray()) Collect(child.gameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.sObjects.ToArray())
            {
                // Only an exact name match is found here, whereas Unity also reads a name
                // containing '/' as a path through the hierarchy.
                if (go.name == name && go.activeInHierarchy && go.InScene) return go;
            }
            return null;
        }

        public void SendMessage(string method, object value = null) { Engine.Call(this, method, value); }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return mGameObject.CompareTag(t); }
        public void SendMessage(string method, object value = null) { mGameObject.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mEnabledCalled;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (mAwoken && mGameObject.activeInHierarchy && mGameObject.InScene)
                {
                    if (value) Engine.Enable(this); else Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null)); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine, null); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, null, routine); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public void CancelInvoke() { Engine.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal IEnumerator mRoot;
        internal float mResumeAt = -1.0f;
        internal Coroutine mWaitingOn;
        internal List<Coroutine> mWaiters = new List<Coroutine>();
        internal bool mDone;
        internal int mFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
