// Shows the chemical picked on the tea chemicals chart.
using UnityEngine;
using Databox;
using TMPro;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Fills the chart's header and details for a picked chemical and moves the highlight to its
    /// button.
    /// </summary>
    public class TeaChemicalsChart : MonoBehaviour
    {
        private string uItableName = "UILocalizedStatic";
        private string leafChemicalsStaticTableName = "LeafChemicalsStatic";

        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject LeafChemicalsStatic;

        public TextMeshProUGUI chemicalsHeader;
        public TextMeshProUGUI chemicalsDetails;
        public GameObject chemicalButtonParent;

        StringType _stringValue;

        //name: the pressed button's name, a LeafChemicalsStatic entry such as compound12
        public void chemicalButtonPressed(string name)
        {
            // The header is the entry's name column, and the details come from UILocalizedStatic
            // using the same entry key in the current language column.
            _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, name, "name");
            chemicalsHeader.text = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, name, tgsData.language);
            chemicalsDetails.text = _stringValue.Value;
            //mark the picked chemical's button
            foreach (Transform _child in chemicalButtonParent.transform)
            {
                // Every child of the parent is expected to carry a ChemicalChartButton.
                ChemicalChartButton _button = _child.GetComponent<ChemicalChartButton>();
                // A button matches when "compound" plus its ID equals the name: ID 12 matches
                // compound12, and all other borders are turned off.
                _button.border.SetActive("compound" + _button.ID == name);
            }
        }
    }
}
