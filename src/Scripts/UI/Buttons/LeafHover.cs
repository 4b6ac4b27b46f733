/*
 * Relays pointer enter and exit on a leaf element to LeafInspector, passing its ID, the top flag
 * and its own transform on entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class LeafHover : MonoBehaviour
    {
        private GameObject gameManager;
        private LeafInspector _LIManager;
        public int ID;
        /// <summary>
        /// Passed through untouched to LeafHoverIn alongside ID.
        /// </summary>
        public bool top;
        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _LIManager = gameManager.GetComponent<LeafInspector>();
        }
       
        public void HoverIn()
        {
            _LIManager.LeafHoverIn(ID, top, transform);
        }
        public void HoverOut()
        {
            _LIManager.LeafHoverOut();
        }

    }
}
