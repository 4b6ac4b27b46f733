// An aroma label of the clone panel, named after its LeafChemicalsStatic entry.
using UnityEngine;

namespace ChartUtil.Demo
{
    public class AromaButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private CloneLoader _cloneLoader;

        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _cloneLoader = gameManager.GetComponent<CloneLoader>();
        }

        public void AromaButtonPressed()
        {
            // The GameObject's name, not ID, is passed on and used as the localization key.
            _cloneLoader.aromaButtonPressed(this.name);
        }
    }
}
