// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours, transforms,
// copying (Instantiate) and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        [NonSerialized]
        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.Destroyed;
            var bNull = ReferenceEquals(b, null) || b.Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, true, (position, rotation));

        /// <summary>
        /// Marks the object for destruction at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0);

        /// <summary>
        /// Destroys the object after t seconds of scaled game time.
        /// </summary>
        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        private static T Clone<T>(T original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? pose)
            where T : Object
        {
            // Any other Object, such as a ScriptableObject, comes back as a shallow member copy
            // with its name unchanged, while Unity appends "(Clone)" to those names too.
            if (!(original is GameObject) && !(original is Component))
            {
                return (T)original.MemberwiseClone();
            }
            var sourceObject = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>();
            var copy = sourceObject.CopyTree(map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component source)
                {
                    Engine.CopyFields(source, (Component)pair.Value, map);
                }
            }
            copy.name = sourceObject.name + "(Clone)";
            var t = copy.transform;
            if (pose.HasValue)
            {
                t.SetParent(parent, false);
                t.position = pose.Value.Item1;
                t.rotation = pose.Value.Item2;
            }
            else if (parent != null)
            {
                t.SetParent(parent, false);
                if (worldPositionStays)
                {
                    t.position = sourceObject.transform.position;
                    t.rotation = sourceObject.transform.rotation;
                }
            }
            else
            {
                t.position = sourceObject.transform.position;
                t.rotation = sourceObject.transform.rotation;
            }
            copy.Live();
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;
        [NonSerialized]
        internal bool IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            IsAsset = asset;
            Components.Add(rect ? new RectTransform() : new Transform());
            Components[0].gameObject = this;
            if (!asset)
            {
                Engine.Register(this);
            }
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any int is accepted here, while Unity takes only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !Destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value || IsAsset)
            {
                _activeSelf = value;
                return;
            }
            var before = Behaviours(true).Where(b => b.isActiveAndEnabled).ToList();
            _activeSelf = value;
            foreach (var behaviour in before.Where(b => !b.isActiveAndEnabled))
            {
                Engine.Send(behaviour, "OnDisable");
            }
            if (value)
            {
                foreach (var behaviour in Behaviours(true).Where(b => b.isActiveAndEnabled && !before.Contains(b)))
                {
                    behaviour.Wake();
                    Engine.Send(behaviour, "OnEnable");
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            if (!IsAsset && component is Behaviour behaviour)
            {
                Engine.Register(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.Wake();
                    if (behaviour.enabled)
                    {
                        Engine.Send(behaviour, "OnEnable");
                    }
                }
            }
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.Destroyed);

        public T[] GetComponents<T>() => Components.Where(c => c is T && !c.Destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy && !IsAsset)
            {
                return null;
            }
            var own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal IEnumerable<Behaviour> Behaviours(bool deep)
        {
            foreach (var behaviour in Components.OfType<Behaviour>())
            {
                yield return behaviour;
            }
            if (deep)
            {
                foreach (var child in transform.Children.ToList())
                {
                    foreach (var behaviour in child.gameObject.Behaviours(true))
                    {
                        yield return behaviour;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new, not yet awake copy of this tree; map pairs every source object and component with its copy.
        /// </summary>
        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, true, transform is RectTransform) { layer = layer, _activeSelf = _activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in Components.Skip(1).Where(c => !c.Destroyed))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.Components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.Children)
            {
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Brings a copied tree into the scene: registers it and wakes its active behaviours.
        /// </summary>
        internal void Live()
        {
            var objects = new List<GameObject>();
            Collect(objects);
            foreach (var obj in objects)
            {
                obj.IsAsset = false;
                Engine.Register(obj);
                foreach (var behaviour in obj.Components.OfType<Behaviour>())
                {
                    Engine.Register(behaviour);
                }
            }
            foreach (var behaviour in objects.SelectMany(o => o.Components.OfType<Behaviour>()).Where(b => b.gameObject.activeInHierarchy))
            {
                behaviour.Wake();
                if (behaviour.enabled)
                {
                    Engine.Send(behaviour, "OnEnable");
                }
            }
        }

        internal void Collect(List<GameObject> objects)
        {
            objects.Add(this);
            foreach (var child in transform.Children)
            {
                child.gameObject.Collect(objects);
            }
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

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        [NonSerialized]
        internal bool Awoken;
        [NonSerialized]
        internal bool Started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (gameObject.IsAsset || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Wake();
                }
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (!Awoken)
            {
                Awoken = true;
                Engine.Send(this, "Awake");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal readonly List<Transform> Children = new List<Transform>();
        [NonSerialized]
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform GetChild(int index) => Children[index];

        /// <summary>
        /// Only direct children whose name matches exactly are found. Unity's Find also follows
        /// paths with '/' down through grandchildren.
        /// </summary>
        public Transform Find(string childName) => Children.FirstOrDefault(c => c.name == childName);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Nothing here stops a transform from being parented under itself or one of its own
        /// descendants, which Unity refuses.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        /// <summary>
        /// Turns about an axis in the transform's own space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// Anchors and pivot don't exist in this stub. The anchored position is simply the local x
        /// and y, which matches Unity only when the anchors meet at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The rect is always centred on the origin with size sizeDelta, as for a centre pivot and
        /// anchors that coincide. Unity takes the rect from the anchors, sizeDelta and pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta / 2, sizeDelta);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here. Unity also calls Awake and OnEnable on a new
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, and AddComponent never adds required components. Unity adds any
        /// missing required component when the attributed one is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
