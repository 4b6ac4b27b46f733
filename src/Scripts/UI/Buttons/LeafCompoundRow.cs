/*
 * Drives one row of the leaf inspector, pairing a source compound with its derivative and the
 * processing steps between them. Pointer-enter handlers call UIManager.LIHoverIn with a hover key,
 * two flags and the hovered element's transform as an anchor, and the leave handlers call
 * UIManager.LIHoverOut. Hovering the derivative name also toggles LeafInspector's flavour
 * indicator for this row's ID. References to both managers are cached in Start from the
 * GameManager scene object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ChartUtil.Demo
{
    public class LeafCompoundRow : MonoBehaviour
    {
        /// <summary>
        /// Row index passed to LeafInspector.compoundflavourIndicatorOn when the derivative name is
        /// hovered.
        /// </summary>
        public int ID;
        public float tempCompound;
        public GameObject source;
        public GameObject preUV;
        public GameObject preCD;
        public GameObject preM;
        public GameObject preO;
        public GameObject derivative;
        public GameObject postUV;
        public GameObject postCD;
        public GameObject postE;
        public GameObject postO;
        /// <summary>
        /// Used as the full hover key, unlike the integer IDs below, which are turned into keys by
        /// prefixing "hover".
        /// </summary>
        public string sourceHoverID;
        public string derivativeHoverID;
        /// <summary>
        /// Integer step IDs; for example preUVHoverID = 4 yields the key "hover4" in preUVhoverIn.
        /// </summary>
        public int preUVHoverID;
        public int preCDHoverID;
        public int preMHoverID;
        public int preOHoverID;
        public int postUVHoverID;
        public int postCDHoverID;
        public int postEHoverID;
        public int postOHoverID;
        public TextMeshProUGUI sourceName;
        public Image sourceFill;
        public TextMeshProUGUI sourceVal;
        public Image preProcessUVColor;
        public Image preProcessCDColor;
        public Image preProcessMColor;
        public Image preProcessOColor;
        public Image postProcessUVColor;
        public Image postProcessCDColor;
        public Image postProcessEColor;
        public Image postProcessOColor;
        public Image glow;
        public Image derivatativeBGHighlight;
        public GameObject flow1;
        public Animator flow1Anim;
        public TextMeshProUGUI derivativeName;
        public Image derivativeFill;
        public TextMeshProUGUI derivativeVal;
        public GameObject flow2;
        public Animator flow2Anim;
        private GameObject gameManager;
        private UIManager _UIManager;
        private LeafInspector _LeafInspector;


        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _UIManager = gameManager.GetComponent<UIManager>();
            _LeafInspector = gameManager.GetComponent<LeafInspector>();
        }

        public void SourceNameHoverIn()
        {
            // Flags differ from the derivative hover only in the second argument, which is false
            // here.
            _UIManager.LIHoverIn(sourceHoverID, true, false, source.transform);
        }
        public void DerivativeeNameHoverIn()
        {
            _UIManager.LIHoverIn(derivativeHoverID, true, true, derivative.transform);
            // Turned on after the tooltip request and off again in DerivativeeNameHoverOut; ending
            // a derivative hover through LeafInspHoverOut instead would leave the indicator on.
            _LeafInspector.compoundflavourIndicatorOn(ID);
        }
        public void DerivativeeNameHoverOut()
        {
            _UIManager.LIHoverOut();
            _LeafInspector.compoundflavourIndicatorOff();
        }
        public void preUVhoverIn()
        {
            // All eight step handlers share this shape, differing only in the ID field and anchor
            // element; both flags are false.
            _UIManager.LIHoverIn("hover" + preUVHoverID.ToString(), false, false, preUV.transform);
        }

        public void preCDhoverIn()
        {
            _UIManager.LIHoverIn("hover" + preCDHoverID.ToString(), false, false, preCD.transform);
        }
        public void preMHoverIn()
        {
            _UIManager.LIHoverIn("hover" + preMHoverID.ToString(), false, false, preM.transform);
        }
        public void preOxidationHoverIn()
        {
            _UIManager.LIHoverIn("hover" + preOHoverID.ToString(), false, false, preO.transform);
        }
        public void postCDHoverIn()
        {
            _UIManager.LIHoverIn("hover" + postCDHoverID.ToString(), false, false, postCD.transform);
        }
        public void postEHoverIn()
        {
            _UIManager.LIHoverIn("hover" + postEHoverID.ToString(), false, false, postE.transform);
        }
        public void postOHoverIn()
        {
            _UIManager.LIHoverIn("hover" + postOHoverID.ToString(), false, false, postO.transform);
        }
        public void postUVHoverIn()
        {
            _UIManager.LIHoverIn("hover" + postUVHoverID.ToString(), false, false, postUV.transform);
        }

        /// <summary>
        /// Clears the tooltip only; it does not touch the flavour indicator.
        /// </summary>
        public void LeafInspHoverOut()
        {
            _UIManager.LIHoverOut();
        }


    }
}
