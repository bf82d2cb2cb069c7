// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform (translation only: parents do not rotate or scale children).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Builds a fresh object from the prefab's recipe instead of copying it, so changes made to
        /// the prefab object after registration do not carry over, unlike Unity, which clones the
        /// object's current state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = original.recipe();
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Components<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene = true, awake;
        internal Func<GameObject> recipe;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Does nothing when no behaviour has the method, whereas Unity's default for this overload
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, methodName, time, repeatRate);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.Step(this, (System.Collections.IEnumerator)Engine.Send(this, methodName));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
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

    public class HideInInspector : Attribute { }

    public enum Space { World }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 forward = new Vector3(0, 0, 1);
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 way = worldPosition - position;
            if (way.magnitude > 0) forward = way.normalized;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }
    }
}
