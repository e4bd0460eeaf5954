// Stand-in for the Unity engine's player loop: the host plays frames with a fixed time step, presses keys and reports trigger and collision contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Seconds per frame.
        /// </summary>
        public static float step = 0.02f;

        internal static int frameCount;

        /// <summary>
        /// One frame: pending Starts, FixedUpdate (while timeScale &gt; 0), Update, coroutines, due destroys;
        /// then time advances by step (scaled by timeScale for time and deltaTime).
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.BeginFrame(step);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Scripts()) mb.RunStart();
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour mb in Scripts()) mb.RunUpdate("FixedUpdate");
            }
            foreach (MonoBehaviour mb in Scripts()) mb.RunUpdate("Update");
            foreach (MonoBehaviour mb in Scripts()) mb.RunCoroutines();
            Object.DestroyDue();
            Input.EndFrame();
            Time.EndFrame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>
        /// Input.GetKeyDown(key) is true during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>
        /// OnTriggerEnter (or OnTriggerExit) to the scripts on trigger's GameObject with other, and to the scripts
        /// on other's GameObject with trigger. As in Unity, disabled scripts get them too.
        /// </summary>
        public static void Trigger(Collider trigger, Collider other, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Send(trigger.gameObject, message, other);
            Send(other.gameObject, message, trigger);
        }

        /// <summary>
        /// OnCollisionStay to the scripts on obj, with a Collision that names other.
        /// </summary>
        public static void Collide(GameObject obj, Collider other)
        {
            Send(obj, "OnCollisionStay", new Collision(other));
        }

        /// <summary>
        /// Destroys every object (OnDisable, OnDestroy), and sets back time, timeScale, PlayerPrefs, Random,
        /// Application.loadedLevel and the keys.
        /// </summary>
        public static void Reset()
        {
            while (GameObject.all.Count > 0) Object.DestroyNow(GameObject.all[0].transform.root.gameObject);
            Object.ClearDestroys();
            frameCount = 0;
            Time.Reset(step);
            Input.Clear();
            PlayerPrefs.Clear();
            Random.Reset();
            Application.loadedLevel = 0;
        }

        static void Send(GameObject go, string message, object argument)
        {
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray()) (c as MonoBehaviour)?.Send(message, argument);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) scripts.Add(mb);
                }
            }
            return scripts;
        }
    }
}
