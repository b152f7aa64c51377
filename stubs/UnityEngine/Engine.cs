// Stand-in for the engine's host, not part of the engine's API: the driver that holds the scene and
// runs it frame by frame, and that lets a caller press keys and buttons, move the mouse and mark prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1f / 60f, step = 0.02f;
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static float fixedTime;
        static int frames;

        /// <summary>
        /// Empties the scene and starts the clock and the random numbers anew.
        /// </summary>
        public static void Reset(int seed)
        {
            scene.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Time.time = fixedTime = 0f;
            frames = 0;
            Random.rng = new System.Random(seed);
        }

        /// <summary>
        /// Takes the object and its children out of the scene, to be copied by Instantiate.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            scene.RemoveAll(Tree(prefab).Contains);
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
        }

        public static void MoveMouse(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start for behaviours not yet started, the physics steps that are due, Update,
        /// the coroutines that are due, then the removals.
        /// </summary>
        public static void Frame()
        {
            frames++;
            Time.time += frame;
            foreach (MonoBehaviour b in Live(typeof(MonoBehaviour)).Where(b => !((MonoBehaviour)b).started))
            {
                b.started = true;
                Call(b, "Start");
            }

            Time.deltaTime = step;
            while (fixedTime + step <= Time.time + 1e-4f)
            {
                fixedTime += step;
                Send("FixedUpdate");
                Triggers();
            }

            Time.deltaTime = frame;
            Send("Update");

            foreach (var r in routines.Where(r => r.until <= Time.time && r.frame < frames).ToList())
            {
                routines.Remove(r);
                if (Live(typeof(MonoBehaviour)).Contains(r.owner))
                {
                    Resume(r.owner, r.routine);
                }
            }

            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                if (d.obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
                else if (d.obj is GameObject g)
                {
                    g.transform.parent = null;
                    // A removed object is still a live C# reference that compares non-null, unlike
                    // in Unity, where a destroyed object equals null.
                    scene.RemoveAll(Tree(g).Contains);
                }
            }
            Input.down.Clear();
        }

        internal static List<Component> Live(Type type)
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any yielded value other than WaitForSeconds resumes on the next frame, unlike in
                // Unity, where for example WaitForFixedUpdate waits for the physics step.
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
                routines.Add((owner, routine, Time.time + wait, frames));
            }
        }

        internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => c != original.transform))
            {
                map[c] = copy.Attach(c.Clone());
                if (map[c] is MonoBehaviour b)
                {
                    b.started = false;
                }
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// After a copy, a copied field that points at a part of the original points at the copy's part.
        /// </summary>
        internal static void Remap(Dictionary<Object, Object> map)
        {
            foreach (Component c in map.Values.OfType<Component>().ToList())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object part))
                        {
                            f.SetValue(c, part);
                        }
                    }
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live(typeof(MonoBehaviour)).Where(b => ((MonoBehaviour)b).started))
            {
                Call(b, message);
            }
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        /// <summary>
        /// Calls OnTriggerEnter2D on the scripts of both objects when two circles begin to overlap.
        /// </summary>
        static void Triggers()
        {
            var colliders = Live(typeof(CircleCollider2D)).Cast<CircleCollider2D>().ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Any two circles overlap by distance alone, with no isTrigger or Rigidbody2D
                    // needed as in Unity, and no OnTriggerExit2D is ever sent.
                    if (Vector2.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter2D", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter2D", a));
                    }
                }
            }
        }
    }
}
