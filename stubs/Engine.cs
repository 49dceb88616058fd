// Stand-in for the Unity engine (no registry serves it): the host's part, its own API and not Unity's.
// The host registers scenes in build order, steps frames of simulated time and runs until idle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step advances time by exactly this much, unlike Unity, where deltaTime follows the
        /// real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static double now;
        internal static int frame;
        internal static Scene building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        internal static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            double resumeTime;
            int resumeFrame;

            public bool Ready { get { return frame >= resumeFrame && now >= resumeTime - 1e-6; } }

            /// <summary>Runs to the next yield; false once the routine has ended.</summary>
            public bool Advance()
            {
                if (!body.MoveNext())
                {
                    return false;
                }
                WaitForSeconds wait = body.Current as WaitForSeconds;
                // Any yielded value but WaitForSeconds waits one frame here; in Unity,
                // WaitForEndOfFrame resumes later in the same frame, and a yielded IEnumerator
                // runs as a nested coroutine to its end.
                resumeTime = now + (wait != null ? wait.seconds : 0);
                resumeFrame = frame + 1;
                return true;
            }
        }

        /// <summary>Everything goes: objects, scenes, time, pending work.</summary>
        public static void Reset()
        {
            objects.Clear();
            starting.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            SceneManager.Reset();
            Random.generator = new System.Random(1);
            now = 0;
            frame = 0;
            Time.time = 0;
        }

        public static void RegisterScene(string name, Action builder)
        {
            SceneManager.registered.Add(Tuple.Create(name, builder));
        }

        /// <summary>No coroutine, Invoke, tween, delayed Destroy or scene load pending.</summary>
        public static bool Idle
        {
            get { return SceneManager.pending.Count == 0 && routines.Count == 0 && invokes.Count == 0 && destroys.Count == 0; }
        }

        public static void RunFor(float seconds)
        {
            for (double end = now + seconds - 1e-6; now < end;)
            {
                Step();
            }
        }

        public static void RunUntilIdle(float maxSeconds)
        {
            double end = now + maxSeconds;
            do
            {
                Step();
            }
            while (!Idle && now < end);
        }

        public static void Step()
        {
            frame++;
            now += FrameTime;
            Time.time = (float)now;
            Time.deltaTime = FrameTime;

            List<Tuple<string, LoadSceneMode>> loads = SceneManager.pending.ToList();
            SceneManager.pending.Clear();
            foreach (Tuple<string, LoadSceneMode> load in loads)
            {
                SceneManager.Load(load.Item1, load.Item2);
            }

            for (List<MonoBehaviour> ready; (ready = starting.Where(b => b && b.gameObject.activeInHierarchy).ToList()).Count > 0;)
            {
                foreach (MonoBehaviour behaviour in ready)
                {
                    starting.Remove(behaviour);
                    behaviour.Call("Start");
                }
            }
            starting.RemoveAll(b => !b);

            Physics.Step();

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.Ready && routines.Contains(routine) && !routine.Advance())
                {
                    routines.Remove(routine);
                }
            }

            foreach (Tuple<MonoBehaviour, string, double> invoke in invokes.Where(i => i.Item3 <= now + 1e-6).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.Item1)
                {
                    invoke.Item1.Call(invoke.Item2);
                }
            }

            foreach (Tuple<Object, double> destroy in destroys.Where(d => d.Item2 <= now + 1e-6).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.Item1);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            go.transform.parent = null;
            // Only the destroyed flags are set, so no OnDisable or OnDestroy is called, unlike
            // Unity, which sends OnDestroy to the behaviours of a destroyed object that had been
            // active.
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        /// <summary>Awake for the behaviours of an active object of a scene (and of its children) that never woke.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.scene == null || go.scene == building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                starting.Add(behaviour);
                behaviour.Call("Awake");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>Clones a hierarchy as Unity's serializer does: new components, public fields copied,
        /// collections copied, references into the hierarchy pointed at the clone's own objects.</summary>
        internal static T Clone<T>(T original, Transform parent, Tuple<Vector3, Quaternion> placement) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Only public instance fields are copied, unlike Unity's serializer, which also
                // copies private fields marked SerializeField and skips fields marked
                // NonSerialized.
                foreach (System.Reflection.FieldInfo field in pair.Key.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), field.FieldType, map));
                }
            }
            Scene scene = building ?? (parent != null ? parent.gameObject.scene : SceneManager.loaded.Count > 0 ? SceneManager.active : null);
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.scene = scene;
            }
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            if (placement != null)
            {
                copy.transform.position = placement.Item1;
                copy.transform.rotation = placement.Item2;
            }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = go.Attach(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Transform copy = CopyTree(child.gameObject, map).transform;
                copy.parentTransform = go.transform;
                go.transform.children.Add(copy);
            }
            return go;
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (type.IsArray)
            {
                Array source = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value ?? copy)
                {
                    copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a Serializable class, is shared with the
            // original here, where Unity would give the clone its own copy.
            return value;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
