// Stand-in for the Unity engine's MonoBehaviour: a script whose own methods (Awake, OnEnable, Start, Update, ...) are called by reflection, and which runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        bool awoken, running, started;
        List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield; null (or 0, or any other value) waits one frame,
        /// WaitForSeconds waits scaled time. As in Unity, an inactive GameObject can't start one.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
            coroutines.Remove(routine);
        }

        /// <summary>
        /// Awake once the GameObject is active in the hierarchy (even when disabled), then OnEnable or
        /// OnDisable as active and enabled change. Deactivating the GameObject stops the coroutines.
        /// </summary>
        internal void UpdateState()
        {
            if (destroyed) return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && gameObject.activeInHierarchy)
            {
                if (!running)
                {
                    running = true;
                    Send("OnEnable");
                }
            }
            else
            {
                Disable();
            }
            if (!gameObject.activeInHierarchy) StopCoroutines();
        }

        internal void Disable()
        {
            if (running)
            {
                running = false;
                Send("OnDisable");
            }
        }

        internal void Kill()
        {
            if (awoken) Send("OnDestroy");
            StopCoroutines();
        }

        internal void RunStart()
        {
            if (running && !started && !destroyed)
            {
                started = true;
                Send("Start");
            }
        }

        internal void RunUpdate(string message)
        {
            if (running && started && !destroyed) Send(message);
        }

        internal void RunCoroutines()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame != Host.frameCount && Time.exactTime >= c.resumeTime) Step(c);
            }
        }

        void Step(Coroutine c)
        {
            c.frame = Host.frameCount;
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more || c.done)
            {
                StopCoroutine(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeTime = wait == null ? decimal.MinValue : Time.exactTime + (decimal)wait.seconds;
        }

        void StopCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }

        /// <summary>
        /// Calls the script's own method of that name (any access, the most derived declaration); OnTrigger*
        /// messages take a Collider, OnCollision* a Collision. An exception is logged, as Unity's console does.
        /// </summary>
        internal void Send(string message, object argument = null)
        {
            Type argumentType = message.StartsWith("OnTrigger") ? typeof(Collider) : message.StartsWith("OnCollision") ? typeof(Collision) : null;
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                Type[] types = argumentType == null ? Type.EmptyTypes : new[] { argumentType };
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                messages[(GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(this, argumentType == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }
    }
}
