// Stand-in for Unity's player loop (not Unity API): the host and the tests drive the frames through this class.
//
//   PlayerLoop.RunFrame()      one frame, 0.02 s after the last one began (real time), in this order:
//                                1. a pending SceneManager.LoadScene: every object except the DontDestroyOnLoad ones
//                                   is destroyed, then SceneManager.SceneLoader(name) builds the scene again;
//                                2. Time advances by 0.02 s times Time.timeScale (Time.time, Time.deltaTime);
//                                3. Start for the components that have not started;
//                                4. FixedUpdate, then Update, of every enabled component of an active object;
//                                5. coroutines that are due, Invoke calls that are due, answers of the outside-service
//                                   stand-ins (billing), DOTween tweens;
//                                6. the objects given to Object.Destroy during the frame are destroyed.
//   PlayerLoop.RunFrames(n)    n frames.
//   PlayerLoop.SendToAll(message, args)
//                              calls the method of that name (any visibility) on every component of every active object,
//                              e.g. SendToAll("OnApplicationPause", true), SendToAll("OnApplicationQuit").
//   PlayerLoop.Reset()         for tests: destroys every object (DontDestroyOnLoad ones too), drops coroutines, invokes,
//                              tweens, Resources entries, the pending scene load and the quit flag, and sets Time back to 0.
//
// Unity's messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit) are found by reflection on any declared method of that name, inherited private ones included.
// An exception thrown by a game method called from here is caught and written with Debug.LogError (stack trace
// included), and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const float Epsilon = 0.0001f;

        private sealed class InvokeCall
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        private static readonly List<Action> Posted = new List<Action>();
        private static readonly List<Object> PendingDestroys = new List<Object>();

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // A frame lasts its step in real time too, as on a device: the game's own System.Threading.Timer ticks in
        // real time and must see the frames go by at the same pace.
        private static readonly System.Diagnostics.Stopwatch FrameClock = System.Diagnostics.Stopwatch.StartNew();

        public static void RunFrame()
        {
            long wait = (long)(Time.Step * 1000) - FrameClock.ElapsedMilliseconds;
            if (wait > 0)
            {
                System.Threading.Thread.Sleep((int)wait);
            }
            FrameClock.Restart();

            string scene = SceneManager.TakePendingScene();
            if (scene != null)
            {
                LoadScene(scene);
            }

            // Time moves by the fixed step even when the frame took longer in real time, unlike
            // Unity, where Time.deltaTime is the measured time since the last frame.
            Time.Advance();

            RunStarts();
            // Exactly one FixedUpdate per frame, unlike Unity, which runs it zero or more times
            // per frame to keep steps of Time.fixedDeltaTime.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            RunPosted();
            DG.Tweening.DOTween.Update(Time.deltaTime);

            Object[] destroys = PendingDestroys.ToArray();
            PendingDestroys.Clear();
            foreach (Object obj in destroys)
            {
                DestroyNow(obj);
            }

            Input.EndFrame();
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (Component component in go.Components.ToArray())
                {
                    if (go.activeInHierarchy && !component.IsDestroyed)
                    {
                        Send(component, message, args);
                    }
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (ReferenceEquals(go.transform.ParentTransform, null))
                {
                    GameObject.DestroyNow(go);
                }
            }
            GameObject.All.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Posted.Clear();
            PendingDestroys.Clear();
            SceneManager.TakePendingScene();
            DG.Tweening.DOTween.Clear(true);
            DG.Tweening.DOTween.timeScale = 1f;
            Resources.Clear();
            Time.Reset();
            Input.EndFrame();
            Application.QuitRequested = false;
        }

        // ---- scene ----

        private static void LoadScene(string name)
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (ReferenceEquals(go.transform.ParentTransform, null) && !go.KeepOnLoad)
                {
                    GameObject.DestroyNow(go);
                }
            }
            if (SceneManager.SceneLoader == null)
            {
                Debug.LogWarning("LoadScene(\"" + name + "\"): no SceneManager.SceneLoader is set");
                return;
            }
            try
            {
                SceneManager.SceneLoader(name);
            }
            catch (Exception e)
            {
                LogException("SceneLoader(\"" + name + "\")", e);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed || PendingDestroys.Contains(obj))
            {
                return;
            }
            PendingDestroys.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                GameObject.DestroyNow((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroy: a Transform cannot be destroyed; destroy its GameObject");
            }
            else if (obj is Component)
            {
                GameObject.DestroyComponent((Component)obj, true);
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        // ---- messages ----

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Behaviour> toStart = new List<Behaviour>();
                foreach (GameObject go in GameObject.All)
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in go.Components)
                    {
                        Behaviour behaviour = component as Behaviour;
                        if (!ReferenceEquals(behaviour, null) && behaviour.Awoken && !behaviour.Started && behaviour.EnabledFlag)
                        {
                            toStart.Add(behaviour);
                        }
                    }
                }
                if (toStart.Count == 0)
                {
                    return;
                }
                foreach (Behaviour behaviour in toStart)
                {
                    if (!behaviour.Started && IsRunning(behaviour))
                    {
                        behaviour.Started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (Component component in go.Components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    if (!ReferenceEquals(behaviour, null) && behaviour.Started && IsRunning(behaviour))
                    {
                        Send(behaviour, message);
                    }
                }
            }
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return !behaviour.IsDestroyed && behaviour.EnabledFlag && behaviour.gameObject.activeInHierarchy;
        }

        // Sends a Unity message: nothing when the component has no such method.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            object result = Invoke(component, method, method.GetParameters().Length == 0 ? null : args);
            if (result is IEnumerator && component is MonoBehaviour)
            {
                // IEnumerator Start() and the like run as a coroutine, as in Unity.
                StartCoroutine((MonoBehaviour)component, (IEnumerator)result);
            }
        }

        // Calls a method by name (any visibility); logs when it is missing.
        internal static object Call(Component component, string methodName, object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), methodName, args.Length);
            if (method == null)
            {
                Debug.LogError("No method " + component.GetType().Name + "." + methodName + " with " + args.Length + " argument(s)");
                return null;
            }
            return Invoke(component, method, method.GetParameters().Length == 0 ? null : args);
        }

        private static object Invoke(Component component, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(component.GetType().Name + "." + method.Name, e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(component.GetType().Name + "." + method.Name, e);
            }
            return null;
        }

        // The most derived declared method of that name taking argCount parameters (or none).
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = method.GetParameters().Length;
                    if (count == argCount)
                    {
                        found = method;
                        break;
                    }
                    if (count == 0 && found == null)
                    {
                        found = method;
                    }
                }
            }
            Methods[key] = found;
            return found;
        }

        internal static void LogException(string where, Exception e)
        {
            Debug.LogError("Exception in " + where + ": " + e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in Coroutines)
            {
                if (ReferenceEquals(coroutine.Owner, owner))
                {
                    coroutine.Done = true;
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            object current;
            try
            {
                if (!coroutine.Routine.MoveNext())
                {
                    coroutine.Done = true;
                    return;
                }
                current = coroutine.Routine.Current;
            }
            catch (Exception e)
            {
                coroutine.Done = true;
                LogException("coroutine of " + coroutine.Owner.GetType().Name, e);
                return;
            }
            // Any value that is not a wait instruction (null, a float, ...) waits one frame.
            coroutine.ResumeFrame = Time.FrameCount + 1;
            coroutine.ResumeTime = 0f;
            coroutine.WaitingFor = null;
            if (current is WaitForSeconds)
            {
                coroutine.ResumeTime = Time.time + ((WaitForSeconds)current).Seconds;
            }
            else if (current is Coroutine)
            {
                coroutine.WaitingFor = (Coroutine)current;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                if (coroutine.Owner.IsDestroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    coroutine.Done = true;
                    continue;
                }
                bool due = coroutine.WaitingFor != null
                    ? coroutine.WaitingFor.Done
                    : Time.FrameCount >= coroutine.ResumeFrame && Time.time + Epsilon >= coroutine.ResumeTime;
                if (due)
                {
                    Step(coroutine);
                }
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            Invokes.Add(new InvokeCall { Owner = owner, MethodName = methodName, Time = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName = null)
        {
            Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (methodName == null || i.MethodName == methodName));
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.ToArray())
            {
                if (Time.time + Epsilon < call.Time)
                {
                    continue;
                }
                Invokes.Remove(call);
                if (!call.Owner.IsDestroyed)
                {
                    Call(call.Owner, call.MethodName, new object[0]);
                }
            }
        }

        // ---- answers of the outside-service stand-ins, given on the next frame ----

        internal static void Post(Action action)
        {
            Posted.Add(action);
        }

        private static void RunPosted()
        {
            Action[] actions = Posted.ToArray();
            Posted.Clear();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogException("callback", e);
                }
            }
        }
    }
}
