// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The engine's bookkeeping: live objects, messages, coroutines, invokes and deferred destroys.
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static bool s_CreatingAssets;   // set while the prefab reader builds asset objects
        internal static bool s_Building;         // set while Instantiate builds a tree (Awake waits for the whole tree)
        static readonly List<(Object obj, double time)> s_Destroys = new List<(Object, double)>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        class InvokeEntry { public MonoBehaviour owner; public string name; public double due; public int frame; }

        internal static void Register(GameObject go) => s_Objects.Add(go);

        // ---- messages -------------------------------------------------------------------------
        sealed class Messages { public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter; }
        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        static Messages MessagesOf(Type type)
        {
            if (s_Messages.TryGetValue(type, out var m)) return m;
            m = new Messages();
            foreach (FieldInfo f in typeof(Messages).GetFields())
            {
                bool trigger = f.Name == "OnTriggerEnter";
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo mi = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == f.Name && (trigger ? x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(Collider) : x.GetParameters().Length == 0));
                    if (mi != null) { f.SetValue(m, mi); break; }
                }
            }
            s_Messages[type] = m;
            return m;
        }

        static void Send(Component c, Func<Messages, MethodInfo> pick, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo mi = pick(MessagesOf(c.GetType()));
            if (mi == null) return;
            object ret = null;
            try { ret = mi.Invoke(c, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            // This stub runs any message method that returns an IEnumerator as a coroutine, Awake
            // and Update included; Unity runs only some messages, such as Start, as coroutines.
            if (ret is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                StartCoroutine(mb, routine);  // Start/OnEnable may be coroutines in Unity
        }

        static void Awake(Behaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Send(b, m => m.Awake);
        }

        static void Enable(Behaviour b)
        {
            if (!b.enabled || b.m_EnabledCalled || !Object.Alive(b) || !b.gameObject.activeInHierarchy) return;
            b.m_EnabledCalled = true;
            Send(b, m => m.OnEnable);
        }

        static void Disable(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            Send(b, m => m.OnDisable);
        }

        // Awake and OnEnable for one component just added to an active object.
        internal static void Activate(Component c)
        {
            if (c is Behaviour b) { Awake(b); Enable(b); }
        }

        // The object's activeInHierarchy may have changed: send Awake/OnEnable or OnDisable through its tree.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (s_Building) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) ActivateTree(go);
            else if (!now && wasActive) DeactivateTree(go);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && Object.Alive(b) && go.activeInHierarchy) { Awake(b); Enable(b); }
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.m_GameObject.m_Active) ActivateTree(ch.m_GameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            }
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.m_GameObject.m_Active) DeactivateTree(ch.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || !b.gameObject.activeInHierarchy || s_Building) return;
            if (b.enabled) { Awake(b); Enable(b); } else Disable(b);
        }

        // ---- destroy --------------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.s_Time + t - 1e-6));

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                if (active) DeactivateTree(go);
                DestroyTree(go);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                c.m_Destroyed = true;
                if (c is Behaviour bb && bb.m_Awoken) Send(c, m => m.OnDestroy);
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform ch in go.transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                c.m_Destroyed = true;
                if (c is Behaviour b && b.m_Awoken) Send(c, m => m.OnDestroy);
            }
            s_Objects.Remove(go);
        }

        static void RunDestroys()
        {
            var due = s_Destroys.FindAll(d => d.time <= Time.s_Time);
            s_Destroys.RemoveAll(d => d.time <= Time.s_Time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        // ---- coroutines -----------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Run(co);
            return co;
        }

        // One coroutine of the owner, or all of them when co is null.
        internal static void StopCoroutines(MonoBehaviour owner, Coroutine co)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)owner && (co == null || c == (object)co))
                    c.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // Runs a coroutine until its next wait.
        static void Run(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; break; }
                if (co.m_Done) break;   // stopped from inside
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (cur is Coroutine other && other.m_Done) continue;
                if (cur is WaitForSeconds w) co.m_ResumeAt = Time.s_Time + w.m_Seconds - 1e-6;
                co.m_Wait = cur;
                return;
            }
            s_Coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.s_Time >= co.m_ResumeAt;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!Object.Alive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (endOfFrame ? co.m_Wait is WaitForEndOfFrame : co.m_LastFrame < Time.frameCount && Ready(co)) Run(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- invokes --------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour owner, string name, float time) =>
            s_Invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.s_Time + time - 1e-6, frame = Time.frameCount });
        internal static void CancelInvoke(MonoBehaviour owner) => s_Invokes.RemoveAll(i => i.owner == (object)owner);

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.frame >= Time.frameCount || Time.s_Time < e.due) continue;
                s_Invokes.Remove(e);
                if (!Object.Alive(e.owner)) continue;
                MethodInfo mi = null;
                for (Type t = e.owner.GetType(); t != null && mi == null; t = t.BaseType)
                    mi = t.GetMethod(e.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (mi == null) { Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.name} couldn't be called."); continue; }
                try { mi.Invoke(e.owner, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            }
        }

        // ---- the frame --------------------------------------------------------------------------
        static IEnumerable<Behaviour> ActiveBehaviours()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_EnabledCalled && Object.Alive(b)) yield return b;
            }
        }

        internal static void Frame(Action frameUpdate)
        {
            foreach (Behaviour b in ActiveBehaviours())
                if (!b.m_Started && b.m_EnabledCalled) { b.m_Started = true; Send(b, m => m.Start); }
            foreach (Behaviour b in ActiveBehaviours())
                if (b.m_Started && b.m_EnabledCalled) Send(b, m => m.Update);
            frameUpdate?.Invoke();
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in ActiveBehaviours())
                if (b.m_Started && b.m_EnabledCalled) Send(b, m => m.LateUpdate);
            // Trigger contacts are found and sent after LateUpdate in this stub, while Unity steps
            // physics and sends OnTriggerEnter in its fixed-update phase, before Update.
            Physics.Contacts();
            RunCoroutines(true);
            RunDestroys();
        }

        internal static void TriggerEnter(Collider self, Collider other)
        {
            if (!Object.Alive(self)) return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && Object.Alive(mb))
                    Send(c, m => m.OnTriggerEnter, other);
        }

        internal static void Reset()
        {
            // OnDestroy handlers may create objects; those go too.
            for (int round = 0; round < 10 && s_Objects.Count > 0; round++)
                foreach (GameObject go in s_Objects.ToArray())
                    if (Object.Alive(go) && go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            Physics.Reset();
            s_Destroys.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
        }
    }
}
