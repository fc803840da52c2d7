// Stand-in for the engine's player/host: runs typed commands and renders the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Host
    {
        class HostError : Exception { public HostError(string m) : base(m) { } }

        public static void Boot()
        {
            Engine.Reset();
            Scenes.Register();
            Engine.CurrentScene = "Main";
            Engine.Build(Engine.SceneBuilders["Main"]);
            for (int i = 0; i < 5; i++) Engine.Step();
        }

        public static string Run(string command)
        {
            var a = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            try
            {
                switch (a[0].ToLowerInvariant())
                {
                    case "press": { var k = Key(a[1]); Input.Press(k); Engine.Step(); Input.Release(k); Engine.Step(); break; }
                    case "hold": { var k = Key(a[1]); Input.Press(k); Engine.Wait(Num(a[2])); Input.Release(k); Engine.Step(); break; }
                    case "mouse": Input.SetMousePosition(new Vector3(Num(a[1]), Num(a[2]), 0)); Engine.Step(); break;
                    case "point": Point(string.Join(" ", a.Skip(1))); break;
                    case "click":
                        if (a.Length > 1) Point(string.Join(" ", a.Skip(1)));
                        Input.Press(KeyCode.Mouse0); Engine.Step(); Input.Release(KeyCode.Mouse0); Engine.Step();
                        break;
                    case "drag":
                        {
                            var to = new Vector3(Num(a[^2]), Num(a[^1]), 0);
                            var from = Point(string.Join(" ", a.Skip(1).Take(a.Length - 3)));
                            Input.Press(KeyCode.Mouse0); Engine.Step();
                            for (int i = 1; i <= 5; i++)
                            {
                                Input.SetMousePosition(new Vector3(from.x + (to.x - from.x) * i / 5, from.y + (to.y - from.y) * i / 5, 0));
                                Engine.Step();
                            }
                            Input.Release(KeyCode.Mouse0); Engine.Step();
                            break;
                        }
                    case "wait": Engine.Wait(Num(a[1])); break;
                    case "screen": return Screen();
                    case "quit": Engine.QuitRequested = true; return "";
                    default: return "error: unknown command " + a[0];
                }
                for (int i = 0; i < 3; i++) Engine.Step();
                return Screen();
            }
            catch (HostError e) { return "error: " + e.Message; }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { return "error: bad arguments: " + command.Trim(); }
            catch (Exception e)
            {
                var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
                return "error: " + e.GetType().Name + ": " + e.Message + " " + at + "\n" + Screen();
            }
        }

        static KeyCode Key(string s) => Enum.TryParse(s, true, out KeyCode k) ? k : throw new HostError("unknown key " + s);

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static string C(Color c) => $"({F(c.r)},{F(c.g)},{F(c.b)},{F(c.a)})";

        // Points at the last active UI object of that name under MainCanvas (hierarchy order).
        static Vector3 Point(string name)
        {
            var canvas = GameObject.Find("MainCanvas");
            var found = new List<Transform>();
            if (canvas != null) Collect(canvas.transform, name, found);
            if (found.Count == 0) throw new HostError("no active UI object " + name);
            var p = found[^1].position;
            Input.SetMousePosition(p);
            Engine.Step();
            return p;
        }

        static void Collect(Transform t, string name, List<Transform> found)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                if (c.name == name) found.Add(c);
                Collect(c, name, found);
            }
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + Engine.CurrentScene);
            var player = GameObject.FindWithTag("Player");
            if (player != null)
            {
                var pos = player.transform.position;
                var pc = player.GetComponent<PlayerController>();
                sb.AppendLine($"player: x {F(pos.x)} y {F(pos.y)} shown {player.GetComponent<SpriteRenderer>().enabled} move {pc != null && pc.move}");
            }
            var room = Engine.Roots.FirstOrDefault(r => r.name == Engine.CurrentScene);
            if (room != null && room.transform.childCount > 0)
            {
                var rs = room.GetComponent<SpriteRenderer>();
                sb.AppendLine($"room {room.name}: colour {C(rs.color)}{(rs.sprite != null ? " sprite " + rs.sprite.name : "")}");
                for (int i = 0; i < room.transform.childCount; i++)
                {
                    var o = room.transform.GetChild(i);
                    var sr = o.GetComponent<SpriteRenderer>();
                    bool hint = o.childCount > 0 && o.GetChild(0).gameObject.activeSelf;
                    sb.AppendLine($"  {o.name} x {F(o.position.x)} y {F(o.position.y)} {(o.gameObject.activeSelf ? "active" : "inactive")}"
                        + (sr != null ? $" shown {sr.enabled} colour {C(sr.color)}" : "") + (hint ? " [hint]" : ""));
                }
            }
            var cam = Camera.main;
            if (cam != null)
            {
                var fx = Engine.FindAll<MonoBehaviour>().Where(c => c.gameObject == cam.gameObject).Select(c =>
                    c is AwakeScreenEffect a ? "AwakeScreenEffect progress " + F(a.progress) :
                    c is ShakeCamera s ? "ShakeCamera level " + F(s.shakeLevel) : c.GetType().Name).ToList();
                if (fx.Count > 0) sb.AppendLine("camera: " + string.Join(", ", fx));
            }
            var audio = Engine.FindAll<AudioSource>().Where(s => s.isPlaying).Select(s => (s.clip != null ? s.clip.name : "?") + " " + F(s.volume)).ToList();
            if (audio.Count > 0) sb.AppendLine("audio: " + string.Join(", ", audio));
            var canvas = GameObject.Find("MainCanvas");
            if (canvas != null)
                for (int i = 0; i < canvas.transform.childCount; i++)
                {
                    var p = canvas.transform.GetChild(i);
                    if (!p.gameObject.activeSelf) continue;
                    sb.AppendLine("ui " + p.name + Off(p));
                    Widgets(p, 1, sb);
                }
            return sb.ToString().TrimEnd();
        }

        static string Off(Transform t)
        {
            var p = t.position;
            return p.x < 0 || p.x > 1920 || p.y < 0 || p.y > 1080 ? " (off)" : "";
        }

        static void Widgets(Transform t, int depth, StringBuilder sb)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                var text = c.GetComponent<Text>();
                var image = c.GetComponent<Image>();
                var s = (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "")
                    + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "")
                    + (c.GetComponent<Slider>() is Slider sl ? " value " + F(sl.value) : "");
                // A plain visible image shows its rect and alpha.
                if (s.Length == 0 && image != null && image.color.a > 0)
                    s = $" {F(c.position.x)},{F(c.position.y)} {F(((RectTransform)c).sizeDelta.x)}x{F(((RectTransform)c).sizeDelta.y)} alpha {F(image.color.a)}";
                if (s.Length > 0) sb.AppendLine(new string(' ', depth * 2) + c.name + ":" + s + Off(c));
                Widgets(c, depth + 1, sb);
            }
        }
    }
}
