/*
 * Once the GameState database reports that it has loaded, this resolves the language from the
 * languageID in GameData and stores it on tgsData. It then fills on-screen text from the
 * UILocalizedStatic table: the UITexts array, the tea house and shed labels, ten bar-button panel
 * names and the category labels of each precursor chart. The load handler runs
 * refreshLocalization1 at most once, but the method is public and can be called again to redo all
 * text.
 */
using UnityEngine;
using Databox;
using TMPro;
using ChartUtil.Demo;

namespace ChartUtil.Demo
{
public class LevelLocalization : MonoBehaviour 
{
    string uItableName = "UILocalizedStatic";
    string globals = "globals";
    string language = "language";
    string gameDataTableName = "GameData";
    string runTimeData = "runtimeData";

    public TGSScriptableObjects tgsData;
	public DataboxObject UILocalizedStatic;
	public DataboxObject GameData;
	public DataboxObject GameState;

    private bool dataready = false;
    private bool flag = false;
    public TextMeshProUGUI[] UITexts;
    public int[] localizationTextID;

    private IntType _valI;
    private StringType _stringValue;

    public GameObject[] buttonBars;
    private BarButton _barButton;

    public TextMeshPro teaHouse;
    public TextMeshPro shed;

    public Chart[] Precursorcharts;

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable ties the load handler to the
        // component's active state.
        GameState.OnDatabaseLoaded += DatabaseLoaded;
    }

    void OnDisable()
    {
        GameState.OnDatabaseLoaded -= DatabaseLoaded;
    }

    void DatabaseLoaded()
    {
        dataready = true;
        tryInit();
    }

    private void tryInit()
    {
        // flag stops repeated load events from localising again; direct calls to
        // refreshLocalization1 bypass it.
        if (dataready && !flag)
        {
           Initialize();
        }
    }

	private void Initialize()
	{
        flag = true;
		refreshLocalization1();
	}


    public void refreshLocalization1()
    {	
    	//language
        _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "languageID");
        // IDs 0 to 4 map to language column names. Any other ID leaves language unchanged, so on a
        // first run it keeps its starting value "language".
        switch(_valI.Value)
        {
            case 0:
                language = "english";
                break;
            case 1:
                language = "german";
                break;
            case 2:
                language = "french";
                break;
            case 3:
                language = "portugese";
                break;
            case 4:
                language = "spanish";
                break;
        }
        // Storing the name on tgsData makes it available to other components; for example,
        // LevelLoader reads it for its tutorial message.
        tgsData.language = language;

        //main ui localizing loops
        for (int i = 0; i < UITexts.Length; i++)
        {
            // UITexts and localizationTextID are parallel arrays: entry i gets the key UI_
            // followed by localizationTextID[i], so an ID of 12 gives UI_12. Null entries are
            // skipped, but localizationTextID must be at least as long as UITexts.
            if(UITexts[i] != null)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_" + localizationTextID[i], language);
                UITexts[i].text = _stringValue.Value;
            }
        }

        // The tea house and shed labels both show the UI_68 string.
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_68", language);
        teaHouse.text = _stringValue.Value;
        shed.text = _stringValue.Value;

        // buttonBars needs at least ten entries, each with a BarButton. Index 0 to 9 gets keys
        // UI_56 to UI_65, so each key number is the index plus 56; for example, index 3 gives
        // UI_59.
        _barButton = buttonBars[0].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_56", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[1].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_57", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[2].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_58", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[3].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_59", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[4].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_60", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[5].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_61", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[6].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_62", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[7].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_63", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[8].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_64", language);
        _barButton.panelName = _stringValue.Value;

        _barButton = buttonBars[9].GetComponent<BarButton>();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_65", language);
        _barButton.panelName = _stringValue.Value;

        //both precursor charts
        for (int i = 0; i<Precursorcharts.Length; i++)
        {
            // Keys leafCompound1 to leafCompound10 fill categories 0 to 9, since j is shifted down
            // by one for the zero-based index, so each chart needs at least ten categories.
            for (int j = 1; j <= 10; j++)
            {
                // The language comes from tgsData, which was set just above, so it matches the
                // language used for the other texts.
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "leafCompound" + j, tgsData.language);
                Precursorcharts[i].chartData.categories[j-1] = _stringValue.Value;
            }
            // UpdateChart is called once per chart, after all ten labels have been written.
            Precursorcharts[i].UpdateChart();
        }
    }
}
}
