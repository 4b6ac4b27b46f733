/*
 * Handles pointer events for one holding slot, either a factory machine slot or a storage area,
 * and routes clicks, drags and drops to the UIManager, MachineInstall and Automation components on
 * the GameManager object. Start must run before any handler, because it resolves those components
 * and the child transforms the handlers use. A drag lifts the leaf by hiding it, showing the
 * cursor sprite and setting UIManager.picked. EndDrag shows the leaf again if picked is still set,
 * and a Drop on a slot passes the transfer to UIManager.HoldingAreaTransferDrop. While
 * UIManager.linkMode is on, factory slots start, complete and stop a link line through Automation
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ChartUtil.Demo
{
    public class HoldingAreaSelectButton : MonoBehaviour
    {
        public TGSScriptableObjects tgsData;
        public int leafID;
        public int factorySlotID;
        public bool factory;
        /// <summary>
        /// _enabled gates the beacon, drag, drop and hover handlers, while _selectEnabled gates
        /// only the click handler.
        /// </summary>
        public bool _enabled = true;
        public bool _selectEnabled = true;
        public GameObject machinePanelButton;
        public GameObject leafPropPanelButton;
        public GameObject salePanelButton;
        private BarButton _button;
        private BarButton _button1;
        private GameObject gameManager;
        private UIManager _UIManager;
        private Automation _automation;
        private MachineInstall _machineInstall;
        private GameObject cursor;
        private GameObject empty;
        private GameObject full;
        private Transform hover;
        private SpriteRenderer _cursorSprite;
        private Transform _leaf;
        private Transform _coin;
        private Transform machine;
        private GameObject _beacon;
        private Transform _machine;
        /// <summary>
        /// Chooses the drag branch: when true, dragging the leaf out of a factory slot also calls
        /// MachineInstall.StoppedOnDragOut for this slot.
        /// </summary>
        public bool machineOn;
        public Transform _line;
        public List<float> whiteList = new List<float>();
        public List<float> greenList = new List<float>();
        public List<float> oolongList = new List<float>();
        public List<float> blackList = new List<float>();
        /// <summary>
        /// Used only as the last argument of HoldingAreaTransferDrop when something is dropped on
        /// this slot.
        /// </summary>
        [SerializeField, Header("0 = Default/Skip/Error, 1 = storage area in field, 2 = factory machine, 3 = storage area in facilities, 4 = Order Item")]
        private int holdingAreaType;
        private sfxPlay _sfxPlay;
        public GameObject _select;
        public GameObject _full;
        public GameObject _empty;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            cursor = GameObject.Find("Cursor");
            _cursorSprite = cursor.GetComponent<SpriteRenderer>();
            _UIManager = gameManager.GetComponent<UIManager>();
            _machineInstall = gameManager.GetComponent<MachineInstall>();
            _automation = gameManager.GetComponent<Automation>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
            _leaf = transform.Find("Leaf");
            _line = transform.Find("Line");
            // Factory slots link to the machine panel button; storage slots link to the leaf
            // property panel and must have "full" and "empty" children, or the .gameObject access
            // throws.
            if (factory)
            {
                if (machinePanelButton)
                {
                    _button = machinePanelButton.GetComponent<BarButton>();
                }
            }
            else
            {
                full = transform.Find("full").gameObject;
                empty = transform.Find("empty").gameObject;
                if (leafPropPanelButton)
                {
                    _button = leafPropPanelButton.GetComponent<BarButton>();
                }
            }
            hover = transform.Find("Hover");
            if (salePanelButton)
            {
                _button1 = salePanelButton.GetComponent<BarButton>();
            }
        }

        public void BeaconButtonClicked()
        {
            // Link mode suppresses the beacon so that pointer input in that mode goes to linking.
            if (_enabled && !_UIManager.linkMode)
            {
                _machineInstall.BeaconPressed(factorySlotID);
            }
        }

        // Detecting Click
        public void HoldingAreaButton()
        {
            if (_selectEnabled)
            {
                _UIManager.HoldingAreaSelected(leafID, factory, factorySlotID);

                // Both kinds of slot click their panel button after selection and differ only in
                // the sound index (4 for factory, 3 for storage).
                if (factory)
                {
                    _sfxPlay.sfxButton(4);
                    if (_button)
                    {
                        _button.ButtonClicked();
                    }
                }
                else // storage area
                {
                    _sfxPlay.sfxButton(3);
                    if (_button)
                    {
                        _button.ButtonClicked();
                    }
                }
            }
        }

        // When started dragging
        public void HoldingAreaBeginDrag()
        {
            // The sound plays before any check, so it is heard even when the slot is disabled or
            // link mode is on.
            _sfxPlay.sfxButton(3);
            if (_enabled && !_UIManager.linkMode)
            {
                // Both branches select this slot, and they pick up only if the slot holds
                // something: an active Leaf child for factories, an active "full" marker for
                // storage. Dragging an empty slot leaves picked false, so a later Drop transfers
                // nothing. The branches differ only in the StoppedOnDragOut call for a running
                // factory machine.
                if (!machineOn)
                {
                    _UIManager.HoldingAreaSelected(leafID, factory, factorySlotID);

                    if (factory)
                    { // Factory
                        if (_leaf.gameObject.activeSelf)
                        {
                            _cursorSprite.enabled = true;
                            _leaf.gameObject.SetActive(false);
                            _UIManager.picked = true;
                        }
                    }
                    else
                    { // storage area
                        if (full.activeSelf)
                        {
                            _cursorSprite.enabled = true;
                            _leaf.gameObject.SetActive(false);
                            full.SetActive(false);
                            empty.SetActive(true);
                            _UIManager.picked = true;
                        }
                    }
                }
                else
                {
                    _UIManager.HoldingAreaSelected(leafID, factory, factorySlotID);

                    if (factory)
                    { // Factory
                        if (_leaf.gameObject.activeSelf)
                        {
                            _cursorSprite.enabled = true;
                            _leaf.gameObject.SetActive(false);
                            _UIManager.picked = true;
                            _machineInstall.StoppedOnDragOut(factorySlotID);
                        }
                    }
                    else
                    { // storage area
                        if (full.activeSelf)
                        {
                            _cursorSprite.enabled = true;
                            _leaf.gameObject.SetActive(false);
                            full.SetActive(false);
                            empty.SetActive(true);
                            _UIManager.picked = true;
                        }
                    }
                }

                // The panel button is clicked whenever the drag starts outside link mode, even if
                // nothing was picked up.
                if (_button)
                {
                    _button.ButtonClicked();
                }
            }

            // This check runs apart from the _enabled check, and a link starts only from a factory
            // slot that has an isoIconRoot/machine child. The Line child is passed as the line to
            // draw.
            if(_UIManager.linkMode && factory)
            {
                machine = transform.Find("isoIconRoot/machine");
                if(machine != null)
                {
                    _automation.StartLinking(factorySlotID, _line.transform, factory);
                }
            }
        }

        // When drag is ended (inside or outside)
        public void HoldingAreaEndDrag()
        {
            if (_enabled && !_UIManager.linkMode)
            {
                // The cursor sprite is hidden at the end of every drag outside link mode, whether
                // or not anything was picked.
                _cursorSprite.enabled = false;
                if (factory)
                {
                    // If picked is still set, the leaf goes back into this slot and the machine's
                    // Animator gets the "full" trigger.
                    if (_UIManager.picked)
                    {
                        _leaf.gameObject.SetActive(true);
                        _UIManager.picked = false;
                        machine = transform.Find("isoIconRoot/machine");
                        machine.gameObject.GetComponent<Animator>().SetTrigger("full");
                    }
                }
                else
                {
                    // A storage slot restores its full state by reversing what BeginDrag did to
                    // the leaf and the full and empty markers.
                    if (_UIManager.picked)
                    {
                        _leaf.gameObject.SetActive(true);
                        full.SetActive(true);
                        empty.SetActive(false);
                        _UIManager.picked = false;
                    }
                }
            }

            // Every link drag from a factory slot ends with StopLinking on this slot's line.
            if(_UIManager.linkMode && factory)
            {
                _automation.StopLinking(_line.transform);
            }
        }

        // When drag is dropped (any other)
        public void HoldingAreaDrop()
        {
            if (_enabled && !_UIManager.linkMode)
            {
                if (_UIManager.picked)
                {
                    // This slot's IDs name the destination of the transfer. The panel button is
                    // clicked only when a transfer was attempted.
                    _UIManager.HoldingAreaTransferDrop(leafID, factory, factorySlotID, holdingAreaType);
                    if (_button)
                    {
                        _button.ButtonClicked();
                    }
                }
            }

            if(_UIManager.linkMode && factory)
            {
                if(factory)
                {
                    // A link completes only on a factory slot that has a machine child, and linkTo
                    // receives this slot's ID and its line.
                    machine = transform.Find("isoIconRoot/machine");
                    if(machine != null)
                    {
                        _automation.linkTo(factorySlotID, _line.transform);
                    }
                }
            }
        }

        public void holdingHoverIn()
        {
            // The Hover child is shown only while the slot is enabled.
            if (_enabled)
            {
                hover.gameObject.SetActive(true);
            }
        }

        public void holdingHoverOut()
        {
            // If _enabled is cleared while the highlight is showing, this check leaves it visible.
            if (_enabled)
            {
                hover.gameObject.SetActive(false);
            }
        }
    }
}
