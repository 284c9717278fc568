// Stand-in for the Unity engine, which can't be had here: objects, components and the hierarchy,
// with only the members the game's scripts call and what a host needs to build scenes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null: a destroyed object equals null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        /// <summary>
        /// A component passed here throws an invalid cast, unlike Unity, which also takes a
        /// component and keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>Host: the components of this type on active objects, oldest first.</summary>
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Copies the object with its children and components; fields that point inside
        /// the original point at the copy's part.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object inside))
                            f.SetValue(c, inside);
                        else if (value is Object[] array && array.Any(map.ContainsKey))
                        {
                            var remapped = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] is Object e && map.ContainsKey(e)) remapped[i] = map[e];
                            f.SetValue(c, remapped);
                        }
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;
        /// <summary>Host: a prefab stays outside the scene, for Instantiate to copy.</summary>
        public bool prefab;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed
            && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are not called here, unlike Unity, which calls them as a script
            // is added.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The oldest active match wins.
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
            {
                // Every field is copied, private ones included, unlike Unity, which copies only
                // serialized fields.
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.parent = parent;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Self first, then the children, active objects only.
        public T[] GetComponentsInChildren<T>() => gameObject.Tree()
            .Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(new Engine.Routine { owner = this, steps = routine });

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        /// <summary>Host: sets the parent; the local position is kept.</summary>
        public Transform parent
        {
            get => up;
            // The local position is kept, unlike Unity's parent setter, which keeps the world
            // position.
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        // Only the parent's position carries over to the children: nothing here is rotated or scaled
        // under a parent.
        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public Vector3 right
        {
            get
            {
                double z = rotation.eulerAngles.z * System.Math.PI / 180;
                return new Vector3((float)System.Math.Cos(z), (float)System.Math.Sin(z), 0);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);

        /// <summary>
        /// This moves along the world axes and ignores rotation, unlike Unity, whose Translate
        /// moves along the object's own axes by default.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        internal override Component Clone()
        {
            var t = (Transform)base.Clone();
            t.up = null;
            t.children = new List<Transform>();
            return t;
        }
    }
}
