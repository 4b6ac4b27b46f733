/*
 * Runs a "link mode" where the player drags a line from one holding area to another, and stores
 * the resulting delivery link in the FactorySlots databox table. AutomationButtonClicked switches
 * link mode on or off, and blocks the main panel and top bar while it is on.
 * AutomationViewButtonClicked shows or hides factory link lines by moving them between the "UI"
 * and "autohidden" layers. StartLinking records the source, Update draws a line to the mouse, and
 * then linkTo writes the link or StopLinking clears an unfinished one. A right click leaves link
 * mode, and once GameState loads a coroutine shows factory lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Databox;
using TMPro;

namespace ChartUtil.Demo
{

public class Automation : MonoBehaviour
{
    public DataboxObject GameState;
    public DataboxObject FactorySlots;

    string gameStateTableName = "GameState";
        string globals = "globals";

    string factorySlotsTableName = "FactorySlots";


    /// <summary>
    /// Set by the GameState load callback; tryInit checks it together with flag.
    /// </summary>
    private bool dataready;

    IntType _valI;
    FloatType _val;

    string _entryName;
    TextMeshProUGUI _text;
    Transform _child;

    UIManager _UIManager;

    GameObject gameManager;

    /// <summary>
    /// True while link mode is on; Update only draws the drag line when it is set.
    /// </summary>
    bool _toggle;
    /// <summary>
    /// True while factory link lines sit on the visible "UI" layer.
    /// </summary>
    bool _toggle1;
    /// <summary>
    /// True between StartLinking and either linkTo or StopLinking, meaning a drag from startPos is
    /// in progress.
    /// </summary>
    bool _startLinking;

    public TextMeshProUGUI _buttonText;
    public TextMeshProUGUI _buttonText1;

    Transform startPos;
    LineRenderer _lineRenderer;
    Vector3 worldPoint;

    /// <summary>
    /// Source slot and kind recorded by StartLinking, read when the drag ends; linked records
    /// whether linkTo wrote a delivery target for this drag.
    /// </summary>
    int savedID;
    bool savedIsFactory;
    bool linked;

    public CanvasGroup panelRoot;

    GameObject linkCursor;
    SpriteRenderer _cursorSprite;

    public GameObject _linkIcon;
    public GameObject _hideIcon;
    public GameObject _showIcon;

    public CanvasGroup _topBarMiddlePanel;

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled component gets no load
        // callbacks.
        GameState.OnDatabaseLoaded += DatabaseLoaded;
    }

    void OnDisable()
    {
        GameState.OnDatabaseLoaded -= DatabaseLoaded;
    }

    void Start()    //use this to find and store all elements on game loop
    {
        gameManager = GameObject.Find("GameManager");
        _UIManager = gameManager.GetComponent<UIManager>();

        linkCursor = GameObject.Find("linkCursor");
        _cursorSprite = linkCursor.GetComponent<SpriteRenderer>();
    }

    private void DatabaseLoaded()
    {
        dataready = true;
        tryInit();
    }
    /// <summary>
    /// Initialize runs only after the database has loaded, and only once, because Initialize sets
    /// flag.
    /// </summary>
    void tryInit()
    {
        if (dataready && !flag)
        {
            Initialize();
        }
    }

    bool flag;
    void Initialize()   // use this callback for UI scripts on boot (actions that require data to be loaded)
    {
        flag = true;
        StartCoroutine(delayedLineViz());
    }

    /// <summary>
    /// Each call flips link mode. Turning it off restores interaction on both canvas groups and
    /// hides the link cursor. Turning it on blocks them so clicks reach the holding areas, and it
    /// also forces the view state to "shown".
    /// </summary>
    public void AutomationButtonClicked()
    {
        if(_toggle == true)
        {
            _buttonText.text = "Linking Inactive";
            _cursorSprite.enabled = false;

            _UIManager.linkMode = false;
            _toggle = false;

            panelRoot.interactable = true;
            panelRoot.blocksRaycasts = true;

            _linkIcon.SetActive(true); 

            _topBarMiddlePanel.interactable = true;
            _topBarMiddlePanel.blocksRaycasts = true;
        }
        else
        {
            _buttonText.text = "Linking Active";
            _cursorSprite.enabled = true;

            _UIManager.linkMode = true;
            _toggle = true;

            panelRoot.interactable = false;
            panelRoot.blocksRaycasts = false;

            _linkIcon.SetActive(false); 

            _topBarMiddlePanel.interactable = false;
            _topBarMiddlePanel.blocksRaycasts = false;

            // Linking needs the lines visible, so every factory line goes back to the "UI" layer
            // and _toggle1 is set to match the button text.
            for (int i = 0;i < _UIManager.holdingArea.Length;i++)
            {
                HoldingAreaSelectButton _HAScript = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();    // check script
                if(_HAScript.factory == true)
                {
                    _HAScript._line.gameObject.layer = LayerMask.NameToLayer("UI");     
                }
            }
            _buttonText1.text = "Hide Automation";  // as viewing will turn on when automation is turned on
            _toggle1 = true;
        }
    }
    /// <summary>
    /// Flips line visibility without touching link mode. Only holding areas whose factory flag is
    /// set have their line layer changed.
    /// </summary>
    public void AutomationViewButtonClicked()
    {
        if(_toggle1 == true)
        {
            _buttonText1.text = "View Automation";
            _showIcon.SetActive(true);
            _hideIcon.SetActive(false);

            for (int i = 0;i < _UIManager.holdingArea.Length;i++)
            {
                HoldingAreaSelectButton _HAScript = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();    // check script
                if(_HAScript.factory == true)
                {
                    _HAScript._line.gameObject.layer = LayerMask.NameToLayer("autohidden");  
                }
            }
            _toggle1 = false;
        }
        else
        {
            _buttonText1.text = "Hide Automation";
            _showIcon.SetActive(false);
            _hideIcon.SetActive(true);

            for (int i = 0;i < _UIManager.holdingArea.Length;i++)
            {
                HoldingAreaSelectButton _HAScript = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();    // check script
                if(_HAScript.factory == true)
                {
                    _HAScript._line.gameObject.layer = LayerMask.NameToLayer("UI");     
                }
            }
            _toggle1 = true;
        }
    }

    /// <summary>
    /// Begins a drag from startTransform. Update reads startPos every frame while _startLinking is
    /// true, so it must be set before the flag takes effect.
    /// </summary>
    public void StartLinking(int ID, Transform startTransform, bool isFactory)
    {
        _startLinking = true;
        startPos = startTransform;

        savedID = ID;
        savedIsFactory = isFactory;
        linked = false;
        Debug.Log("StartLinking");
    }

    /// <summary>
    /// Ends a drag that did not reach a target. It does nothing unless a drag is in progress, which
    /// lets the right-click handler call it every frame. It clears the line, and if the source was
    /// a factory and no link was made, it writes 0 to deliverToSlotID, the value the code treats as
    /// "not set".
    /// </summary>
    public void StopLinking(Transform startTransform)
    {
        Debug.Log("StopLinking");
        if(_startLinking == true)
        {
            _startLinking = false;
            _lineRenderer = startTransform.gameObject.GetComponent<LineRenderer>();
            _lineRenderer.positionCount = 0;
            if(linked == false)
            {
                if(savedIsFactory)
                {
                    FactorySlots.SetData(factorySlotsTableName, "slot" + savedID.ToString(), "deliverToSlotID", new IntType(0));
                }
            }
            else
            {
                Debug.Log("Storage StopLinking" + savedID.ToString());
            }
        }
    }

    /// <summary>
    /// Completes a drag onto target ID and draws a fixed line from startPos to endTransform.
    /// Targets below 100 are queue slots. A factory source writes slot{savedID}.deliverToSlotID =
    /// ID; for example, savedID 3 and ID 5 set slot3 to 5. A non-factory source writes the reverse
    /// link, slot{ID}.sourceFromID = savedID, and leaves linked false. Targets of 100 or more
    /// always write deliverToSlotID on the source.
    /// </summary>
    public void linkTo(int ID, Transform endTransform)
    {
        _startLinking = false;

        _lineRenderer = startPos.gameObject.GetComponent<LineRenderer>();
        _lineRenderer.positionCount = 2;
        _lineRenderer.SetPosition(0, startPos.position );
        _lineRenderer.SetPosition(1, endTransform.position );


        if(ID < 100)     // is set to queue position, as 0 means not set
        {
            if(savedIsFactory)      
            {    
                FactorySlots.SetData(factorySlotsTableName, "slot" + savedID.ToString(), "deliverToSlotID", new IntType(ID));    // HERE IS THE CORE
                savedID = 0;
                linked = true;
            }
            else
            {
                Debug.Log("source");
                FactorySlots.SetData(factorySlotsTableName, "slot" + ID.ToString(), "sourceFromID", new IntType(savedID));   
            }
        }
        else    // is set to factory
        {
            Debug.Log("linked to factory");
            FactorySlots.SetData(factorySlotsTableName, "slot" + savedID.ToString(), "deliverToSlotID", new IntType(ID));    // HERE IS THE CORE
            savedID = 0;
            linked = true;
        }
    }
    /// <summary>
    /// While a drag is in progress, the line is redrawn every frame from the source to the mouse
    /// position in world space.
    /// </summary>
    void Update()    // use this for continuous update loop of UI
    {
        if(_toggle == true)
        {
            if(_startLinking == true)
            {
                _lineRenderer = startPos.gameObject.GetComponent<LineRenderer>();
                _lineRenderer.positionCount = 2;
                _lineRenderer.SetPosition(0, startPos.position );
                worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // z is fixed at 10 and does not come from the converted mouse point.
                Vector3 newPos = new Vector3 (worldPoint.x, worldPoint.y, 10);
                _lineRenderer.SetPosition(1, newPos );
            }
        } 

        // GetButton is true on every frame the button is held, so this reset runs repeatedly.
        // StopLinking only acts the first time, while a drag is still in progress.
        if(Input.GetButton("Fire2")){   // RIGHT CLICK!
            
            _buttonText.text = "Linking Inactive";
            StopLinking(startPos);
            _cursorSprite.enabled = false;
            _UIManager.linkMode = false;
            _toggle = false;

            panelRoot.interactable = true;
            panelRoot.blocksRaycasts = true;

            _linkIcon.SetActive(true); 

            _topBarMiddlePanel.interactable = true;
            _topBarMiddlePanel.blocksRaycasts = true;
        }
    }
    /// <summary>
    /// Waits one second after the database loads, then puts every factory line on the "UI" layer so
    /// the lines start out visible.
    /// </summary>
    IEnumerator delayedLineViz()
    { 
        yield return new WaitForSeconds(1);
        for (int i = 0;i < _UIManager.holdingArea.Length;i++)
        {
            HoldingAreaSelectButton _HAScript = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();    // check script
            if(_HAScript.factory == true)
            {
                _HAScript._line.gameObject.layer = LayerMask.NameToLayer("UI");     
            }
        }
    }
}
}
