// A plain stand-in for the Unity engine's objects, components and scripts: only the members that
// the game's scripts, the example host and the tests call. PlayerLoop runs them frame by frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        public string name { get; set; }

        // The object goes at the end of the frame, or t game seconds later; its children go with it.
        public static void Destroy(Object obj, float t = 0f) {
            PlayerLoop.destroys.Add(((GameObject)obj, Time.time + t));
        }

        // Clones a GameObject with its children and a shallow copy of each component, so references
        // to prefabs stay references to the prefabs; places it in the scene and sends Awake.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var scripts = new List<MonoBehaviour>();
            GameObject clone = Clone((GameObject)original, scripts);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (MonoBehaviour script in scripts) {
                script.Send("Awake");
            }
            return clone;
        }

        static GameObject Clone(GameObject original, List<MonoBehaviour> scripts) {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.components.Where(c => !(c is Transform))) {
                Component copy = component.CloneTo(clone);
                if (copy is MonoBehaviour script) {
                    scripts.Add(script);
                }
            }
            foreach (Transform child in original.transform.children) {
                Clone(child.gameObject, scripts).transform.Attach(clone.transform);
            }
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return PlayerLoop.Live().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = Add(new Transform());
            PlayerLoop.objects.Add(this);
        }

        internal T Add<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Awake is sent at once, unless the scene is being built (it is sent when the build is done)
        // or the object is a prefab.
        public T AddComponent<T>() where T : Component, new() {
            T component = Add(new T());
            if (!PlayerLoop.building && PlayerLoop.InScene(this) && component is MonoBehaviour script) {
                script.Send("Awake");
            }
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name) {
            return PlayerLoop.Live().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T component = t.gameObject.GetComponent<T>();
                if (component != null) {
                    return component;
                }
            }
            return default(T);
        }

        internal Component CloneTo(GameObject clone) {
            return clone.Add((Component)MemberwiseClone());
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform root => parentTransform == null ? this : parentTransform.root;

        // Keeps the world position and rotation, as in the engine.
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform newParent) {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }

        public Transform FindChild(string name) {
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void Invoke(string methodName, float time) {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time, -1));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName) {
            PlayerLoop.invokes.RemoveAll(c => c.owner == this && c.method == methodName);
        }

        // Calls the script's method of that name, private or not, if it has one; a method that
        // takes no parameter is called without the arguments.
        internal void Send(string message, params object[] args) {
            var method = GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }
}
