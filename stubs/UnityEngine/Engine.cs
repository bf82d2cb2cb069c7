// Stand-in for the Unity engine's player loop: the loaded scene, simulated time (60 frames a game
// second, never the wall clock), Invoke and coroutine timers, agents, contacts and delayed Destroys.
// The host builds the scene and says how long to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        class Job
        {
            public long due, every;
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Job> jobs = new List<Job>();
        static List<KeyValuePair<long, GameObject>> destroys = new List<KeyValuePair<long, GameObject>>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long frame;

        internal const int FramesPerSecond = 60;

        static long Frames(float seconds) => (long)Math.Round(seconds * FramesPerSecond);

        public static void Run(float seconds)
        {
            for (long i = Frames(seconds); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => b.started)) Send(b, "Update");
            foreach (Job j in jobs.Where(j => j.due <= frame).ToList())
            {
                if (!jobs.Contains(j)) continue;
                if (j.every > 0) j.due += j.every; else jobs.Remove(j);
                if (!j.owner.gameObject.activeInHierarchy) continue;
                if (j.routine != null) Step(j.owner, j.routine); else Send(j.owner, j.method);
            }
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => b.started)) Send(b, "LateUpdate");
            foreach (NavMeshAgent agent in Components<NavMeshAgent>()) agent.Move();
            Contacts();
            foreach (var d in destroys.Where(d => d.Key <= frame).ToList())
            {
                destroys.Remove(d);
                Remove(d.Value);
            }
        }

        internal static List<T> Components<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
                methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            jobs.Add(new Job { owner = owner, method = method, due = frame + Frames(time), every = Frames(repeatRate) });
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                jobs.Add(new Job { owner = owner, routine = routine, due = frame + (routine.Current is WaitForSeconds w ? Frames(w.seconds) : 1) });
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            jobs.RemoveAll(j => j.owner == owner && j.routine != null);
        }

        internal static void Destroy(GameObject obj, float t)
        {
            destroys.Add(new KeyValuePair<long, GameObject>(frame + Frames(t), obj));
        }

        internal static void Remove(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            foreach (Transform child in obj.transform.children.ToList()) Remove(child.gameObject);
            obj.inScene = false;
            objects.Remove(obj);
        }

        internal static void Wake(GameObject obj)
        {
            if (!obj.activeInHierarchy) return;
            if (!obj.awake)
            {
                obj.awake = true;
                foreach (Component c in obj.components.ToList())
                {
                    if (c is MonoBehaviour) Send(c, "Awake");
                    if (c is AudioSource source && source.playOnAwake) source.Play();
                }
            }
            foreach (Transform child in obj.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>
        /// Loads synchronously and calls Awake before returning, where Unity's LoadScene finishes
        /// loading on a later frame.
        /// </summary>
        internal static void Load(Action build)
        {
            foreach (GameObject obj in objects) obj.inScene = false;
            objects.Clear();
            jobs.Clear();
            destroys.Clear();
            touching.Clear();
            build();
            foreach (GameObject obj in objects.ToList()) Wake(obj);
        }

        /// <summary>
        /// Only OnTriggerStay and OnCollisionEnter are sent here, and with no Rigidbody needed;
        /// Unity also sends the Enter/Exit trigger and Exit collision messages and needs a
        /// Rigidbody on one side.
        /// </summary>
        static void Contacts()
        {
            List<Collider> colliders = Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int k = i + 1; k < colliders.Count; k++)
                {
                    Collider a = colliders[i], b = colliders[k];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerStay", b);
                        b.gameObject.SendMessage("OnTriggerStay", a);
                    }
                    else if (!touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = b.transform, gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = a.transform, gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }
    }
}
