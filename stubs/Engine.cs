// Stand-in for the Unity engine's player loop: not Unity API, but the small part of the engine that
// the host (example/ and tests/) drives: frames, fixed steps with physics, life-cycle messages,
// coroutines, Invoke, delayed Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>While above 0, new behaviours wait for Awake (a scene or a copy being built).</summary>
        internal static int building;
        static double fixedTime;

        /// <summary>One frame of 1/60 s: Start, fixed steps with physics, Update, coroutines,
        /// invokes, destroys, then a requested scene load.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.destroyed || m.started || !m.isActiveAndEnabled) continue;
                m.started = true;
                Call(m, "Start");
            }
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Time.frameCount >= c.frame && Time.now + 1e-6 >= c.wake) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.ToArray())
            {
                if (Time.now + 1e-6 < inv.at) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (var d in destroyQueue.ToArray())
            {
                if (Time.now + 1e-6 < d.at) continue;
                destroyQueue.Remove(d);
                Remove(d.obj);
            }
            Input.pressed.Clear();
            Time.frameCount++;
            SceneManager.LoadPending();
        }

        /// <summary>Runs the frames of the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>Forgets every object, time, input, preferences and ad state, for a fresh test.</summary>
        public static void Reset()
        {
            Clear();
            SceneManager.Reset();
            Time.now = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            fixedTime = 0;
            Input.acceleration = Vector3.zero;
            Input.pressed.Clear();
            PlayerPrefs.UseFile(null);
            AudioListener.volume = 1;
            Application.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
            Random.InitState(0);
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects.ToArray()) Remove(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics.contacts.Clear();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.destroyed && m.started && m.isActiveAndEnabled) Call(m, message);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        internal static void Call(MonoBehaviour m, string message, object argument = null)
        {
            MethodInfo method = Method(m.GetType(), message);
            // Exceptions thrown in a message escape Frame and stop the loop. Unity logs an
            // exception from a MonoBehaviour message and goes on with the frame.
            method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        /// <summary>Awake and OnEnable for the behaviours that the activation of g brought to life.</summary>
        internal static void Wake(GameObject g)
        {
            if (building > 0 || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.Behaviours()) Wake(m);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs to the next yield: WaitForSeconds waits in scaled time, anything else a frame.</summary>
        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) c.done = true;
            c.frame = Time.frameCount + 1;
            // Yielding a Coroutine or a nested IEnumerator waits just one frame here. Unity waits
            // until the inner routine has finished.
            c.wake = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (routine == null || c.routine == routine)) c.done = true;
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
                foreach (Component c in g.components.ToArray()) Remove(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m, null);
                    behaviours.Remove(m);
                }
            }
            // No OnDisable or OnDestroy is sent to the removed behaviours, unlike Unity's Destroy,
            // which calls both.
            obj.destroyed = true;
        }
    }
}
