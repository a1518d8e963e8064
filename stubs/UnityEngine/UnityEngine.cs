// A stand-in for the Unity engine, not the engine: just the UnityEngine types and members that
// the scripts, their example and their tests call, so that they build and run off Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteAlways : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public record struct Vector3(float x, float y, float z);
    public record struct Quaternion(float x, float y, float z, float w);

    public class Object
    {
        public string name { get; set; }

        /// <summary>Destroying a component removes it from its object.</summary>
        public static void DestroyImmediate(Object obj)
        {
            // Only a component is removed, from its object's list; any other object, a GameObject
            // included, is left as it is, whereas Unity destroys a GameObject together with its
            // components.
            if (obj is Component component)
                component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Material : Object { }

    public enum RigidbodyConstraints { FreezeRotation = 112 }
    public enum CollisionDetectionMode { Continuous = 1 }
    public enum RigidbodyInterpolation { Interpolate = 1 }

    public class Rigidbody : Component
    {
        private bool m_sleeping;

        public float drag { get; set; }
        public float angularDrag { get; set; }
        public float mass { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 centerOfMass { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public float maxAngularVelocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>A new body uses gravity, as in Unity.</summary>
        public bool useGravity { get; set; } = true;

        /// <summary>
        /// Nothing in this stub clears the flag, so a body stays asleep, while Unity wakes a
        /// sleeping body when, for example, a force is added to it.
        /// </summary>
        public void Sleep() => m_sleeping = true;
        public bool IsSleeping() => m_sleeping;
    }

    public static class Physics
    {
        /// <summary>There is no physics simulation here to push transforms to, so this does nothing.</summary>
        public static void SyncTransforms() { }
    }
}
