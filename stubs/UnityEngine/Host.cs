// Stand-in for the Unity player loop: object lifetime, the lifecycle messages, Instantiate, Invoke,
// coroutines, collisions and scene loading; plus the host API that the player and the tests use to
// load a scene, run frames, find objects by path, click, drag, press keys and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each frame here advances by exactly this much, multiplied by Time.timeScale, however
        /// long it really took; in Unity, deltaTime follows the real time of each frame and varies.
        /// </summary>
        public const float FrameTime = 1f / 30f;   // the game sets targetFrameRate 30

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly Stack<List<GameObject>> s_Building = new Stack<List<GameObject>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> s_Invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static HashSet<long> s_Touching = new HashSet<long>();
        static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly List<string> s_GuiLabels = new List<string>();
        internal static string s_PendingScene;

        /// <summary>Exceptions thrown by scripts and logged, as Unity logs them and goes on.</summary>
        public static int Exceptions;

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_Prefabs[path] = build; }

        /// <summary>Destroys every object, clears time, input and loaded assets, seeds Random, and reads PlayerPrefs from the file given.</summary>
        public static void Reset(string playerPrefsPath)
        {
            // OnDisable and OnDestroy may make new objects, such as a singleton; those go too.
            for (int i = 0; i < 5 && s_Roots.Count > 0; i++)
                foreach (var go in s_Roots.ToArray()) DestroyNow(go);
            s_Destroy.Clear(); s_Invokes.Clear(); s_Routines.Clear(); s_Touching.Clear();
            s_KeysPressed.Clear(); s_KeysDown.Clear(); s_GuiLabels.Clear();
            s_PendingScene = null;
            Resources.s_Cache.Clear();
            Time.timeScale = 1; Time.time = 0; Time.deltaTime = 0; Time.unscaledTime = 0; Time.frameCount = 0;
            Exceptions = 0;
            // The fixed seed of 1 makes every run draw the same random numbers, unlike Unity,
            // which seeds Random differently in each session.
            Random.s_Random = new System.Random(1);
            PlayerPrefs.s_Path = playerPrefsPath;
            PlayerPrefs.Reload();
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Created(GameObject go)
        {
            if (s_Building.Count > 0) s_Building.Peek().Add(go);
            else { go.m_Live = true; s_Roots.Add(go); }
        }

        // Objects made inside build are neither live nor in the scene until made so.
        static List<GameObject> Build(Action build)
        {
            var made = new List<GameObject>();
            s_Building.Push(made);
            try { build(); }
            finally { s_Building.Pop(); }
            return made.Where(g => !g.m_Destroyed && (object)g.transform.m_Parent == null).ToList();
        }

        static void MakeLive(GameObject go)
        {
            if (s_Building.Count > 0) { s_Building.Peek().Add(go); return; }
            SetLive(go);
            s_Roots.Add(go);
            Refresh(go);
        }
        static void SetLive(GameObject go)
        {
            go.m_Live = true;
            foreach (var c in go.transform.m_Children) SetLive(c.m_GameObject);
        }

        internal static void Reparented(GameObject go)
        {
            if (!go.m_Live) return;
            s_Roots.Remove(go);
            if ((object)go.transform.m_Parent == null) s_Roots.Add(go);
            Refresh(go);
        }

        // Awake, then OnEnable, when a behaviour first becomes active; OnDisable when it stops being so.
        internal static void Refresh(GameObject go, bool children = true)
        {
            if ((object)go == null || !go.m_Live || go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
            {
                var b = c as MonoBehaviour;
                if ((object)b == null || b.m_Destroyed) continue;
                if (!b.m_Awoken && go.activeInHierarchy) { b.m_Awoken = true; Send(b, "Awake"); }
                bool on = b.m_Awoken && !b.m_Destroyed && b.enabled && go.activeInHierarchy && go.m_Live;
                if (on && !b.m_OnEnabled) { b.m_OnEnabled = true; Send(b, "OnEnable"); }
                else if (!on && b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); }
            }
            if (children)
                foreach (var t in go.transform.m_Children.ToArray()) Refresh(t.m_GameObject);
        }

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in s_Roots.ToArray()) AddActive(go, list);
            return list;
        }
        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            list.Add(go);
            foreach (var t in go.transform.m_Children.ToArray()) AddActive(t.m_GameObject, list);
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour b && b.m_OnEnabled) list.Add(b);
            return list;
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return s_Methods[key] = m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Exceptions++;
            Debug.LogError(e);
        }

        // ---------------------------------------------------------------- Instantiate

        // Each component is made anew, so its constructor and field initializers run, then its
        // serialized fields are copied; references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() => copy = CopyTree(source, null, map));
            copy.m_Name = source.m_Name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, typeof(Component));
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            MakeLive(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_Name) { m_Tag = source.m_Tag, m_ActiveSelf = source.m_ActiveSelf };
            RectTransform s = (RectTransform)source.transform, t = (RectTransform)go.transform;
            t.m_LocalPosition = s.m_LocalPosition; t.m_LocalRotation = s.m_LocalRotation; t.m_LocalScale = s.m_LocalScale;
            t.m_SizeDelta = s.m_SizeDelta; t.m_AnchorMin = s.m_AnchorMin; t.m_AnchorMax = s.m_AnchorMax; t.m_Pivot = s.m_Pivot;
            if ((object)parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            map[source] = go;
            map[s] = t;
            foreach (var c in source.m_Components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.m_Children) CopyTree(child.m_GameObject, t, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stop)
        {
            // A public field marked NonSerialized is copied here too, while Unity leaves such a
            // field at the value the fresh component gives it.
            for (var type = from.GetType(); type != null && type != stop; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Serialized(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // The kinds of field Unity serializes.
        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            // Every value type counts here, while Unity serializes only primitives, enums, its own
            // structs and structs marked Serializable.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
                    && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Events.UnityEventBase).IsAssignableFrom(t));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy here, while Unity's serializer gives a null
            // array, list or Serializable class field a new empty one.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if ((object)o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
            var a = v as Array;
            if (a != null)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            var l = v as IList;
            if (l != null)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) r.Add(CopyValue(e, map));
                return r;
            }
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, copy, map, typeof(object));
            return copy;
        }

        // ---------------------------------------------------------------- Destroy, Invoke, coroutines

        internal static void QueueDestroy(Object obj, float delay)
        {
            if ((object)obj != null) s_Destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            if ((object)go != null)
            {
                foreach (var t in go.transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
                foreach (var c in go.m_Components.ToArray()) Kill(c);
                go.m_Destroyed = true;
                var parent = go.transform.m_Parent;
                if ((object)parent != null) parent.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
                return;
            }
            var comp = obj as Component;
            if ((object)comp != null) { Kill(comp); comp.m_GameObject.m_Components.Remove(comp); }
            else obj.m_Destroyed = true;
        }

        // OnDisable, then OnDestroy; pending Invokes and coroutines end with the object.
        static void Kill(Component c)
        {
            var b = c as MonoBehaviour;
            if ((object)b != null && !b.m_Destroyed)
            {
                if (b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); }
                if (b.m_Awoken) Send(b, "OnDestroy");
                s_Invokes.RemoveAll(i => i.Item1 == (object)b);
                s_Routines.RemoveAll(r => r.m_Owner == (object)b);
            }
            c.m_Destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            s_Invokes.Add(Tuple.Create(b, method, Time.time + delay));
        }
        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            s_Invokes.RemoveAll(i => i.Item1 == (object)b && (method == null || i.Item2 == method));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (Step(c)) s_Routines.Add(c);
            return c;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        static bool Step(Coroutine c)
        {
            try
            {
                if (!c.m_Routine.MoveNext()) return false;
            }
            catch (Exception e) { LogException(e); return false; }
            // Only WaitForSeconds waits for time; any other yielded value waits just one frame
            // here. In Unity, yielding a coroutine waits until that coroutine finishes, and
            // WaitForEndOfFrame resumes later in the same frame.
            var wait = c.m_Routine.Current as WaitForSeconds;
            c.m_ResumeAt = wait == null ? -1 : Time.time + wait.m_Seconds;
            c.m_Frame = Time.frameCount;
            return true;
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>Runs one frame of 1/30 s, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_KeysPressed);
            s_KeysPressed.Clear();

            foreach (var b in Running())
                if (!b.m_Started && b.m_OnEnabled) { b.m_Started = true; Send(b, "Start"); }
            foreach (var b in Running())
                if (b.m_Started && b.m_OnEnabled) Send(b, "Update");

            foreach (var i in s_Invokes.Where(i => i.Item3 <= Time.time).OrderBy(i => i.Item3).ToList())
            {
                if (!s_Invokes.Remove(i) || i.Item1.m_Destroyed) continue;
                var m = Method(i.Item1.GetType(), i.Item2, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Item1.GetType().Name + "." + i.Item2 + " couldn't be called.");
                else Send(i.Item1, i.Item2);
            }
            foreach (var c in s_Routines.ToList())
            {
                if (!s_Routines.Contains(c)) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { s_Routines.Remove(c); continue; }
                bool due = c.m_ResumeAt < 0 ? Time.frameCount > c.m_Frame : Time.time >= c.m_ResumeAt;
                if (due && !Step(c)) s_Routines.Remove(c);
            }

            // Collisions are found here, after Update, Invoke and coroutines and before
            // LateUpdate. In Unity, physics and its collision messages run before Update, and
            // Unity also sends FixedUpdate, which this stub never sends.
            Collide();
            foreach (var b in Running())
                if (b.m_Started && b.m_OnEnabled) Send(b, "LateUpdate");
            s_GuiLabels.Clear();
            // OnGUI is sent once a frame here; Unity can send it several times a frame, once for
            // each GUI event, such as layout and repaint.
            foreach (var b in Running())
                if (b.m_Started && b.m_OnEnabled) Send(b, "OnGUI");
            EndOfFrame();
        }

        // When an object with a Rigidbody begins to overlap another sphere collider, both get OnCollisionEnter.
        static void Collide()
        {
            var colliders = new List<SphereCollider>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.m_Components)
                    if (c is SphereCollider s) colliders.Add(s);
            var touching = new HashSet<long>();
            foreach (var a in colliders)
            {
                // Only sphere colliders count, tested by the distance between their centres, and
                // only pairs where one side has a Rigidbody on the collider's own object. Unity
                // tests every collider shape and also sends OnCollisionStay and OnCollisionExit,
                // which this stub never sends.
                if (a.GetComponent<Rigidbody>() == null) continue;
                foreach (var b in colliders)
                {
                    if (a.m_Destroyed || b.m_Destroyed || a.gameObject == b.gameObject) continue;
                    float reach = a.radius + b.radius;
                    Vector3 pa = a.transform.position + a.transform.rotation * a.center, pb = b.transform.position + b.transform.rotation * b.center;
                    if ((pa - pb).sqrMagnitude > reach * reach) continue;
                    int ia = a.GetHashCode(), ib = b.GetHashCode();
                    long key = Math.Min(ia, ib) * 4294967296L + (uint)Math.Max(ia, ib);
                    if (!touching.Add(key) || s_Touching.Contains(key)) continue;
                    // Only enabled, running behaviours get the message here, while Unity also
                    // sends collision messages to disabled behaviours.
                    SendAll(a.gameObject, "OnCollisionEnter", new Collision { transform = b.transform });
                    SendAll(b.gameObject, "OnCollisionEnter", new Collision { transform = a.transform });
                }
            }
            s_Touching = touching;
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_OnEnabled) Send(b, message, arg);
        }

        static void EndOfFrame()
        {
            List<KeyValuePair<Object, float>> due;
            while ((due = s_Destroy.Where(d => d.Value <= Time.time).ToList()).Count > 0)
                foreach (var d in due) { s_Destroy.Remove(d); DestroyNow(d.Key); }
            if (s_PendingScene == null) return;
            string scene = s_PendingScene;
            s_PendingScene = null;
            Action build;
            if (!s_Scenes.TryGetValue(scene, out build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in s_Roots.ToArray())
                if (!go.m_Keep) DestroyNow(go);
            foreach (var go in Build(build)) MakeLive(go);
        }

        // Builds a registered prefab once; it stays out of the scene.
        internal static GameObject LoadPrefab(string path)
        {
            Func<GameObject> build;
            if (!s_Prefabs.TryGetValue(path, out build)) return null;
            GameObject prefab = null;
            Build(() => prefab = build());
            return prefab;
        }

        // ---------------------------------------------------------------- the host API

        /// <summary>Loads a scene at once, as the end of a frame would; returns what went wrong, or null.</summary>
        public static string LoadScene(string name)
        {
            if (!s_Scenes.ContainsKey(name)) return "no scene " + name;
            SceneManagement.SceneManager.LoadScene(name);
            EndOfFrame();
            return null;
        }

        /// <summary>Runs frames for that many seconds of frame time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += FrameTime) Frame();
        }

        public static void Key(KeyCode key) { s_KeysPressed.Add(key); }

        public static void Quit()
        {
            foreach (var b in Running()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // A path names each object from its root; the second and later siblings of one name get #2, #3...
        public static string PathOf(GameObject go)
        {
            var parent = go.transform.m_Parent;
            var siblings = (object)parent == null ? s_Roots : parent.m_Children.Select(t => t.m_GameObject).ToList();
            int n = siblings.TakeWhile(s => s != (object)go).Count(s => s.m_Name == go.m_Name) + 1;
            string part = n > 1 ? go.m_Name + "#" + n : go.m_Name;
            return (object)parent == null ? part : PathOf(parent.m_GameObject) + "/" + part;
        }

        /// <summary>The active object at that path, or null.</summary>
        public static GameObject Find(string path)
        {
            return ActiveObjects().FirstOrDefault(go => PathOf(go) == path);
        }

        /// <summary>Clicks the Button at the path; returns what went wrong, or null.</summary>
        public static string Click(string path)
        {
            var go = Find(path);
            var button = go == null ? null : go.GetComponent<Button>();
            if (button == null) return "no active button at " + path;
            if (!button.enabled) return "button off at " + path;
            try { button.onClick.Invoke(); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        /// <summary>Pointer down, begin drag, a drag step a frame, end drag and pointer up, from the screen's centre by dx, dy.</summary>
        public static string Drag(string path, float dx, float dy)
        {
            var go = Find(path);
            if (go == null) return "no active object at " + path;
            var e = new PointerEventData { position = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f) };
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Pointer<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
            const int steps = 5;
            for (int i = 0; i < steps; i++)
            {
                e.delta = new Vector2(dx / steps, dy / steps);
                e.position = e.position + e.delta;
                Pointer<IDragHandler>(go, h => h.OnDrag(e));
                Frame();
            }
            Pointer<IEndDragHandler>(go, h => h.OnEndDrag(e));
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            return null;
        }

        // Goes to the first object up from go that handles the event, as the event system does.
        static void Pointer<T>(GameObject go, Action<T> call)
        {
            for (var t = go.transform; (object)t != null; t = t.m_Parent)
            {
                var handlers = t.m_GameObject.m_Components.Where(c => c is MonoBehaviour b && b.m_OnEnabled).OfType<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers)
                {
                    try { call(h); }
                    catch (Exception ex) { LogException(ex); }
                }
                return;
            }
        }

        /// <summary>What is shown: texts, buttons, part-filled images, GUI labels, then tagged objects outside the UI.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var tagged = new List<GameObject>();
            foreach (var go in ActiveObjects())
            {
                string path = null;
                bool ui = go.GetComponentInParents<Canvas>() != null;
                if (go.m_Tag != "Untagged" && !ui) tagged.Add(go);
                // UI moved off the screen is not shown.
                Vector3 p = go.transform.position;
                if (ui && (p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height)) continue;
                foreach (var c in go.m_Components)
                {
                    var text = c as Text;
                    var button = c as Button;
                    var image = c as Image;
                    if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                        sb.AppendLine((path = path ?? PathOf(go)) + ": " + text.text.Replace("\n", "\\n"));
                    else if (button != null)
                        sb.AppendLine((path = path ?? PathOf(go)) + (button.enabled ? " [button]" : " [button off]"));
                    else if (image != null && image.enabled && image.fillAmount < 1)
                        sb.AppendLine((path = path ?? PathOf(go)) + string.Format(" fill {0:0.00}", image.fillAmount));
                }
            }
            foreach (var label in s_GuiLabels) sb.AppendLine("gui: " + label.Replace("\n", "\\n"));
            foreach (var go in tagged) sb.AppendLine(go.m_Tag + " " + go.m_Name + " " + go.transform.position);
            return sb.ToString();
        }

        static T GetComponentInParents<T>(this GameObject go) where T : Component
        {
            for (var t = go.transform; (object)t != null; t = t.m_Parent)
            {
                var c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }
}
