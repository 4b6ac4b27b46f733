// Types the cutscene text on letter by letter.
using System.Collections;
using UnityEngine;
using TMPro;

namespace ChartUtil.Demo
{
    public class TextAnim : MonoBehaviour
    {
        /// <summary>
        /// The full text of each slot, captured when typing starts, so TypeSkip can put it back at
        /// once.
        /// </summary>
        string[] fullText = new string[2];
        /// <summary>
        /// One coroutine serves both slots; starting or skipping either one stops whatever is
        /// typing.
        /// </summary>
        Coroutine _typing;

        //0 narrator, 1 character body; CutScene has already put the whole text in the field
        TextMeshProUGUI Slot(int ID)
        {
            CutScene _cutScene = GetComponent<CutScene>();
            return ID == 0 ? _cutScene.bodyNarrator : _cutScene.body;
        }

        /// <summary>
        /// Reads the text already in the field and retypes it from empty.
        /// </summary>
        public void Typeon(int ID)
        {
            if (_typing != null)
                StopCoroutine(_typing);
            fullText[ID] = Slot(ID).text;
            _typing = StartCoroutine(Type(ID));
        }

        public void TypeSkip(int ID)
        {
            if (_typing != null)
                StopCoroutine(_typing);
            _typing = null;
            // A slot never started keeps the text it has.
            if (fullText[ID] != null)
                Slot(ID).text = fullText[ID];
        }

        IEnumerator Type(int ID)
        {
            TextMeshProUGUI _text = Slot(ID);
            // Running to Length inclusive makes the last step show the whole string; at 0.02 s per
            // step a 50-character line takes about one second.
            for (int i = 0; i <= fullText[ID].Length; i++)
            {
                _text.text = fullText[ID].Substring(0, i);
                yield return new WaitForSeconds(0.02f);
            }
            _typing = null;
        }
    }
}
