// Stand-in for TextMesh Pro (TMPro): the text components and the input field keep what the game writes;
// setting an input field's text fires onValueChanged, as TMP does.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string current = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>
        /// Stays true here; TMP clears it when focus is lost.
        /// </summary>
        public bool isFocused { get; private set; }
        public string text { get { return current; } set { value ??= ""; if (current == value) return; current = value; onValueChanged.Invoke(current); } }
        public void Select() { isFocused = true; }
        public void ActivateInputField() { isFocused = true; }
    }
}
