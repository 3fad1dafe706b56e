// Stand-in for the Unity player loop (no Unity here): the live objects, the order of the life-cycle messages, the frame phases and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / 30f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> enabledScripts = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> destroyAtEnd = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> destroyLater = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Hooks of the other stand-ins: physics before Start and Update; tweens, animators and agents after Update.
        internal static event Action PhysicsStep;
        internal static event Action AfterUpdate;
        internal static event Action Reset;

        static readonly List<Action> nextFrame = new List<Action>();

        // Runs an action at the start of the next frame, before Start and Update (answers of the SDK stand-ins).
        internal static void NextFrame(Action a) { nextFrame.Add(a); }

        internal static int exceptionCount;
        internal static bool quitRequested;

        internal static void ResetWorld()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            enabledScripts.Clear();
            pendingStart.Clear();
            destroyAtEnd.Clear();
            destroyLater.Clear();
            nextFrame.Clear();
            GUI.drawn.Clear();
            Coroutines.Clear();
            exceptionCount = 0;
            quitRequested = false;
            Time.ResetClock();
            Input.Clear();
            if (Reset != null) Reset();
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            go.live = true;
            roots.Add(go);
        }

        internal static void RootRemoved(GameObject go) { if (go.live) roots.Remove(go); }

        internal static void RootAdded(GameObject go) { if (go.live && !roots.Contains(go)) roots.Add(go); }

        internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!roots.Remove(go)) return;
            roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), go);
        }

        internal static List<GameObject> Roots() { return new List<GameObject>(roots); }

        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) AddTree(r.transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list)
        {
            if (t.go.destroyed) return;
            list.Add(t.go);
            foreach (Transform c in t.children.ToArray()) AddTree(c, list);
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is T && !c.destroyed) yield return (T)c;
            }
        }

        // Makes a hierarchy built away from the world (a scene file or a copy) live, then wakes it as Unity would.
        internal static void Liven(GameObject root)
        {
            var list = new List<GameObject>();
            AddTree(root.transform, list);
            foreach (GameObject go in list) go.live = true;
            if (root.transform.parentTransform == null) RootAdded(root);
            if (root.activeInHierarchy) Wake(list);
        }

        internal static void LivenScene(List<GameObject> sceneRoots)
        {
            var all = new List<GameObject>();
            foreach (GameObject r in sceneRoots)
            {
                var list = new List<GameObject>();
                AddTree(r.transform, list);
                foreach (GameObject go in list) go.live = true;
                RootAdded(r);
                all.AddRange(list);
            }
            Wake(all);
        }

        static void Wake(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray()) Activate(c);
            }
        }

        // ---- life cycle ----

        internal static void Activate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.destroyed || !c.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b.enabledFlag && !b.enabledInEngine && !b.destroyed && b.go.activeInHierarchy) EnableNow(b);
        }

        static void EnableNow(Behaviour b)
        {
            b.enabledInEngine = true;
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null) return;
            enabledScripts.Add(m);
            if (!m.started && !pendingStart.Contains(m)) pendingStart.Add(m);
            Call(m, "OnEnable");
        }

        static void DisableNow(Behaviour b)
        {
            b.enabledInEngine = false;
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null) return;
            enabledScripts.Remove(m);
            Call(m, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var list = new List<GameObject> { go };
            foreach (Transform c in go.transform.children.ToArray()) CollectChanged(c, list);
            if (nowActive)
            {
                Wake(list);
                return;
            }
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.enabledInEngine) DisableNow(b);
                    if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                }
            }
        }

        static void CollectChanged(Transform t, List<GameObject> list)
        {
            if (!t.go.activeSelfFlag || t.go.destroyed) return;
            list.Add(t.go);
            foreach (Transform c in t.children.ToArray()) CollectChanged(c, list);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.go.activeInHierarchy || b.destroyed) return;
            if (b.enabledFlag)
            {
                if (!b.awoken) Activate(b);
                else if (!b.enabledInEngine) EnableNow(b);
            }
            else if (b.enabledInEngine) DisableNow(b);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!destroyAtEnd.Contains(obj)) destroyAtEnd.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                var list = new List<GameObject>();
                AddTree(go.transform, list);
                if (go.live && go.activeInHierarchy) ActiveChanged(go, false);
                foreach (GameObject g in list)
                    foreach (Component c in g.components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.awoken && b is MonoBehaviour && g.live) Call(b, "OnDestroy");
                        if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                        pendingStart.Remove(c as MonoBehaviour);
                    }
                Transform p = go.transform.parentTransform;
                if (p != null) p.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (GameObject g in list)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform takes its whole object here, unlike Unity, which refuses
                // with an error and tells the caller to destroy the GameObject instead.
                if (comp is Transform) { DestroyNow(comp.go); return; }
                Behaviour b = comp as Behaviour;
                if (b != null && b.enabledInEngine) DisableNow(b);
                if (b != null && b.awoken && b is MonoBehaviour && comp.go.live) Call(b, "OnDestroy");
                if (comp is MonoBehaviour)
                {
                    Coroutines.StopAll((MonoBehaviour)comp);
                    pendingStart.Remove((MonoBehaviour)comp);
                }
                comp.go.components.Remove(comp);
                comp.destroyed = true;
                return;
            }
            obj.destroyed = true;
        }

        internal static void DestroyForSceneLoad()
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) DestroyNow(go);
        }

        // ---- frame ----

        internal static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            if (PhysicsStep != null) Guard(PhysicsStep);
            // WaitForFixedUpdate coroutines resume once in every frame here, while Unity resumes
            // them after each fixed step, which can run zero or several times in one frame.
            Coroutines.Run(Coroutines.Phase.FixedUpdate);
            Action[] due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in due) Guard(a);

            foreach (MonoBehaviour m in pendingStart.ToArray())
            {
                if (m.started || m.destroyed || !m.enabledInEngine) continue;
                m.started = true;
                pendingStart.Remove(m);
                Call(m, "Start");
            }
            foreach (MonoBehaviour m in enabledScripts.ToArray())
                if (m.started && m.enabledInEngine && !m.destroyed) Call(m, "Update");

            Coroutines.Run(Coroutines.Phase.Update);
            if (AfterUpdate != null) Guard(AfterUpdate);

            foreach (MonoBehaviour m in enabledScripts.ToArray())
                if (m.started && m.enabledInEngine && !m.destroyed) Call(m, "LateUpdate");
            Render();

            SceneManagement.SceneManager.LoadPending();
            Coroutines.Run(Coroutines.Phase.EndOfFrame);

            foreach (KeyValuePair<float, Object> p in destroyLater.ToArray())
            {
                if (p.Key > Time.time) continue;
                destroyLater.Remove(p);
                if (!destroyAtEnd.Contains(p.Value)) destroyAtEnd.Add(p.Value);
            }
            while (destroyAtEnd.Count > 0)
            {
                Object o = destroyAtEnd[0];
                destroyAtEnd.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        // Rendering (nothing is drawn): each enabled camera hands its picture to the image effects on its object
        // (OnRenderImage), then the scripts draw the immediate-mode GUI (OnGUI), which GUI keeps for the frame.
        static void Render()
        {
            foreach (Camera cam in Camera.allCameras)
                foreach (Component c in cam.go.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    // The source is a new RenderTexture of the camera's pixel size, holding no
                    // rendered picture because nothing is drawn, where Unity passes the image the
                    // camera rendered.
                    if (m != null && m.enabledInEngine && !m.destroyed && HasMessage(m, "OnRenderImage"))
                        Call(m, "OnRenderImage", new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24), cam.targetTexture);
                }
            GUI.drawn.Clear();
            // OnGUI runs once a frame here, while Unity calls it several times a frame, at least
            // once for layout and once for repaint, plus once for each input event.
            foreach (MonoBehaviour m in enabledScripts.ToArray())
                if (m.started && m.enabledInEngine && !m.destroyed) Call(m, "OnGUI");
        }

        static void Guard(Action a)
        {
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); }
                catch (Exception e) { ReportException(e); }
            }
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && !mi.IsAbstract) { m = mi; break; }
                }
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        internal static bool HasMessage(Component c, string name) { return Find(c.GetType(), name) != null; }

        internal static Type MessageParameter(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            ParameterInfo[] ps = m == null ? new ParameterInfo[0] : m.GetParameters();
            return ps.Length == 0 ? null : ps[0].ParameterType;
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            try
            {
                object r = m.Invoke(c, pass);
                System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
                // Any message whose method returns an IEnumerator starts as a coroutine here,
                // including Awake and Update, which Unity refuses to run as coroutines.
                if (e != null && c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Coroutines.Start((MonoBehaviour)c, e);
                return r;
            }
            catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
            catch (Exception e) { ReportException(e); }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, params object[] args)
        {
            // A message with no receiver passes silently here, while Unity's default SendMessage
            // option of requiring a receiver logs an error.
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Call(c, name, args);
            }
        }

        internal static void ReportException(Exception e)
        {
            exceptionCount++;
            Host.Print("exception: " + e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
