// Stand-in for Unity's engine (UnityEngine): Component, Behaviour, MonoBehaviour, Transform and the few built-in components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;

        public override string name
        {
            get => gameObject?.name;
            set { if (gameObject != null) gameObject.name = value; }
        }

        /// <summary>
        /// A missing non-abstract component type is added and returned here, through
        /// GameObject.GetComponent, where Unity gives null.
        /// </summary>
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => gameObject?.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject?.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool off, on, started; // on: OnEnable called and not yet OnDisable

        public bool enabled
        {
            get => !off;
            set { off = !value; Host.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        // Starts the iterator method of that name with its one argument.
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)GetType()
            .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, new[] { value }), methodName);

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Host.StartRoutine(this, routine, methodName);
        }

        // Stops the coroutines started by that method's name.
        public void StopCoroutine(string methodName) => Host.StopRoutines(this, methodName);
        public void StopAllCoroutines() => Host.StopRoutines(this, null);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.owner == this && i.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get => parentTransform;
            // Local position, scale and angles stay as they were when the parent changes, unlike
            // Unity's parent setter, which keeps the world position and changes the local values.
            set
            {
                if (ReferenceEquals(parentTransform, value)) return;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Host.SyncTree(gameObject);
            }
        }

        public int childCount => children.Count;

        // Missing children are made blank, as the scene would have held them.
        public Transform GetChild(int index)
        {
            while (children.Count <= index) new GameObject().transform.parent = this;
            // Unity throws for an index at or past childCount instead of adding children; a
            // negative index still throws here.
            return children[index];
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class Camera : Behaviour { }
}
