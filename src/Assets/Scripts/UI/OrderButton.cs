/*
 * Acts as the drop target for one order. On an enabled drop while UIManager reports a picked item,
 * it passes this order's ID and its holding area type to UIManager.HoldingAreaTransferDrop. Any
 * enabled drop plays button sound 1. Hovering tints the image white at 25% alpha, and leaving
 * clears it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

namespace ChartUtil.Demo
{
    public class OrderButton : MonoBehaviour
    {
	GameObject gameManager;
	public int ID;
	public int teaType;
	public int kgs;
	public float price;
	public float quality;
	OrderGenerator _orderGenerator;
	UIManager _UIManager;
	SpriteRenderer _cursorSprite;
	GameObject cursor;
	public Image _buttonImage;
	public bool _enabled = true;
	Color _color = Color.white;

	/// <summary>
	/// Defaults to 4, and can be changed per instance in the inspector.
	/// </summary>
	[SerializeField] int holdingAreaType = 4; //refers to holdingarea # in UIManager
	sfxPlay _sfxPlay;

	void Start(){
	    gameManager = GameObject.Find("GameManager");
	    cursor = GameObject.Find("Cursor");
	    _orderGenerator = gameManager.GetComponent<OrderGenerator>();
	    _UIManager = gameManager.GetComponent<UIManager>();
	    _cursorSprite = cursor.GetComponent<SpriteRenderer>();
	    _buttonImage = this.GetComponent<Image>();
	    _sfxPlay = gameManager.GetComponent<sfxPlay>();
	}

	public void DroppedOnOrderButton(){
	    if(_enabled){
		if(_UIManager.picked){
		    _UIManager.HoldingAreaTransferDrop(ID,true, 0, holdingAreaType);
		}
		_sfxPlay.sfxButton(1);
	    }
	}

	public void SimulateButton(){
	}

	public void HoverIn(){
	    _color.a = 0.25f;
	    _buttonImage.color = _color;
	}

	public void HoverOut(){
	    _color.a = 0f;
	    _buttonImage.color = _color;
	}
    }
}
