// Stand-in for the Unity engine's player loop: life cycle, frames, coroutines, Invoke, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public double due; }
        class PendingDestroy { public Object obj; public double due; }

        internal static List<GameObject> sObjects = new List<GameObject>();
        static List<Coroutine> sCoroutines = new List<Coroutine>();
        static List<Invocation> sInvokes = new List<Invocation>();
        static List<PendingDestroy> sDestroys = new List<PendingDestroy>();
        static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static Assembly sStubs = typeof(Engine).Assembly;

        /// <summary>Frame step in seconds of unscaled time.</summary>
        public static float FrameStep = 1.0f / 60.0f;
        /// <summary>Set by Application.Quit: the player ends after this frame.</summary>
        public static bool QuitRequested;
        /// <summary>Raised each frame after Update, for library stand-ins that are not behaviours.</summary>
        public static event Action AfterUpdate;

        /// <summary>Makes a GameObject (and what is under it) a prefab asset: never woken, updated or found.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.mAsset = true;
            return go;
        }

        public static void Frame()
        {
            // Every frame adds the fixed FrameStep to time, however long the frame took; in Unity,
            // deltaTime follows the real duration of each frame.
            Time.Advance(FrameStep);
            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
            {
                if (!b.mStarted && Runs(b))
                {
                    b.mStarted = true;
                    // A Start written as an IEnumerator is only called here, so its body never
                    // runs; Unity would start it as a coroutine.
                    Call(b, "Start", null);
                }
            }
            // This loop sends no FixedUpdate message at all, unlike Unity, which calls FixedUpdate
            // on a fixed timestep before Update.
            foreach (Behaviour b in live) if (b.mStarted && Runs(b)) Call(b, "Update", null);
            if (AfterUpdate != null) AfterUpdate();
            RunInvokes();
            RunCoroutines();
            foreach (Behaviour b in Live()) if (b.mStarted && Runs(b)) Call(b, "LateUpdate", null);
            RunDestroys();
        }

        /// <summary>The player quits: every scene object is destroyed (OnDisable, OnDestroy), as when the engine closes.</summary>
        public static void Shutdown()
        {
            // No OnApplicationQuit message is sent before the objects are destroyed, whereas Unity
            // sends it first when the player quits.
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.mTransform.mParent == null && go.InScene) DestroyNow(go);
            }
        }

        public static void Focus(bool focus)
        {
            foreach (Behaviour b in Live()) if (Runs(b)) Call(b, "OnApplicationFocus", focus);
        }

        static bool Runs(Behaviour b) { return !b.mDestroyed && b.mEnabledCalled && b.mEnabled && b.mGameObject.activeInHierarchy; }

        static List<Behaviour> Live()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.activeInHierarchy || !go.InScene) continue;
                foreach (Component c in go.mComponents.ToArray()) if (c is Behaviour b && b.mEnabledCalled) list.Add(b);
            }
            return list;
        }

        internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.mDestroyed || !go.InScene || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.mComponents.ToArray()) if (!c.mDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- messages found by name ----

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (sMethods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
                }
            }
            sMethods[key] = found;
            return found;
        }

        internal static object Call(object target, string name, object arg)
        {
            if (target is GameObject go)
            {
                foreach (Component c in go.mComponents.ToArray()) if (c is MonoBehaviour) Call(c, name, arg);
                return null;
            }
            MethodInfo m = arg == null ? null : Find(target.GetType(), name, 1);
            object[] args = new object[] { arg };
            if (m == null) { m = Find(target.GetType(), name, 0); args = null; }
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            // The exception goes to standard output as plain text here, not to Unity's console
            // log.
            Console.WriteLine("Exception: " + e);
        }

        // ---- activation ----

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.mDestroyed) return;
            if (!b.mAwoken)
            {
                b.mAwoken = true;
                Call(b, "Awake", null);
            }
            if (b.mEnabled && !b.mEnabledCalled && !b.mDestroyed && b.mGameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.mEnabledCalled = true;
            Call(b, "OnEnable", null);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.mEnabledCalled) return;
            b.mEnabledCalled = false;
            Call(b, "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!go.InScene || was == go.activeInHierarchy) return;
            if (was) Deactivate(go); else Activate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (go.activeInHierarchy) Wake(c);
            }
            foreach (Transform t in go.mTransform.mChildren.ToArray()) Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform t in go.mTransform.mChildren.ToArray())
            {
                if (t.gameObject.mActiveSelf) Deactivate(t.gameObject);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.mOwner = owner;
            c.mRoot = routine;
            c.mStack.Push(routine);
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.mDone)
            {
                IEnumerator top = c.mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    moved = false;
                    c.mStack.Clear();
                    c.mStack.Push(top);
                }
                if (!moved)
                {
                    c.mStack.Pop();
                    if (c.mStack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.mFrame = Time.frameCount;
                c.mResumeAt = -1.0f;
                if (y is WaitForSeconds w) { c.mResumeAt = Time.time + w.mSeconds; return; }
                if (y is Coroutine co)
                {
                    if (co.mDone) continue;
                    c.mWaitingOn = co;
                    co.mWaiters.Add(c);
                    return;
                }
                if (y is IEnumerator nested) { c.mStack.Push(nested); continue; }
                // Any other yielded value resumes the coroutine on the next frame; Unity would
                // honour what such an instruction asks for, as WaitForEndOfFrame resuming later in
                // the same frame.
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.mDone = true;
            sCoroutines.Remove(c);
            foreach (Coroutine w in c.mWaiters.ToArray())
            {
                w.mWaitingOn = null;
                if (!w.mDone) Step(w);
            }
            c.mWaiters.Clear();
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone || c.mWaitingOn != null || c.mFrame >= Time.frameCount) continue;
                if (c.mResumeAt >= 0.0f && Time.time < c.mResumeAt) continue;
                Step(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator root)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mOwner == (object)owner && (c == (object)routine || (root != null && c.mRoot == root))) Stop(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in sCoroutines.ToArray()) if (c.mOwner == (object)owner) Stop(c);
        }

        static void Stop(Coroutine c)
        {
            c.mDone = true;
            sCoroutines.Remove(c);
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            sInvokes.Add(new Invocation { owner = owner, method = method, due = Time.sTime + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return sInvokes.Exists(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in sInvokes.ToArray())
            {
                if (i.due > Time.sTime + 1e-6) continue;
                sInvokes.Remove(i);
                if (i.owner.mDestroyed) continue;
                Call(i.owner, i.method, null);
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            sDestroys.Add(new PendingDestroy { obj = obj, due = Time.sTime + t });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in sDestroys.ToArray())
            {
                if (d.due > Time.sTime + 1e-6) continue;
                sDestroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && go.InScene) Deactivate(go);
                DestroyTree(go);
                Transform p = go.mTransform.mParent;
                if (p != null) p.mChildren.Remove(go.mTransform);
                go.mTransform.mParent = null;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform does nothing and reports nothing here; Unity refuses it
                // with an error in the console.
                if (c is Transform) return;
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour bb && bb.mAwoken) Call(c, "OnDestroy", null);
                c.mDestroyed = true;
                c.mGameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour b && b.mAwoken) Call(c, "OnDestroy", null);
            }
            foreach (Transform t in go.mTransform.mChildren.ToArray()) DestroyTree(t.gameObject);
            foreach (Component c in go.mComponents) c.mDestroyed = true;
            go.mDestroyed = true;
            sObjects.Remove(go);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = Clone(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            Vector3 wp = source.transform.position;
            Quaternion wr = source.transform.rotation;
            if (parent != null)
            {
                root.mTransform.mParent = parent;
                parent.mChildren.Add(root.mTransform);
            }
            if (worldStays) { root.mTransform.position = wp; root.mTransform.rotation = wr; }
            if (position.HasValue) root.mTransform.position = position.Value;
            if (rotation.HasValue) root.mTransform.rotation = rotation.Value;
            if (root.activeInHierarchy && root.InScene) Activate(root);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = source.mActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.mTransform, ct = copy.mTransform;
            map[st] = ct;
            ct.CopyFrom(st);
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.mGameObject = copy;
                copy.mComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = Clone(child.gameObject, map);
                cc.mTransform.mParent = ct;
                ct.mChildren.Add(cc.mTransform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Behaviour) && f.Name != "mEnabled") continue;
                    if (!Serialized(t, f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
                }
            }
        }

        static bool Serialized(Type owner, FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (owner.Assembly == sStubs) return true;
            Type ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft)) return false;
            if (ft.Assembly == typeof(object).Assembly && !(ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsArray
                || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object Remap(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Delegate d)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out mapped)) return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                return d;
            }
            if (depth > 8) return value;
            Type type = value.GetType();
            if (value is Array a)
            {
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value) n.Add(Remap(o, map, depth + 1));
                return n;
            }
            // A class that is neither [Serializable] nor a stub type is handed over by reference,
            // so the clone and the original share one object. Unity does not serialize such a
            // field, so the clone keeps the value its own initialisers give.
            if (type.IsValueType || !(type.IsSerializable || type.Assembly == sStubs)) return value;
            object copy = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                }
            }
            return copy;
        }
    }
}
