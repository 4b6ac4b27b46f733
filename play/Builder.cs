using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ChartUtil;
using ChartUtil.Demo;
using Databox;
using UnityEngine;

namespace Play
{
    /// <summary>Builds a scene's objects as the scene file would have: the roots with their components, then each
    /// serialized field wired, generically: the settings and database assets; strings and plain arrays never null (as
    /// Unity serializes them); an object (or an array of them, elements named with their index) named after the field,
    /// made under the object that holds the field, or the child of that name already there; prefabs as assets; blank
    /// sprites and clips. Scenes.cs gives what a field's name can't: array lengths, children, values, links to other
    /// objects, panels that hold a component's objects, chart shapes, and objects that start inactive.</summary>
    public class Builder
    {
        /// <summary>Keys are "Type.field" or "field". Lengths of arrays (and of lists the scene fills).</summary>
        public Dictionary<string, int> Lengths = new Dictionary<string, int>();
        /// <summary>Children of the object made for a field: "a/b:Component,Component" (":Component" for the object itself);
        /// a step "name[N]" makes name1..nameN ("name[4,7]": name4, name7; "name[A,B]": nameA, nameB), their components
        /// wired with the indices 0, 1, ...</summary>
        public Dictionary<string, string[]> Children = new Dictionary<string, string[]>();
        /// <summary>Values the scene sets, by the index of the object in its array (-1 outside one); null leaves the field empty.</summary>
        public Dictionary<string, Func<int, object>> Values = new Dictionary<string, Func<int, object>>();
        /// <summary>Fields that hold an object made elsewhere: a path from a scene root, {i} (or {i+10}) for the array index,
        /// or "path0|path1|..." one an element; a path of ".." steps goes up from the holder.</summary>
        public Dictionary<string, string> Links = new Dictionary<string, string>();
        /// <summary>The name of the object made for a field, where it differs from the field's name: "a/name" makes it
        /// under the child a of the holder; array elements get their index appended, or put where "{n}" (index+1) or "{i}"
        /// (index) is; "name0|name1|..." gives one an element (the last for the rest).</summary>
        public Dictionary<string, string> Names = new Dictionary<string, string>();
        /// <summary>Where the objects made for a game component's fields go, by its type: a path under the holder (a panel);
        /// the field named like the path's last step is that object itself.</summary>
        public Dictionary<string, string> Groups = new Dictionary<string, string>();
        /// <summary>What the scene wires into the UI event of the object made for a field (see SceneListener):
        /// "Component.Method args" on that object, or "path:Component.Method args"; {i} for the array index.</summary>
        public Dictionary<string, string> Listeners = new Dictionary<string, string>();
        /// <summary>The shape of a chart made for a field: categories, series, points in each series.</summary>
        public Dictionary<string, int[]> Charts = new Dictionary<string, int[]>();
        /// <summary>Names of the scene's objects that start inactive.</summary>
        public HashSet<string> Inactive = new HashSet<string>();

        readonly List<Action> linking = new List<Action>();

        /// <summary>The engine components a scene's objects carry for the code that asks for them.</summary>
        static readonly HashSet<Type> onDemand = new HashSet<Type>
        {
            typeof(CanvasGroup), typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.RawImage), typeof(UnityEngine.UI.Text),
            typeof(UnityEngine.UI.Slider), typeof(UnityEngine.UI.Toggle), typeof(TMPro.TextMeshProUGUI), typeof(TMPro.TextMeshPro), typeof(TMPro.TMP_InputField),
            typeof(Animator), typeof(Renderer), typeof(SpriteRenderer), typeof(LineRenderer), typeof(MeshRenderer), typeof(AudioSource),
            typeof(UnityEngine.Rendering.SortingGroup), typeof(UnityEngine.Experimental.Rendering.Universal.Light2D),
        };

        public static Component Provide(GameObject go, Type type) { return onDemand.Contains(type) ? go.AddComponent(type) : null; }

