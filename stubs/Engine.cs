// Plain stand-in for the Unity engine, written here from the game's calls: the frame loop, scene loading and
// the hooks the host program fills (scene builders, layer names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Builders by build index; each creates the objects its scene holds.
        /// </summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        internal const float dt = 1 / 60f;
        internal static double time;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int sceneToLoad = -1;

        static int frame;
        static bool building;
        static readonly List<Job> jobs = new List<Job>();
        static readonly List<(GameObject go, double due)> destroys = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Job
        {
            public MonoBehaviour owner;
            public int frame;
            public double due;
            public Action run;
        }

        /// <summary>
        /// Destroys every object, kept ones too, and drops all pending work.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                Kill(go);
            }
            jobs.Clear();
            destroys.Clear();
            DOTween.tweens.Clear();
            Physics.Reset();
            AdSdk.AdActivity.current = new AdSdk.AdActivity();
            sceneToLoad = -1;
            time = 0;
            frame = 0;
        }

        /// <summary>
        /// One frame of 1/60 s game time.
        /// </summary>
        public static void Frame()
        {
            frame++;
            time += dt;
            foreach (var b in Behaviours())
            {
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Physics.Step();
            SendAll("Update");
            foreach (var job in jobs.ToArray())
            {
                if (job.owner is MonoBehaviour owner && (owner == null || !owner.gameObject.activeInHierarchy))
                {
                    jobs.Remove(job);
                }
                else if (frame > job.frame && time >= job.due - 1e-4)
                {
                    jobs.Remove(job);
                    job.run();
                }
            }
            DOTween.Step(dt);
            SendAll("LateUpdate");
            if (sceneToLoad >= 0)
            {
                Load();
            }
            foreach (var d in destroys.ToArray())
            {
                if (d.due <= time + 1e-4)
                {
                    destroys.Remove(d);
                    Kill(d.go);
                }
            }
            Input.buttonDown = false;
            Input.buttonUp = false;
            Input.keyDown = KeyCode.None;
        }

        static void Load()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    Kill(go);
                }
            }
            // Fields set while building are in place before any Awake.
            building = true;
            scenes[index]();
            building = false;
            Wake(objects);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void SendAll(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.enabled)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b == null || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            var key = (b.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Sends the message to every behaviour on the named active object, as UnitySendMessage does.
        /// </summary>
        internal static void SendMessage(string objectName, string message)
        {
            var go = GameObject.Find(objectName);
            foreach (var b in go == null ? new MonoBehaviour[0] : go.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(b, message);
            }
        }

        internal static void Wake(IEnumerable<GameObject> gos)
        {
            if (building)
            {
                return;
            }
            foreach (var go in gos.ToArray())
            {
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!b.awoken && go.activeInHierarchy)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                }
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Select(c => c.gameObject));
            }
            return list;
        }

        internal static void Later(MonoBehaviour owner, float delay, Action run)
        {
            jobs.Add(new Job { owner = owner, frame = frame, due = time + delay, run = run });
        }

        internal static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            // Only WaitForSeconds delays the routine. Any other yielded value, including a
            // Coroutine from a nested StartCoroutine, resumes it on the next frame, whereas Unity
            // waits for a nested coroutine to finish.
            var wait = routine.Current as WaitForSeconds;
            Later(owner, wait == null ? 0 : wait.seconds, () => Advance(owner, routine));
        }

        internal static void Destroy(GameObject go, float t)
        {
            destroys.Add((go, time + t));
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            go.transform.parent?.children.Remove(go.transform);
            // Objects are only marked destroyed and removed. OnDestroy and OnDisable are never
            // sent, unlike Unity, which calls them on each behaviour it destroys.
            foreach (var g in Tree(go))
            {
                g.destroyed = true;
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Deep copy of the object, its children and components; references inside the copied tree
        /// point at the copies, and lists and arrays are copied.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Transform parent, bool world, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            foreach (var c in map.Values.OfType<Component>())
            {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    // Every field, private and non-serialized ones too, is copied. Unity copies
                    // only serialized fields and deep-copies serializable class instances, whereas
                    // Remap here clones only arrays and generic lists and shares any other
                    // reference, such as a Fields element or a dictionary.
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (world)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Wake(Tree(copy));
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = (GameObject)original.Copy();
            map[original] = go;
            go.kept = false;
            go.components = new List<Component>();
            objects.Add(go);
            foreach (var c in original.components)
            {
                var copy = (Component)c.Copy();
                copy.Copied();
                map[c] = copy;
                go.components.Add(copy);
            }
            go.transform = (Transform)map[original.transform];
            go.transform.children = new List<Transform>();
            foreach (var child in original.transform.children)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
