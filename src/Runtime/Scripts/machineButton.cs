// A machine of the machine catalogue.
using UnityEngine;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Forwards a click to MachineInstall on GameManager with this machine's ID.
    /// </summary>
    public class machineButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private MachineInstall _machineInstall;

        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            // Looked up in Start, so a click before Start has run has no target.
            _machineInstall = gameManager.GetComponent<MachineInstall>();
        }

        public void MachineButton()
        {
            _machineInstall.MachineButtonClicked(ID);
        }
    }
}
