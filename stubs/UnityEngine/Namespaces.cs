// Stand-in for the Unity engine's UI, AI, SceneManagement and U2D namespaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    // No navmesh: while enabled, the agent moves its object straight to the destination until there.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            if (!enabled || destination == null) return;
            Vector3 way = destination.Value - transform.position;
            if (way.magnitude <= speed * Time.deltaTime)
            {
                transform.position = destination.Value;
                destination = null;
            }
            else
            {
                transform.position += way.normalized * (speed * Time.deltaTime);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.Load(scenes[sceneName]);
        }
    }
}

namespace UnityEngine.U2D
{
    // Placeholder: only a using directive names this namespace.
    public class SpriteAtlas : Object { }
}
