// Stand-in for the Unity player's host and the device's touch screen and keyboard (no Unity here): boots the first scene, runs frames of 1/30 s and plays the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        static TextWriter output = Console.Out;
        static readonly Dictionary<GameObject, Input.Finger> pressed = new Dictionary<GameObject, Input.Finger>();

        // The folder holding Resources/ and Scenes/.
        public static string DataRoot { get; private set; }
        // Where PlayerPrefs are kept; null means Application.persistentDataPath's default.
        public static string SaveFolder { get; private set; }
        public static Assembly GameAssembly { get; private set; }
        public static int ExceptionCount { get { return Engine.exceptionCount; } }
        // The texts the scripts' OnGUI drew in the last frame (the immediate-mode GUI is not part of `show`).
        public static string[] GuiTexts { get { return GUI.drawn.ToArray(); } }

        public static void Print(string line)
        {
            lock (output) output.WriteLine(line);
        }

        // Resets the world and loads the first scene, as the player does when it starts.
        public static void Boot(string dataRoot, Assembly game, string firstScene, TextWriter writer = null, string saveFolder = null)
        {
            output = writer ?? Console.Out;
            DataRoot = dataRoot;
            SaveFolder = saveFolder;
            GameAssembly = game;
            Engine.ResetWorld();
            pressed.Clear();
            Resources.Clear();
            SceneManagement.SceneManager.Clear();
            PlayerPrefs.Unload();
            if (firstScene == null) return;
            SceneManagement.SceneManager.LoadScene(firstScene);
            SceneManagement.SceneManager.LoadPending();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
        }

        // Reads one command per line until the input ends, `quit`, or Application.Quit.
        public static int Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line)) break;
            }
            PlayerPrefs.Flush();
            return 0;
        }

        public static bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            Print("> " + line);
            string[] parts = line.Split(new[] { ' ' }, 2);
            string cmd = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (cmd)
                {
                    case "frames": Frames(int.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "seconds": Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime)); break;
                    case "click": Click(rest); break;
                    case "press": Press(rest); break;
                    case "release": Release(rest); break;
                    case "key": Key(rest); break;
                    case "swipe": Swipe(rest); break;
                    case "type": TypeText(rest); break;
                    case "slide": Slide(rest); break;
                    case "focus": Focus(rest); break;
                    case "show": Show(rest); break;
                    case "transform": ShowTransform(rest); break;
                    case "prefs": foreach (KeyValuePair<string, object> p in PlayerPrefs.All()) Print(p.Key + " = " + Format(p.Value)); break;
                    case "quit": return false;
                    default: Print("error: unknown command '" + cmd + "'"); break;
                }
            }
            catch (FormatException) { Print("error: bad arguments for '" + cmd + "'"); }
            PlayerPrefs.Flush();
            return !Engine.quitRequested;
        }

        static string Format(object v)
        {
            return v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        // ---- finding objects ----

        static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parentTransform) names.Insert(0, t.go.name);
            return string.Join("/", names);
        }

        // The active object with that name, or whose path ends with that path; null (and an error line) when none or several.
        // NAME#k picks the k-th (from 1) of several, in the order `show` lists them (rows spawned from one prefab share names).
        static GameObject FindActive(string name)
        {
            int pick = 0, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out pick)) name = name.Substring(0, hash);
            string suffix = "/" + name.Trim('/');
            var found = Engine.LiveObjects().Where(g => g.activeInHierarchy && ("/" + PathOf(g)).EndsWith(suffix, StringComparison.Ordinal)).ToList();
            if (pick > 0 && pick <= found.Count) return found[pick - 1];
            if (found.Count == 1 && pick == 0) return found[0];
            if (found.Count == 0) Print("error: no active object '" + name + "'");
            else Print("error: '" + name + "' names " + found.Count + " active objects: " + string.Join(", ", found.Take(5).Select(PathOf)) + "; use a path");
            return null;
        }

        static T Need<T>(GameObject go, string what) where T : Component
        {
            T c = go == null ? null : go.GetComponent<T>();
            if (go != null && c == null) Print("error: '" + what + "' has no " + typeof(T).Name);
            return c;
        }

        static Vector2 ScreenPoint(GameObject go)
        {
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        // ---- commands ----

        static PointerEventData Pointer(GameObject go, int id)
        {
            return new PointerEventData(EventSystem.current) { pointerId = id, position = ScreenPoint(go), pressPosition = ScreenPoint(go), pointerPress = go, rawPointerPress = go, pointerEnter = go, clickCount = 1, clickTime = Time.unscaledTime };
        }

        static void Click(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            PointerEventData data = Pointer(go, -1);
            // The three events go straight to the named object in one step, with no raycast, so an
            // object covered by another still gets them. In Unity the EventSystem sends them only
            // to what its raycast hits.
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
            Engine.Frame();
        }

        static void Press(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            Input.Finger f = Input.AddFinger(ScreenPoint(go), true);
            pressed[go] = f;
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, Pointer(go, f.id), (h, d) => h.OnPointerDown(d));
        }

        static void Release(string name)
        {
            GameObject go = pressed.Keys.FirstOrDefault(g => !ReferenceEquals(g, null) && ("/" + PathOf(g)).EndsWith("/" + name.Trim('/'), StringComparison.Ordinal));
            if (ReferenceEquals(go, null))
            {
                Print("error: '" + name + "' is not pressed");
                return;
            }
            Input.Finger f = pressed[go];
            pressed.Remove(go);
            Input.LiftFinger(f);
            if (go != null) ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, Pointer(go, f.id), (h, d) => h.OnPointerUp(d));
        }

        static void Key(string name)
        {
            KeyCode k;
            if (!Enum.TryParse(name, true, out k))
            {
                Print("error: unknown key '" + name + "'");
                return;
            }
            Input.QueueKey(k);
            Engine.Frame();
        }

        static void Swipe(string args)
        {
            float[] a = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (a.Length != 5) throw new FormatException();
            int n = Math.Max(1, (int)a[4]);
            Vector2 start = new Vector2(a[0], a[1]);
            GameObject target = DragTarget(start);
            Input.Finger f = Input.AddFinger(start, target != null);
            PointerEventData data = target == null ? null : Pointer(target, f.id);
            if (target != null)
            {
                data.position = start;
                ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
                // BeginDrag is sent together with PointerDown, before any movement. Unity's
                // EventSystem sends it only once the pointer has moved past its drag threshold.
                ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(target, data, (h, d) => h.OnBeginDrag(d));
            }
            Engine.Frame();
            for (int i = 1; i <= n && !Engine.quitRequested; i++)
            {
                Vector2 before = f.position;
                Input.MoveFinger(f, start + new Vector2(a[2], a[3]) * ((float)i / n));
                if (target != null)
                {
                    data.position = f.position;
                    data.delta = f.position - before;
                    data.dragging = true;
                    ExecuteEvents.ExecuteHierarchy<IDragHandler>(target, data, (h, d) => h.OnDrag(d));
                }
                Engine.Frame();
            }
            Input.LiftFinger(f);
            if (target != null)
            {
                data.delta = Vector2.zero;
                ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(target, data, (h, d) => h.OnEndDrag(d));
                ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            }
            Engine.Frame();
        }

        // The top-most active object taking drags whose rectangle holds the screen point: on a screen-space
        // canvas a RectTransform's world position is its screen position in pixels.
        static GameObject DragTarget(Vector2 point)
        {
            GameObject found = null;
            foreach (GameObject go in Engine.LiveObjects())
            {
                RectTransform rt = go.transform as RectTransform;
                if (rt == null || !go.activeInHierarchy) continue;
                if (!go.components.Any(c => c is IDragHandler || c is IBeginDragHandler)) continue;
                Vector3 p = rt.position, s = rt.lossyScale;
                Vector2 half = new Vector2(rt.sizeDelta.x * Math.Abs(s.x), rt.sizeDelta.y * Math.Abs(s.y)) * 0.5f;
                // The rectangle is taken as centred on the position, sized by sizeDelta and not
                // rotated. Unity's raycaster uses the actual rect, so an off-centre pivot,
                // stretched anchors or a rotation can make the two differ.
                if (Math.Abs(point.x - p.x) <= half.x && Math.Abs(point.y - p.y) <= half.y) found = go;
            }
            return found;
        }

        static void TypeText(string args)
        {
            string[] p = args.Split(new[] { ' ' }, 2);
            UI.InputField field = Need<UI.InputField>(FindActive(p[0]), p[0]);
            if (field != null) field.text = p.Length > 1 ? p[1] : "";
        }

        static void Slide(string args)
        {
            string[] p = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length != 2) throw new FormatException();
            UI.Slider slider = Need<UI.Slider>(FindActive(p[0]), p[0]);
            if (slider != null) slider.value = float.Parse(p[1], CultureInfo.InvariantCulture);
        }

        // `focus off`: the app loses focus and goes to the background (a call, the home button); `focus on`: it comes back.
        // As on a phone, every active script gets OnApplicationFocus(false) then OnApplicationPause(true), or
        // OnApplicationPause(false) then OnApplicationFocus(true); then one frame.
        static void Focus(string arg)
        {
            if (arg != "on" && arg != "off") throw new FormatException();
            bool on = arg == "on";
            string[] order = on ? new[] { "OnApplicationPause", "OnApplicationFocus" } : new[] { "OnApplicationFocus", "OnApplicationPause" };
            foreach (string message in order)
            {
                object value = message == "OnApplicationFocus" ? on : !on;
                foreach (MonoBehaviour m in Engine.Live<MonoBehaviour>().ToList())
                    if (m.isActiveAndEnabled) Engine.Call(m, message, value);
            }
            Engine.Frame();
        }

        // `transform NAME`: the object's world position, rotation (Euler angles) and local scale.
        static void ShowTransform(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            Transform t = go.transform;
            Print(PathOf(go) + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
        }

        static void Show(string name)
        {
            var sb = new StringBuilder();
            if (name.Length == 0)
            {
                foreach (GameObject r in Engine.Roots()) ShowTree(r, 0, sb);
            }
            else
            {
                GameObject go = FindActive(name);
                if (go == null) return;
                ShowTree(go, 0, sb);
            }
            Print(sb.ToString().TrimEnd('\n', '\r'));
        }

        static void ShowTree(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var names = new List<string>();
            string text = null;
            string fill = null;
            foreach (Component c in go.components)
            {
                if (c is Transform || c.destroyed) continue;
                Behaviour b = c as Behaviour;
                names.Add(c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : ""));
                UI.Text t = c as UI.Text;
                if (t != null && t.enabled) text = t.text;
                // A bar drawn by an image's fill (an HP bar, a cooldown) shows how full it is.
                UI.Image img = c as UI.Image;
                if (img != null && img.enabled && img.fillAmount < 1f) fill = img.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            }
            if (names.Count > 0) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            if (fill != null) sb.Append(" fill ").Append(fill);
            if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray()) ShowTree(child.go, depth + 1, sb);
        }
    }
}
