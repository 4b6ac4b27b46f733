using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>What a scene file wires into the UI event of its object (Unity's persistent listener): the Button's
    /// click, or the value change of a Slider, Toggle or input field, calls a method of a component on this object or
    /// on a scene object, before the listeners the code adds; a chart's item click calls it with the item's category and
    /// series.</summary>
    public class SceneListener : MonoBehaviour
    {
        string target, component, method;
        string[] args;

        /// <summary>spec: "Component.Method args" on the object itself, or "path:Component.Method args".</summary>
        public static void Add(GameObject go, string spec)
        {
            var l = go.AddComponent<SceneListener>();
            var words = spec.Split(' ');
            int colon = words[0].LastIndexOf(':');
            l.target = colon < 0 ? null : words[0].Substring(0, colon);
            var call = words[0].Substring(colon + 1).Split('.');
            l.component = call[0];
            l.method = call[1];
            l.args = words.Skip(1).ToArray();
        }

        void Awake()
        {
            var ui = gameObject.GetComponents<Component>();
            if (ui.OfType<Slider>().FirstOrDefault() is Slider slider) slider.onValueChanged.AddPersistentListener(v => Call());
            else if (ui.OfType<Toggle>().FirstOrDefault() is Toggle toggle) toggle.onValueChanged.AddPersistentListener(v => Call());
            else if (ui.OfType<TMP_InputField>().FirstOrDefault() is TMP_InputField input) input.onValueChanged.AddPersistentListener(v => Call());
            else if (ui.OfType<ChartUtil.Chart>().FirstOrDefault() is ChartUtil.Chart chart) chart.onItemClick.AddPersistentListener((c, s) => Call(c, s));
            else GetComponent<Button>().onClick.AddPersistentListener(() => Call());
        }

        /// <summary>Whether this event calls that method of the object's component.</summary>
        public bool Answers(GameObject go, string typeName, string name)
        {
            return component == typeName && method == name && (target == null ? gameObject : Session.Find(target)) == go;
        }

        void Call(params int[] item)
        {
            Session.Call(target == null ? gameObject : Session.Find(target), component, method, args.Concat(item.Select(i => i.ToString())).ToArray());
        }
    }
}
