// Stands in for the Unity engine's player loop: holds the scene's objects, builds scenes by name
// with the builders that the host registers, and runs the frames: Start, 2D collisions, Update,
// Invoke and Destroy, in game time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public static class PlayerLoop {
        public const float Step = 0.02f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        // A rate below 0 calls once.
        internal static readonly List<(MonoBehaviour owner, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        internal static readonly List<(GameObject gameObject, float due)> destroys = new List<(GameObject, float)>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        internal static string pending;
        internal static bool building;

        public static string Scene { get; private set; }

        public static void Register(string scene, Action builder) {
            builders[scene] = builder;
        }

        // The object and its children stay out of the scene: they never get a message, and are
        // only there to be instantiated.
        public static GameObject Prefab(GameObject gameObject) {
            gameObject.prefab = true;
            return gameObject;
        }

        // Destroys every scene object and builds the scene now; static fields and PlayerPrefs stay.
        public static void Load(string scene) {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            pending = null;
            Scene = scene;
            building = true;
            builders[scene]();
            building = false;
            Scripts().ForEach(s => s.Send("Awake"));
        }

        public static void Run(float seconds) {
            for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--) {
                Frame();
            }
        }

        public static void Pause() {
            Scripts().ForEach(s => s.Send("OnApplicationPause", true));
        }

        internal static bool InScene(GameObject gameObject) {
            return !gameObject.transform.root.gameObject.prefab;
        }

        internal static IEnumerable<GameObject> Live() {
            return objects.Where(InScene);
        }

        static List<MonoBehaviour> Scripts() {
            return Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Frame() {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            if (pending != null) {
                Load(pending);
            }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) {
                script.started = true;
                script.Send("Start");
            }
            Collide();
            Scripts().ForEach(s => s.Send("Update"));
            foreach (var call in invokes.Where(c => c.due <= Time.time).ToList()) {
                if (invokes.Remove(call)) {
                    if (call.rate >= 0) {
                        invokes.Add((call.owner, call.method, call.due + call.rate, call.rate));
                    }
                    call.owner.Send(call.method);
                }
            }
            foreach (var destroy in destroys.Where(d => d.due <= Time.time).ToList()) {
                destroys.Remove(destroy);
                Remove(destroy.gameObject);
            }
        }

        static void Remove(GameObject gameObject) {
            objects.Remove(gameObject);
            invokes.RemoveAll(c => c.owner.gameObject == gameObject);
            gameObject.transform.children.ForEach(c => Remove(c.gameObject));
        }

        // Two colliders of different hierarchies that start to overlap send OnCollisionEnter2D to
        // every script on both objects, once per contact.
        static void Collide() {
            var colliders = Live().SelectMany(o => o.components.OfType<CircleCollider2D>()).ToList();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    if (a.transform.root == b.transform.root || d.x * d.x + d.y * d.y >= reach * reach) {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b))) {
                        Hit(a.gameObject, b.gameObject);
                        Hit(b.gameObject, a.gameObject);
                    }
                }
            }
            contacts = touching;
        }

        static void Hit(GameObject gameObject, GameObject other) {
            var collision = new Collision2D { gameObject = other };
            gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnCollisionEnter2D", collision));
        }
    }
}
