// Stand-in for the Unity engine's MonoBehaviour, coroutines and frame loop, with only the members
// that src/ calls and the frame that host/ and the tests run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public WaitUntil until;
        }

        private static List<Routine> routines = new List<Routine>();
        private bool started;

        //Runs at once up to the first yield
        public void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { owner = this, body = body };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        private static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            object current = routine.body.Current;
            routine.until = current as WaitUntil;
            routine.resumeAt = Time.time + ((current as WaitForSeconds)?.seconds ?? 0f);
            return true;
        }

        private void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in SceneManager.sceneObjects)
            {
                if (obj.activeInHierarchy)
                {
                    behaviours.AddRange(obj.components.OfType<MonoBehaviour>());
                }
            }
            return behaviours;
        }

        //One fixed step: Start where it has not run, FixedUpdate, coroutines, then a scene load
        public static void RunFrame()
        {
            Time.frames++;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && !behaviour.gameObject.destroyed)
                {
                    behaviour.started = true;
                    // Only Start and FixedUpdate are ever called, each found by name through
                    // reflection; unlike Unity, Awake, OnEnable and Update never run here.
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.gameObject.destroyed)
                {
                    behaviour.Call("FixedUpdate");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                // Coroutines end here only when their object is destroyed; unlike Unity,
                // deactivating the object does not stop them, and they keep stepping while it is
                // hidden.
                if (routine.owner.gameObject.destroyed)
                {
                    routines.Remove(routine);
                }
                else if ((routine.until != null ? routine.until.predicate() : Time.time >= routine.resumeAt) && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
            SceneManager.EndOfFrame();
        }

        //True when every behaviour has started and every running coroutine waits on a false WaitUntil
        public static bool waitingForClick
        {
            get
            {
                return !SceneManager.loading && Behaviours().TrueForAll(b => b.started)
                    && routines.TrueForAll(r => r.owner.gameObject.destroyed || (r.until != null && !r.until.predicate()));
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
