// Stand-in for the engine's player loop: frames, messages, coroutines, triggers, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every step moves time forward by this fixed amount, whereas Unity's frame durations vary
        /// with real time.
        /// </summary>
        public static float FrameTime = 1f / 60;
        public static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static string CurrentScene;
        public static bool QuitRequested;

        internal static double time;
        internal static long frame;
        internal static GameObject creating;
        internal static bool prefabMode;
        internal static string pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<(BoxCollider2D, BoxCollider2D)> touching = new List<(BoxCollider2D, BoxCollider2D)>();
        static int building;
        static RenderTexture screen;

        public static List<GameObject> Roots => objects.Where(g => g.transform.parent is null).ToList();

        public static List<T> FindAll<T>() where T : Component => comps.OfType<T>().ToList();

        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            foreach (var c in comps) c.destroyed = true;
            objects.Clear(); comps.Clear(); destroyQueue.Clear(); pendingAwake.Clear(); routines.Clear(); touching.Clear();
            pendingScene = CurrentScene = null;
            QuitRequested = prefabMode = false;
            time = frame = building = 0;
            Input.Reset();
            Resources.Clear();
        }

        // Runs the builder with Awake held back, then Awake in creation order.
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally
            {
                if (--building == 0)
                {
                    var list = pendingAwake.ToArray();
                    pendingAwake.Clear();
                    foreach (var c in list) Awaken(c);
                }
            }
        }

        public static void Step()
        {
            Input.BeginFrame();
            if (pendingScene != null) LoadScene();
            foreach (var c in comps.ToArray())
                if (c.awoken && !c.started && Live(c)) { c.started = true; Send(c, "Start"); }
            Triggers();
            foreach (var c in comps.ToArray())
                if (c.started && Live(c)) Send(c, "Update");
            RunCoroutines();
            Render();
            // Queued destruction runs after the render pass here. Unity destroys objects after the
            // Update loop and before rendering, so in this stub OnRenderImage can still see
            // objects destroyed this frame.
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            time += FrameTime;
            frame++;
        }

        public static void Wait(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end) Step();
        }

        static bool Live(Component c) => !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy;

        internal static void Awaken(Component c)
        {
            if (building > 0) { pendingAwake.Add(c); return; }
            if (c.awoken || c.destroyed || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        // Pending Awake of an object that became active in the hierarchy, then of its children.
        internal static void AwakeTree(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy) return;
            foreach (var c in g.comps.ToArray()) Awaken(c);
            foreach (var t in g.transform.children.ToArray()) AwakeTree(t.gameObject);
        }

        // Calls a message by reflection: the most-derived declaration, private ones too; errors are logged.
        internal static void Send(Component c, string msg, params object[] args)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, msg), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == msg);
                methods[(type, msg)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
            catch (Exception e) { LogError(e); }
        }

        // Logs an exception as the engine does, without the reflection frames, so the frame goes on.
        static void LogError(Exception e) =>
            Debug.Log(string.Join("\n", e.ToString().Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_"))));

        static void LoadScene()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var r in Roots)
                if (!r.keep) DestroyNow(r);
            CurrentScene = name;
            try { Build(SceneBuilders[name]); }
            catch (Exception e) { LogError(e); }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                foreach (var x in all)
                    foreach (var c in x.comps.ToArray())
                        if (c.awoken) Send(c, "OnDestroy");
                g.transform.parent?.children.Remove(g.transform);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    objects.Remove(x);
                    foreach (var c in x.comps) { c.destroyed = true; comps.Remove(c); }
                }
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here. Unity refuses it as well, but
                // logs an error.
                if (c is Transform) return;
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
                comps.Remove(c);
            }
            else o.destroyed = true;
        }

        // Instantiate: a fresh copy of the prefab's layout, Awake once the whole tree is built.
        internal static GameObject Clone(GameObject g)
        {
            GameObject r = null;
            Build(() =>
            {
                r = Resources.BuildLayout(g.layout);
                r.name = g.name + "(Clone)";
            });
            return r;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        // Runs a coroutine to its next yield: null = next frame, WaitForSeconds, AsyncOperation.
        static void Advance(Coroutine co)
        {
            co.frame = frame;
            co.until = 0;
            co.wait = null;
            try
            {
                if (co.routine.MoveNext())
                {
                    var y = co.routine.Current;
                    // Any other yielded value, such as a nested IEnumerator or Coroutine, only
                    // waits one frame here. Unity waits for the nested coroutine to finish.
                    if (y is WaitForSeconds w) co.until = time + w.seconds;
                    else if (y is AsyncOperation a) co.wait = () => a.isDone;
                    return;
                }
            }
            catch (Exception x) { LogError(x); }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in routines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                if (co.done || co.frame >= frame || time < co.until - 1e-6 || (co.wait != null && !co.wait())) continue;
                Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        // Enter/exit for overlapping box pairs where at least one is a trigger, sent to both GameObjects.
        static void Triggers()
        {
            var cs = comps.OfType<BoxCollider2D>().Where(Live).ToList();
            var now = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && Overlap(cs[i], cs[j])) now.Add((cs[i], cs[j]));
            var old = touching;
            touching = now;
            foreach (var p in old) if (!now.Contains(p)) Pair(p, "OnTriggerExit2D");
            foreach (var p in now) if (!old.Contains(p)) Pair(p, "OnTriggerEnter2D");
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 pa = (Vector2)a.transform.position + a.offset, pb = (Vector2)b.transform.position + b.offset;
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        static void Pair((BoxCollider2D a, BoxCollider2D b) p, string msg)
        {
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
                if (!self.destroyed)
                    foreach (var c in self.gameObject.comps.ToArray()) Send(c, msg, other);
        }

        static void Render()
        {
            foreach (var cam in comps.OfType<Camera>().Where(Live).ToArray())
            {
                screen ??= new RenderTexture(Screen.width, Screen.height, 24);
                foreach (var c in cam.gameObject.comps.ToArray())
                    if (c.awoken && Live(c)) Send(c, "OnRenderImage", screen, null);
            }
            try { UI.Graphic.RebuildDirty(); }
            catch (Exception e) { LogError(e); }
        }
    }
}