        static readonly HashSet<Type> blankAssets = new HashSet<Type> { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(AudioClip), typeof(Material) };

        public GameObject Root(string name, params Type[] components)
        {
            var go = new GameObject(name);
            Add(go, components, -1);
            return go;
        }

        public void Add(GameObject go, IEnumerable<Type> components, int index)
        {
            var added = components.Select(t => go.GetComponent(t) ?? go.AddComponent(t)).ToList();
            foreach (var c in added) Wire(c, index);
        }

        /// <summary>Links the fields that point elsewhere, once every object is made.</summary>
        public void Finish()
        {
            foreach (var link in linking) link();
            linking.Clear();
            foreach (var r in EngineLoop.Roots()) Deactivate(r.transform);
        }

        /// <summary>Sets the objects named in Inactive inactive, under t (a scene root or a prefab).</summary>
        public void Deactivate(Transform t)
        {
            foreach (Transform child in t) Deactivate(child);
            if (Inactive.Contains(t.name)) t.gameObject.SetActive(false);
        }

        static T Find<T>(Dictionary<string, T> table, Component c, string field, out bool found)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                if (table.TryGetValue(t.Name + "." + field, out var v)) { found = true; return v; }
            found = table.TryGetValue(field, out var w);
            return w;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        static bool IsObject(Type t) { return typeof(UnityEngine.Object).IsAssignableFrom(t); }

