// Stand-in for Unity's engine (UnityEngine): GameObject, with the blank placeholders that stand for unwritten scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Host.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Add(type, new HashSet<Type>());

        // GetComponent adds the component when it is missing (a blank scene piece).
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) =>
            components.FirstOrDefault(type.IsInstanceOfType) ??
            (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? Add(type, new HashSet<Type>()) : null);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        // Calls the method of that name (any visibility) on every component; a GameObject argument becomes
        // the Transform or component the parameter asks for.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToList())
            {
                var m = Host.Method(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                object arg = value;
                if (ps.Length == 1 && value is GameObject go && !ps[0].ParameterType.IsInstanceOfType(go))
                    arg = go.GetComponent(ps[0].ParameterType);
                Host.Run(m, c, ps.Length == 0 ? null : new[] { arg });
            }
            if (!received) Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
        }

        // A component of that type; one without a parameterless constructor (e.g. Tutorial) is made without running one.
        internal static Component Make(Type type) => (Component)(type.GetConstructor(Type.EmptyTypes) != null
            ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        // Adds a component; its public GameObject/Component fields still null get blank children named after them.
        // `filling` holds the component types being filled up the chain, so a type never nests inside itself.
        internal Component Add(Type type, HashSet<Type> filling)
        {
            if (type == typeof(Transform)) return transform;
            var c = Make(type);
            Attach(c);
            filling.Add(type);
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var ft = f.FieldType;
                bool blank = ft == typeof(GameObject) ||
                             typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !filling.Contains(ft);
                if (!blank || f.GetValue(c) != null) continue;
                var go = new GameObject(f.Name);
                go.transform.parent = transform;
                f.SetValue(c, ft == typeof(GameObject) ? go : go.Add(ft, filling));
            }
            filling.Remove(type);
            Host.Wake(c);
            return c;
        }
    }
}
