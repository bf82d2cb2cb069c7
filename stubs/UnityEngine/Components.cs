// Stand-in for the Unity engine's built-in components and assets: renderers and materials,
// colliders as plain spheres, Physics.Raycast, Rigidbody, Camera, Animator, AudioSource, and
// Resources serving what the host registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        Material current;
        bool own;

        // Reading gives the renderer its own copy, "<name> (Instance)", unless it already holds one it made.
        public Material material
        {
            get
            {
                if (!own) current = new Material { name = current.name + " (Instance)", color = current.color };
                own = true;
                return current;
            }
            set
            {
                current = value;
                own = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    // Every collider is a sphere around its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Transform transform;
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest sphere that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 way = direction.normalized;
            foreach (Collider c in Engine.Components<Collider>())
            {
                Vector3 toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, way);
                float apart = Vector3.Dot(toCentre, toCentre) - along * along;
                float enter = along - (float)Math.Sqrt(c.radius * c.radius - apart);
                if (enter >= 0 && enter <= maxDistance)
                {
                    maxDistance = enter;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;

        public void Play()
        {
            Debug.Log("audio: " + gameObject.name + " plays");
        }

        public void Pause()
        {
            Debug.Log("audio: " + gameObject.name + " pauses");
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        // A prefab is built once from its recipe and kept out of the scene; Instantiate builds it again.
        public static void Register(string path, Func<GameObject> recipe)
        {
            GameObject prefab = recipe();
            Engine.Remove(prefab);
            prefab.recipe = recipe;
            assets[path] = prefab;
        }

        public static Object Load(string path)
        {
            return assets.GetValueOrDefault(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
