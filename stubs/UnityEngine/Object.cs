// Stand-in for the Unity engine, not the engine: objects, components and their hierarchy, with only the
// members that the game's scripts and play/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object exists)
        {
            // Only null gives false here; Unity also gives false for a destroyed object.
            return exists is not null;
        }

        /// <summary>
        /// Copies the original's whole tree with its components and field values, places the copy, then
        /// wakes it at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            int first = Engine.objects.Count;
            GameObject copy = source.CopyTree(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject created in Engine.objects.Skip(first).ToArray())
            {
                Engine.Wake(created);
            }
            return original is GameObject ? copy as T : copy.GetComponent<T>();
        }

        public override string ToString()
        {
            return name;
        }

        internal Object Copy()
        {
            // A shallow copy: list and object fields still point at the original's, whereas Unity
            // remaps references inside the copied tree to their copies.
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only sets the flag and calls neither OnEnable nor OnDisable as Unity does;
            // Engine.Frame wakes an object it later finds active.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// Calls the named method, public or not, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A message no component handles is ignored here, whereas Unity by default logs an
            // error.
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName);
            }
        }

        internal GameObject CopyTree(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => c is not Transform))
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.CopyTree(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal void Call(string methodName)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition, so the world position moves; Unity's parent setter keeps the
            // world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only parent positions are added, without the parent rotation and scale that Unity
            // applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Calls the named method once that much engine time has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, () => Call(methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(routine);
        }

        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class ScriptableObject : Object
    {
    }
}
