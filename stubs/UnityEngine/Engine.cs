// Stand-in for the Unity engine's player loop: the host side that the start (example/) drives. It keeps the
// scene, sends the MonoBehaviour messages by name as the engine does, runs frames and takes the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool quit;

        /// <summary>A GameObject kept out of the scene, as a prefab is.</summary>
        internal static GameObject Prefab(string name) => new GameObject(name, false);

        internal static void Add(GameObject root)
        {
            List<GameObject> tree = root.Tree().ToList();
            foreach (GameObject g in tree)
            {
                g.inScene = true;
                objects.Add(g);
            }
            foreach (MonoBehaviour b in tree.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                Wake(b);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            // Only parameterless methods are found, and their result is dropped. A Start written
            // as IEnumerator returns an iterator whose body never runs, whereas Unity runs such a
            // Start as a coroutine.
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                Try(b.GetType().Name + "." + message, () => method.Invoke(b, null));
            }
        }

        /// <summary>An exception thrown by a script is logged and the run goes on, as in the engine.</summary>
        internal static void Try(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine($"[error] {where}: {inner.GetType().Name}: {inner.Message}");
            }
        }

        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>One frame: Start where due, Update, the UI events (as the event system's Update sends
        /// them), LateUpdate and OnGUI.</summary>
        internal static void Frame(Action events = null)
        {
            // Unity's Time.time follows real elapsed time. Here each frame adds exactly 0.02, so
            // 50 frames make one second.
            Time.time += step;
            List<MonoBehaviour> live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Running).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started).ToList())
            {
                b.started = true;
                if (Running(b))
                {
                    Send(b, "Start");
                }
            }
            Each(live, "Update");
            if (events != null)
            {
                Try("event", events);
            }
            Each(live, "LateUpdate");
            // Unity may call OnGUI several times a frame, once per GUI event. Here it runs once.
            Each(live, "OnGUI");
            Input.tap = false;
            Input.keyUp = null;
            GUI.click = null;
        }

        static void Each(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
            {
                if (Running(b))
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>A touch at a GUI point (top left is 0 0) for the next frame.</summary>
        internal static void Tap(float x, float y)
        {
            Input.tap = true;
            GUI.click = new Vector2(x, y);
        }

        internal static void KeyUp(KeyCode key) => Input.keyUp = key;

        internal static Object Clone(Object original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree((GameObject)original, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private ones included. Unity's Instantiate
                    // clones through serialization, so fields it does not serialize start at their
                    // defaults in the copy.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            Add(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            (to.position, to.rotation, to.localPosition, to.localEulerAngles, to.localScale) =
                (from.position, from.rotation, from.localPosition, from.localEulerAngles, from.localScale);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.Attach((Component)c.Copy());
                if (map[c] is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return copy;
        }

        // References inside the copied tree point at the copies; lists and arrays are copied, and each
        // material becomes the copy's own, as the engine does on Instantiate.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            switch (value)
            {
                case Material m:
                    return map[m] = m.Duplicate();
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(Remap(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(Remap(item, map));
                    }
                    return copy;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Unity destroys the object after the current frame's updates and sends OnDestroy. Here it
        /// reads as null at once and no OnDestroy is sent; a destroyed component also stays in its
        /// object's list.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject g)
            {
                if (g.inScene && g.activeInHierarchy)
                {
                    g.SetActive(false);
                }
                g.transform.SetParent(null, false);
                foreach (GameObject o in g.Tree().ToList())
                {
                    objects.Remove(o);
                    o.components.ForEach(c => c.destroyed = true);
                    o.destroyed = true;
                }
                return;
            }
            obj.destroyed = true;
        }
    }
}
