using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
    /// <summary>Marks a panel that covers the screen while it is shown: only the controls under it can be used.</summary>
    public class Cover : MonoBehaviour { }

    /// <summary>Marks a method of the object's component that the scene's event trigger on it doesn't call (a field storage
    /// takes no drop): it can't be used there.</summary>
    public class Unwired : MonoBehaviour { public string method; }

    /// <summary>One run of the game: a fresh engine with the menu scene loaded, driven by typed commands
    /// (call, type, wait, show, quit) that do what a player's click, hover, drop or typing does.</summary>
    public class Session
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>A fresh engine in the scene; setup runs once the assets are made, before the scene is built
        /// (a test may turn the demo off there to reach a release-only path).</summary>
        public Session(string saveFolder, string scene = "menu", Action setup = null)
        {
            EngineLoop.Reset();
            Assets.Reset();
            setup?.Invoke();
            Application.persistentDataPath = saveFolder;
            EngineLoop.SceneBuilder = Scenes.Build;
            GameObject.ComponentProvider = Builder.Provide;
            EngineLoop.LoadNow(scene);
            EngineLoop.Frame(FrameTime);
        }

        /// <summary>Runs one command line; false when the player quits. A command that names no object, member or
        /// value there is answered with what is wrong; what the game throws is logged, as the engine logs it.</summary>
        public bool Execute(string line)
        {
            var words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return true;
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime); break;
                    case "show": Print(Show(Find(words[1]))); break;
                    case "type": Use(words[1], go => () => Type(go, string.Join(" ", words.Skip(2)))); break;
                    case "call":
                        var button = ButtonFor(Find(words[1]), words[2], words[3]);
                        if (button != null) Print(string.Join(" ", words.Skip(1).Take(3)) + " is done by clicking " + button);
                        else Use(words[1], go => Prepare(go, words[2], words[3], words.Skip(4).ToArray()), words[3]);
                        break;
                    default: Print("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException) { Print("can't: " + e.Message); }
            return true;
        }

        static void Print(string text) { Debug.Sink(text); }

        /// <summary>Does what the player does to the object, then runs a frame; a control that is hidden, switched off,
        /// under a locked panel or covered can't be used, nor a method the scene doesn't wire there.</summary>
        static void Use(string path, Func<GameObject, Action> prepare, string member = null)
        {
            var go = Find(path);
            if (Reachable(go) && go.GetComponents<Unwired>().All(u => u.method != member)) EngineLoop.Guard(prepare(go));
            else Print(path + " can't be used now");
            EngineLoop.Frame(FrameTime);
        }

        /// <summary>An object on screen is reachable while active, interactable and raycast-targetable, no parent CanvasGroup
        /// blocks its raycasts (or, for a control, locks it), and no panel that covers the screen is shown unless it is under
        /// that panel.</summary>
        static bool Reachable(GameObject go)
        {
            var controls = go.GetComponents<UnityEngine.UI.Selectable>();
            if (!go.activeInHierarchy || controls.Any(s => !s.interactable) || go.GetComponents<UnityEngine.UI.Image>().Any(i => !i.raycastTarget)) return false;
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => !g.blocksRaycasts || !g.interactable && controls.Length > 0)) return false;
            var covers = EngineLoop.Roots().SelectMany(r => All(r.transform)).Where(t => t.gameObject.activeInHierarchy && t.gameObject.GetComponents<Cover>().Length > 0).ToList();
            return covers.Count == 0 || covers.Any(c => Under(go.transform, c));
        }

        static bool Under(Transform t, Transform panel) { for (; t != null; t = t.parent) if (t == panel) return true; return false; }

        static IEnumerable<Transform> All(Transform t) { return new[] { t }.Concat(t.Cast<Transform>().SelectMany(All)); }

        /// <summary>The paths of the scene's buttons (or other controls) whose scene-wired event calls that method, if any do.</summary>
        static string ButtonFor(GameObject go, string typeName, string method)
        {
            var paths = EngineLoop.Roots().SelectMany(r => All(r.transform)).Where(t => t.gameObject.GetComponents<SceneListener>().Any(l => l.Answers(go, typeName, method)))
                .Select(PathOf).ToList();
            return paths.Count == 0 ? null : string.Join(" or ", paths);
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line.Trim())
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (ch == ' ' && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        /// <summary>The object at a path from a scene root, like GameManager/newGameSlots0/Name.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            var root = EngineLoop.Roots().FirstOrDefault(r => r.name == parts[0]);
            var t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t == null) throw new ArgumentException("no object " + path);
            return t.gameObject;
        }

        static Component ComponentOf(GameObject go, string typeName)
        {
            return go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName)
                ?? go.GetComponent(Assets.TypeNamed(typeName))
                ?? throw new ArgumentException("no " + typeName + " on " + go.name);
        }

        /// <summary>A click, hover, drop or drag: the named method, event or settable property of the component.</summary>
        public static void Call(GameObject go, string typeName, string member, string[] args) { Prepare(go, typeName, member, args)(); }

        static Action Prepare(GameObject go, string typeName, string member, string[] args)
        {
            var c = ComponentOf(go, typeName);
            var type = c.GetType();
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                return () => { if (method.Invoke(c, values) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine); };
            }
            var prop = type.GetProperty(member, flags);
            var field = type.GetField(member, flags);
            object target = prop != null ? prop.GetValue(c) : field?.GetValue(c);
            var invoke = target?.GetType().GetMethod("Invoke");
            if (invoke != null && invoke.GetParameters().Length == args.Length)
            {
                var values = invoke.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                return () => invoke.Invoke(target, values);
            }
            if (prop != null && prop.CanWrite && args.Length == 1) { var v = Convert(args[0], prop.PropertyType); return () => prop.SetValue(c, v); }
            if (field != null && args.Length == 1) { var v = Convert(args[0], field.FieldType); return () => field.SetValue(c, v); }
            throw new ArgumentException("no " + member + " with " + args.Length + " arguments on " + typeName);
        }

        static object Convert(string text, System.Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(GameObject)) return Find(text);
            if (typeof(Component).IsAssignableFrom(type)) { var go = Find(text); return type == typeof(Transform) ? go.transform : go.GetComponent(type); }
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Types into the input field on the object, one character after another, as a player does.</summary>
        static void Type(GameObject go, string text)
        {
            var input = go.GetComponent<TMPro.TMP_InputField>();
            input.text = "";
            foreach (char ch in text) input.text += ch;
        }

        /// <summary>The object's active subtree as a player sees it.</summary>
        public static string Show(GameObject go)
        {
            var sb = new StringBuilder();
            Show(go.transform, 0, sb);
            return sb.ToString().TrimEnd();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            var parts = t.gameObject.GetComponents<Component>().Select(Describe).Where(d => d != null);
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            foreach (var p in parts) sb.Append("  [").Append(p).Append(']');
            sb.AppendLine();
            foreach (Transform child in t) Show(child, depth + 1, sb);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case TMPro.TMP_Text t: return "\"" + t.text + "\"";
                case UnityEngine.UI.Text t: return "\"" + t.text + "\"";
                case TMPro.TMP_InputField f: return "input \"" + f.text + "\"" + (f.interactable ? "" : " off");
                case UnityEngine.UI.Slider s: return "slider " + s.value + " of " + s.minValue + ".." + s.maxValue;
                case UnityEngine.UI.Toggle t: return "toggle " + (t.isOn ? "on" : "off");
                case UnityEngine.UI.Selectable s: return s.GetType().Name + (s.interactable ? "" : " off");
                case UnityEngine.UI.Image i: return i.fillAmount < 1 ? "fill " + i.fillAmount.ToString("0.##") : null;
                case CanvasGroup g: return "alpha " + g.alpha + (g.interactable ? "" : " off");
                case Animator a: return a.lastTrigger == null ? null : "anim " + a.lastTrigger;
                case ChartUtil.Chart chart: return "chart " + string.Join(" | ", chart.chartData.series.Select(se =>
                    se.name + ": " + string.Join(" ", se.data.Select(d => d.value.ToString("0.##")))));
                case Transform _: return null;
                case MonoBehaviour m when m.GetType().Assembly == typeof(ChartUtil.Demo.UIManager).Assembly: return m.GetType().Name;
                default: return null;
            }
        }
    }
}