        void Wire(Component c, int index)
        {
            foreach (var f in Serialized(c.GetType()))
            {
                var value = Find(Values, c, f.Name, out bool hasValue);
                if (hasValue) { f.SetValue(c, value?.Invoke(index)); continue; }
                var link = Find(Links, c, f.Name, out bool hasLink);
                if (hasLink && f.FieldType.IsArray)
                {
                    var array = Array.CreateInstance(f.FieldType.GetElementType(), Find(Lengths, c, f.Name, out _));
                    linking.Add(() => { for (int i = 0; i < array.Length; i++) array.SetValue(Linked(c.transform, link, array.GetType().GetElementType(), i), i); });
                    f.SetValue(c, array);
                    continue;
                }
                if (hasLink) { linking.Add(() => f.SetValue(c, Linked(c.transform, link, f.FieldType, index))); continue; }
                var ft = f.FieldType;
                if (ft == typeof(TGSScriptableObjects)) f.SetValue(c, Assets.Settings);
                else if (ft == typeof(DataboxObject)) f.SetValue(c, Assets.Database(f.Name));
                else if (ft == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                else if (ft.IsArray && !IsObject(ft.GetElementType()))
                {
                    int n = Find(Lengths, c, f.Name, out bool hasLength);
                    if (hasLength || f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), n));
                }
                else if (ft.IsArray && IsObject(ft.GetElementType()))
                {
                    int n = Find(Lengths, c, f.Name, out _);
                    var array = Array.CreateInstance(ft.GetElementType(), n);
                    for (int i = 0; i < n; i++) array.SetValue(Make(c, f.Name, f.Name + i, ft.GetElementType(), i), i);
                    f.SetValue(c, array);
                }
                else if (IsObject(ft) && f.GetValue(c) == null) f.SetValue(c, Make(c, f.Name, f.Name, ft, -1));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsObject(ft.GetGenericArguments()[0]))
                {
                    int n = Find(Lengths, c, f.Name, out bool hasLength);
                    if (!hasLength) continue;
                    var list = (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < n; i++) list.Add(Make(c, f.Name, f.Name + i, ft.GetGenericArguments()[0], i));
                    f.SetValue(c, list);
                }
            }
        }

        object Linked(Transform holder, string path, Type type, int index)
        {
            var paths = path.Split('|');
            path = Regex.Replace(paths[Math.Min(Math.Max(index, 0), paths.Length - 1)], @"\{i([+-]\d+)?\}", m => (index + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0)).ToString());
            var go = path.StartsWith("..") ? path.Split('/').Aggregate(holder, (t, step) => step == ".." ? t.parent : t.Find(step)).gameObject : Session.Find(path);
            return type == typeof(GameObject) ? go : type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : (object)go.GetComponent(type);
        }

        UnityEngine.Object Make(Component holder, string field, string name, Type type, int index)
        {
            if (blankAssets.Contains(type)) return (UnityEngine.Object)Activator.CreateInstance(type);
            var objName = Find(Names, holder, field, out bool renamed);
            if (renamed)
            {
                var names = objName.Split('|');
                objName = names[Math.Min(Math.Max(index, 0), names.Length - 1)];
                name = objName.Contains("{n}") || objName.Contains("{i}") ? objName.Replace("{n}", (index + 1).ToString()).Replace("{i}", index.ToString())
                    : index < 0 ? objName : objName + index;
            }
            var children = Find(Children, holder, field, out _);
            var host = holder.transform;
            if (Groups.TryGetValue(holder.GetType().Name, out var group))
            {
                int cut = group.LastIndexOf('/');
                bool self = string.Equals(group.Substring(cut + 1), name, StringComparison.OrdinalIgnoreCase);
                host = Path(host, self ? group.Substring(0, Math.Max(cut, 0)) : group);
            }
            int slash = name.LastIndexOf('/');
            if (slash >= 0) { host = Path(host, name.Substring(0, slash)); name = name.Substring(slash + 1); }
            GameObject go;
            if (field.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                go = EngineLoop.Asset(() => Object(name, children, type, index));
                Deactivate(go.transform);
            }
            else
            {
                var existing = host.Cast<Transform>().FirstOrDefault(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase));
                go = existing != null ? existing.gameObject : Object(name, children, type, index);
                if (existing == null) go.transform.SetParent(host, false);
                else if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && go.GetComponent(type) == null) Add(go, new[] { type }, index);
            }
            var listener = Find(Listeners, holder, field, out bool listens);
            if (listens) SceneListener.Add(go, listener.Replace("{i}", index.ToString()));
            var shape = Find(Charts, holder, field, out bool isChart);
            if (isChart) Shape(go.GetComponent<Chart>(), shape);
            return type == typeof(GameObject) ? go : (UnityEngine.Object)go.GetComponent(type);
        }

        static void Shape(Chart chart, int[] shape)
        {
            if (chart.chartData.series.Count > 0) return;
            chart.chartData.categories.AddRange(Enumerable.Repeat("", shape[0]));
            for (int s = 0; s < shape[1]; s++)
                chart.chartData.series.Add(new Series { name = "series" + s, data = Enumerable.Range(0, shape[2]).Select(x => new Data(0, x)).ToList() });
        }

        public static Transform Path(Transform t, string path)
        {
            foreach (var step in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var next = t.Find(step);
                if (next == null) { next = new GameObject(step).transform; next.SetParent(t, false); }
                t = next;
            }
            return t;
        }

        /// <summary>A new object with the children "a/b:Component,Component" and, if the type is a component, that component.</summary>
        public GameObject Object(string name, string[] children, Type type, int index)
        {
            var go = new GameObject(name);
            foreach (var spec in children ?? new string[0])
            {
                var parts = spec.Split(':');
                var many = Regex.Match(parts[0], @"^(.*?)\[([\w,]+)\](.*)$");
                var ids = !many.Success ? new[] { "" } : many.Groups[2].Value.Contains(',') ? many.Groups[2].Value.Split(',')
                    : Enumerable.Range(1, int.Parse(many.Groups[2].Value)).Select(k => k.ToString()).ToArray();
                for (int k = 0; k < ids.Length; k++)
                {
                    var t = Path(go.transform, many.Success ? many.Groups[1].Value + ids[k] + many.Groups[3].Value : parts[0]);
                    if (parts.Length > 1) Add(t.gameObject, parts[1].Split(',').Select(Assets.TypeNamed), many.Success ? k : index);
                }
            }
            if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) Add(go, new[] { type }, index);
            return go;
        }
    }
}
