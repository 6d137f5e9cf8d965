// A stand-in for Unity: its objects, components and transforms, with only what the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == is defined for objects in this stub, so a destroyed object still differs from null,
    /// unlike Unity, where it compares equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            PlayerLoop.destroyed.Add(obj);
        }

        // keeps a component's object, which is a root
        public static void DontDestroyOnLoad(Object target)
        {
            // A GameObject passed in is not kept by this stub, while Unity keeps it as well.
            if (target is Component component)
            {
                component.gameObject.kept = true;
            }
        }

        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.live.SelectMany(obj => obj.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    Attach((Component)Activator.CreateInstance(required.type));
                }
            }
            return (T)Attach(new T());
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;

            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            // MemberwiseClone copies fields as they are, so a copied script still points at the
            // original's objects, whereas Unity's Instantiate points them at the copy's matching
            // parts.
            foreach (var component in components)
            {
                copy.Attach(component.Clone());
            }
            return copy;
        }

        // the object and its children leave the scene
        internal void Leave()
        {
            live.Remove(this);

            foreach (var child in transform.children)
            {
                child.gameObject.Leave();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name => gameObject.name;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        // in degrees, about the object's own axes
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Transform Find(string childName)
        {
            // Matches a direct child's name only; Unity's Find also takes a path such as
            // "Arm/Hand".
            return children.FirstOrDefault(child => child.name == childName);
        }

        // keeps the world position and rotation
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }
}
