/*
 * Plays button sound 1, then passes this GameObject's name to chemicalButtonPressed on the
 * TeaChemicalsChart found on the object named GameManager. Both components are looked up in Start,
 * so they are unset until Start runs.
 */
using Databox;
using UnityEngine;
namespace ChartUtil.Demo
{
    public class ChemicalChartButton : MonoBehaviour
    {
        GameObject gameManager;

        sfxPlay _sfxPlay;
        public GameObject border;
        public int ID;

        TeaChemicalsChart _teachemicalschart;


        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
            _teachemicalschart = gameManager.GetComponent<TeaChemicalsChart>();
           
        }

       public void chemicalsButton()
        {
            _sfxPlay.sfxButton(1);
            _teachemicalschart.chemicalButtonPressed(this.name);
        }
    }
}
