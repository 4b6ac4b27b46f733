/*
 * Forwards pointer hover events to the UIManager on the GameManager object. On enter it passes
 * this object's ID, top flag and transform; Start must run first to resolve the manager.
 */
using UnityEngine;
using TMPro;

namespace ChartUtil.Demo
{
    public class HoverButton : MonoBehaviour
    {
        private GameObject gameManager;
        private UIManager _UIManager;
        public int ID;
        public bool top;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _UIManager = gameManager.GetComponent<UIManager>();
        }

        public void HoverIn()
        {
            _UIManager.UIHoverIn(ID, top, transform);
        }

        public void HoverOut()
        {
            _UIManager.UIHoverOut();
        }
    }
}
