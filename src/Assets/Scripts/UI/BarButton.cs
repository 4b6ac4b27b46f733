/*
 * A tab-bar button that selects one of several panels and records its _buttonID in
 * tgsData._currentBarButton. On click it resets the sprites of the first ten sibling buttons and
 * gives itself the selected sprite. It hides the first ten children of the panel container through
 * their CanvasGroups, then shows associatedPanel and copies panelName into the shared panelTitle
 * text. Its references are found in Start, so clicks must come after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Databox;
namespace ChartUtil.Demo
{
    public class BarButton : MonoBehaviour
    {
        public TGSScriptableObjects tgsData;
        public RectTransform associatedPanel;

        GameObject panelParent;
        GameObject thisParent;

        GameObject _child;

        CanvasGroup _canvasGroup;
        Image _image;
        Button _button;
        Sprite _sprite; 

        Sprite _spriteNormal;
        Sprite _spriteSelected;
        /// <summary>
        /// Both loops index children 0 to 9, so the button's parent and the panel container must
        /// each have at least ten children; GetChild throws otherwise.
        /// </summary>
        int _totalPanels = 10;
        public string panelName;
        TextMeshProUGUI panelTitle;

        sfxPlay _sfxPlay;

        [SerializeField]
        int _buttonID;

        GameObject gameManager;

        void Start()
        {
            panelTitle = GameObject.Find("panelTitle").GetComponent<TextMeshProUGUI>();
            panelParent = associatedPanel.parent.gameObject;
            thisParent = transform.parent.gameObject;
            _image = GetComponent<Image>();
            // Taken from this button, and every sibling is later reset to this same sprite, so all
            // buttons are expected to share one normal sprite.
            _spriteNormal = _image.sprite;
            _button = GetComponent<Button>();
            // The button's own selected sprite from its sprite state is applied by hand, so it
            // stays shown after focus moves elsewhere.
            _spriteSelected = _button.spriteState.selectedSprite;

            gameManager = GameObject.Find("GameManager");
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        /// <summary>
        /// Path for clicks that should play sound effect 1 before switching panels; ButtonClicked
        /// alone switches silently.
        /// </summary>
        public void buttonClickedManually()
        {
            _sfxPlay.sfxButton(1);
            ButtonClicked();
        }

        public void ButtonClicked()
        {
            tgsData._currentBarButton = _buttonID;
            for (int i = 1;i <= _totalPanels;i++)
            {
                _child = thisParent.transform.GetChild(i - 1).gameObject;
                _image = _child.GetComponent<Image>();
                _image.sprite = _spriteNormal;
            }
                
            // The loop above left _image pointing at the last sibling, so it is fetched again for
            // this button.
            _image = GetComponent<Image>();
            _image.sprite = _spriteSelected;

            for (int i = 1;i <= _totalPanels;i++)
            {
                _child = panelParent.transform.GetChild(i - 1).gameObject;
                _canvasGroup = _child.GetComponent<CanvasGroup>();
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
            }

            // All panels are hidden first, so associatedPanel ends up the only visible one, even
            // when it is among the ten that were just hidden.
            _canvasGroup = associatedPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;

            panelTitle.text = panelName;
        }
    }
}
