// Stand-in for the Unity engine (old Unity 4 API), which is not rebuilt here: the host-facing frame
// loop that runs the scripts of src/ (Start, Update, Invoke, mouse and physics messages, Destroy,
// Instantiate and level loading). Written from what the scripts call; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double clock;
        internal static string pendingLevel;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static GameObject lastHovered;

        /// <summary>Builders of the levels Application.LoadLevel can load, by name.</summary>
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        /// <summary>Set once the game calls Application.Quit.</summary>
        public static bool quit;
        /// <summary>The object under the mouse cursor, as the host says.</summary>
        public static GameObject hovered;

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.Live);

        /// <summary>Keeps the object out of the scene: only Instantiate copies it.</summary>
        public static void Prefab(GameObject gameObject) => gameObject.prefab = true;

        /// <summary>Empties the scene and the input, as at the launch of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            invokes.Clear();
            contacts.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            quit = false;
            hovered = lastHovered = null;
            Time.timeScale = 1;
            Application.loadedLevelName = "";
            Input.Reset();
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            // Each frame counts as exactly 1/60 s times timeScale in this stub, unlike Unity,
            // where deltaTime is the measured length of the frame.
            Time.deltaTime = Time.timeScale / 60f;
            clock += Time.deltaTime;
            StartPending();
            if (hovered != lastHovered)
            {
                if (lastHovered) Send(lastHovered, "OnMouseExit");
                if (hovered) Send(hovered, "OnMouseEnter");
                lastHovered = hovered;
            }
            // Only OnMouseEnter, OnMouseExit and OnMouseDown are sent here, and the object needs
            // no collider. Unity also sends OnMouseOver and OnMouseUp, and sends mouse messages
            // only to objects with a collider.
            if (hovered && Input.GetMouseButtonDown(0)) Send(hovered, "OnMouseDown");
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.enabled && b.gameObject.Live) Call(b, "Update");
            foreach (var invoke in invokes.Where(i => i.due <= clock + 1e-9).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.behaviour) Call(invoke.behaviour, invoke.method);
            }
            StartPending();
            Physics();
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g) Kill(g);
                else o.destroyed = true;
            }
            destroyQueue.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject o in objects.ToList())
                    if (o.transform.parent == null && !o.keep) Kill(o);
                Application.loadedLevelName = level;
                levels[level]();
            }
            Input.EndFrame();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started || !b.enabled || !b.gameObject.Live) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            foreach (Transform child in o.transform) Kill(child.gameObject);
            foreach (Component c in o.components) c.destroyed = true;
            o.transform.parentTransform?.children.Remove(o.transform);
            objects.Remove(o);
            behaviours.RemoveAll(b => b.owner == o);
        }

        /// <summary>Calls the named method, private or public, if the script has one.</summary>
        static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{type.Name}.{name}: {e.InnerException}");
            }
        }

        /// <summary>Sends the message to every script on the object.</summary>
        static void Send(GameObject o, string name, object argument = null)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Call(b, name, argument);
        }

        internal static void Broadcast(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Send(t.gameObject, name);
            foreach (Transform child in t) Broadcast(child, name);
        }

        static void Physics()
        {
            foreach (Rigidbody body in Objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += Vector3.up * (-9.81f * Time.deltaTime);
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var boxes = Objects.SelectMany(o => o.components.OfType<BoxCollider>())
                .Select(c => (collider: c, body: c.GetComponent<Rigidbody>() != null, center: c.transform.TransformPoint(c.center), half: HalfSize(c))).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.collider.owner == b.collider.owner) continue;
                    if (!a.body && !b.body) continue;
                    Vector3 d = a.center - b.center, h = a.half + b.half;
                    if (Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z) touching.Add((a.collider, b.collider));
                }
            foreach (var (a, b) in touching)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                // Solid boxes that overlap get OnCollisionEnter once and nothing more. This stub
                // neither pushes them apart nor sends OnCollisionStay or OnCollisionExit, which
                // Unity does.
                if (!trigger)
                {
                    if (!contacts.Contains((a, b)))
                    {
                        Send(a.owner, "OnCollisionEnter", new Collision { collider = b });
                        Send(b.owner, "OnCollisionEnter", new Collision { collider = a });
                    }
                    continue;
                }
                string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a.owner, message, b);
                Send(b.owner, message, a);
            }
            foreach (var (a, b) in contacts)
            {
                if (touching.Contains((a, b)) || !(a.isTrigger || b.isTrigger) || !a.owner.Live || !b.owner.Live) continue;
                Send(a.owner, "OnTriggerExit", b);
                Send(b.owner, "OnTriggerExit", a);
            }
            contacts = touching;
        }

        static Vector3 HalfSize(BoxCollider c)
        {
            Vector3 s = Vector3.Scale(c.size, c.transform.lossyScale) / 2;
            Transform t = c.transform;
            return Abs(t.right) * Math.Abs(s.x) + Abs(t.up) * Math.Abs(s.y) + Abs(t.forward) * Math.Abs(s.z);
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        /// <summary>
        /// Object.Instantiate: a deep copy named "&lt;name&gt;(Clone)", whose public fields that
        /// point into the original's hierarchy point at the copies.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            // Unlike Unity's Instantiate, which copies every serialized value, each copied
            // component here is a fresh instance, and only its public fields are filled from the
            // original.
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf, tag = original.tag };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }
    }
}
