// Engine stand-in (not Unity): the player. Scenes, the life cycle, coroutines, the frame loop and the
// user's actions read one a line from standard input (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> bundleAssets = new Dictionary<string, Object>();
        static readonly List<Task> network = new List<Task>();
        static readonly Queue<Action> mainThread = new Queue<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        static AsyncOperation loading;
        static string loadingScene;

        /// <summary>Runs after every frame (the start uses it to follow the loading).</summary>
        public static event Action OnFrame;

        /// <summary>A prefab asset root: outside any scene, no life cycle, not found by Find.</summary>
        public static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }
        /// <summary>Any asset bundle's LoadAsset(asset.name) hands this asset out.</summary>
        public static void AddBundleAsset(Object asset) { bundleAssets[asset.name] = asset; }
        internal static Object BundleAsset(string name) { Object o; return bundleAssets.TryGetValue(name, out o) ? o : null; }

        /// <summary>Builds prefab assets; Awake waits until build returns.</summary>
        public static void AddAssets(Action build) { Build(build); }
        public static void AddScene(string name, Action build) { scenes[name] = build; }
        /// <summary>Loads a scene at once: the old scene's objects go, except those marked DontDestroyOnLoad.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (go.Live && go.transform.parent == null && !go.keep) Remove(go);
            Debug.Log("Scene: " + name);
            Build(scenes[name]);
        }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loading = new AsyncOperation();
            loadingScene = name;
            return loading;
        }

        static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToList())
                if (go.Live && go.activeInHierarchy) foreach (Component c in go.components.ToList()) Wake(c);
        }

        /// <summary>Work in flight (a web request); the next frame waits for it.</summary>
        internal static void Network(Task task) { lock (network) network.Add(task); }
        /// <summary>Runs on the main thread at the start of the next frame.</summary>
        internal static void MainThread(Action action) { lock (mainThread) mainThread.Enqueue(action); }

        internal static void Wake(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null || m.awoken || building || !c.gameObject.Live || !c.gameObject.activeInHierarchy) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled && !m.destroyed) Call(m, "OnEnable");
        }
        internal static void WakeTree(GameObject go)
        {
            if (building || !go.Live || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform) WakeTree(child.gameObject);
        }

        internal static void Call(MonoBehaviour m, string name)
        {
            string key = m.GetType().FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            // A Start declared as returning IEnumerator is invoked here and its result dropped, so
            // its body never runs, whereas Unity runs such a Start as a coroutine.
            if (method != null) Guard(() => method.Invoke(m, null));
        }

        /// <summary>An exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        public static void Frame()
        {
            Task[] pending;
            lock (network) { pending = network.ToArray(); network.Clear(); }
            Task.WaitAll(pending.Select(t => Task.WhenAny(t, Task.Delay(5000))).ToArray());
            while (true)
            {
                Action a;
                lock (mainThread) { if (mainThread.Count == 0) break; a = mainThread.Dequeue(); }
                Guard(a);
            }
            Input.NextFrame();
            Time.frameCount++;
            Time.time += Time.deltaTime;
            RemoveDestroyed();
            List<MonoBehaviour> live = objects.Where(go => go.Live && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour m in live)
                if (!m.destroyed && m.awoken && !m.started && m.isActiveAndEnabled) { m.started = true; Call(m, "Start"); }
            // Only Start and Update are called here. No FixedUpdate or LateUpdate runs, which
            // Unity calls as part of each frame.
            foreach (MonoBehaviour m in live)
                if (!m.destroyed && m.started && m.isActiveAndEnabled) Call(m, "Update");
            foreach (Coroutine c in coroutines.ToList()) c.Resume();
            coroutines.RemoveAll(c => c.done);
            // The load completes a fixed number of frames after loading.startFrame, whereas in
            // Unity the timing follows the actual loading.
            if (loading != null && Time.frameCount > loading.startFrame + 2)
            {
                AsyncOperation op = loading;
                loading = null;
                LoadScene(loadingScene);
                op.isDone = true;
            }
            RemoveDestroyed();
            if (OnFrame != null) Guard(OnFrame);
        }

        /// <summary>What was destroyed goes before the next scripts and coroutines run.</summary>
        static void RemoveDestroyed()
        {
            foreach (Object o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
        }

        /// <summary>
        /// This destroys without calling OnDisable or OnDestroy, which Unity calls on destroyed
        /// scripts and on those of an unloaded scene.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                o.destroyed = true;
                Component c = o as Component;
                if (c != null) c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform) Remove(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>The player: runs the user's commands until "quit" or the end of input.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                Guard(() => Execute(line));
            }
        }

        public static void Execute(string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Frame(); return;
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); return;
                case "press": Input.Press(int.Parse(w[1]), true); return;
                case "release": Input.Press(int.Parse(w[1]), false); return;
                case "scroll": Input.scrollNext = Number(w[1]); return;
                case "dump": Dump(w.Length > 1 ? Resolve(w[1]) : null); return;
            }
            GameObject target = Resolve(w[1]);
            int button = w.Length > 2 && w[2] == "1" ? -2 : -1;
            switch (w[0])
            {
                case "click":
                    Select(target);
                    Send<IPointerDownHandler>(target, -1, (h, e) => h.OnPointerDown(e));
                    Send<IPointerUpHandler>(target, -1, (h, e) => h.OnPointerUp(e));
                    Send<IPointerClickHandler>(target, -1, (h, e) => h.OnPointerClick(e));
                    return;
                case "down":
                    Select(target);
                    Send<IPointerDownHandler>(target, button, (h, e) => h.OnPointerDown(e));
                    return;
                case "up": Send<IPointerUpHandler>(target, button, (h, e) => h.OnPointerUp(e)); return;
                case "drag": Send<IDragHandler>(target, -1, (h, e) => h.OnDrag(e)); return;
                case "enter":
                case "exit":
                    for (Transform t = target.transform; t != null; t = t.parent)
                    {
                        PointerEventData data = new PointerEventData(EventSystem.current);
                        foreach (Component c in t.gameObject.components.ToList())
                        {
                            if (w[0] == "enter" && c is IPointerEnterHandler) Guard(() => ((IPointerEnterHandler)c).OnPointerEnter(data));
                            if (w[0] == "exit" && c is IPointerExitHandler) Guard(() => ((IPointerExitHandler)c).OnPointerExit(data));
                        }
                    }
                    return;
                case "type": target.GetComponent<InputField>().text = Rest(line, 2); return;
                case "choose": target.GetComponent<Dropdown>().value = int.Parse(w[2]); return;
                case "call": Invoke(target, w[2], w.Skip(3).ToArray()); return;
            }
            Console.WriteLine("Unknown command: " + w[0]);
        }

        static string Rest(string line, int words)
        {
            string[] parts = line.Split(new[] { ' ' }, words + 1);
            return parts.Length > words ? parts[words] : "";
        }
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Select(GameObject target) { EventSystem.current.currentSelectedGameObject = target; }

        /// <summary>Sends a pointer event to the first object up the hierarchy that handles it, as the engine's event system does.</summary>
        static void Send<T>(GameObject target, int pointerId, Action<T, PointerEventData> send) where T : class
        {
            if (!target.activeInHierarchy) { Console.WriteLine("(inactive) " + target.name); return; }
            for (Transform t = target.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.gameObject.components.OfType<CanvasGroup>())
                    if (!g.blocksRaycasts) { Console.WriteLine("(blocked) " + target.name); return; }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = t.gameObject.components.Where(c => !(c is Behaviour) || ((Behaviour)c).enabled).OfType<T>().ToList();
                if (handlers.Count == 0) continue;
                PointerEventData data = new PointerEventData(EventSystem.current) { pointerId = pointerId, position = Input.mousePosition };
                foreach (T h in handlers) Guard(() => send(h, data));
                return;
            }
        }

        static void Invoke(GameObject target, string typeAndMethod, string[] args)
        {
            int dot = typeAndMethod.LastIndexOf('.');
            string type = typeAndMethod.Substring(0, dot), name = typeAndMethod.Substring(dot + 1);
            Component comp = target.components.First(c => c.GetType().Name == type || c.GetType().FullName == type);
            MethodInfo m = comp.GetType().GetMethods().First(x => x.Name == name && x.GetParameters().Length == args.Length);
            object[] values = m.GetParameters().Select((p, i) => p.ParameterType == typeof(string) ? args[i]
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            object result = m.Invoke(comp, values);
            if (m.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
        }

        /// <summary>"A/B/C" from the scene roots, inactive objects included; "Name#2" is the third of that name.</summary>
        static GameObject Resolve(string path)
        {
            List<Transform> level = objects.Where(go => go.Live && go.transform.parent == null).Select(go => go.transform).ToList();
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                string[] p = part.Split('#');
                found = level.Where(t => t.name == p[0]).Skip(p.Length > 1 ? int.Parse(p[1]) : 0).FirstOrDefault();
                if (found == null) throw new ArgumentException("No object at " + path);
                level = found.children;
            }
            return found.gameObject;
        }

        static void Dump(GameObject root)
        {
            StringBuilder sb = new StringBuilder();
            if (root != null) Dump(root.transform, 0, sb);
            else foreach (GameObject go in objects.Where(o => o.Live && o.transform.parent == null).ToList()) Dump(go.transform, 0, sb);
            Console.Write(sb.ToString());
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name).Append(" [");
            sb.Append(string.Join(" ", go.components.Where(c => !(c is Transform)).Select(c =>
                c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? "(off)" : "")).ToArray())).Append(']');
            if (!go.activeSelf) sb.Append(" (inactive)");
            foreach (Component c in go.components)
            {
                if (c is Text) sb.Append(" text=\"").Append(((Text)c).text).Append('"');
                if (c is InputField) sb.Append(" input=\"").Append(((InputField)c).text).Append('"');
                if (c is Dropdown) sb.Append(" value=").Append(((Dropdown)c).value).Append(" options=[")
                    .Append(string.Join("|", ((Dropdown)c).options.Select(o => o.text).ToArray())).Append(']');
                if (c is Slider) sb.Append(" value=").Append(((Slider)c).value.ToString(CultureInfo.InvariantCulture));
                if (c is Toggle) sb.Append(" isOn=").Append(((Toggle)c).isOn);
                if (c is Selectable && !((Selectable)c).interactable) sb.Append(" interactable=False");
                if (c is Image) sb.Append(" color=").Append(((Image)c).color);
                if (c is Light) sb.Append(" light=").Append(((Light)c).type);
                if (c is Renderer && ((Renderer)c).materials.Length > 0)
                {
                    Material mat = ((Renderer)c).materials[0];
                    sb.Append(" material=").Append(mat.color);
                    if (mat.mainTexture != null) sb.Append(" texture=\"").Append(mat.mainTexture.name).Append('"');
                }
            }
            sb.Append(" pos=").Append(t.localPosition);
            if (t.localScale != Vector3.one) sb.Append(" scale=").Append(t.localScale);
            if (t.localRotation != Quaternion.identity) sb.Append(" euler=").Append(t.localEulerAngles);
            RectTransform rt = t as RectTransform;
            if (rt != null && rt.sizeDelta != Vector2.zero) sb.Append(" size=").Append(rt.sizeDelta);
            sb.Append('\n');
            foreach (Transform child in t.children) Dump(child, depth + 1, sb);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object waitingOn;
        float resumeAt;

        internal void Resume()
        {
            if (done) return;
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
            if (waitingOn is WWW && !((WWW)waitingOn).isDone) return;
            if (waitingOn is AsyncOperation && !((AsyncOperation)waitingOn).isDone) return;
            if (waitingOn is Coroutine && !((Coroutine)waitingOn).done) return;
            Step();
        }

        internal void Step()
        {
            bool more = false;
            Player.Guard(() => more = routine.MoveNext());
            if (!more) { done = true; return; }
            // Waiting coroutines resume in the order they yielded.
            Player.coroutines.Remove(this);
            Player.coroutines.Add(this);
            // A yielded IEnumerator is not run as a nested coroutine, as Unity does. Like null or
            // any other unlisted value, it just waits one frame.
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitingOn).seconds;
        }
    }
}
