/*
 * Forwards a UI element's hover events, with its ID and transform, to the CutScene found on the
 * "GameManager" object.
 */
using UnityEngine;

namespace ChartUtil.Demo{
public class CutSceneHoverButton : MonoBehaviour{
	GameObject gameManager;
	CutScene _cutScene;
	public int ID;
	
	void Start(){
		gameManager = GameObject.Find ("GameManager");
		_cutScene = gameManager.GetComponent<CutScene> ();
	}

	public void HoverIn(){
		_cutScene.CutSceneHoverIn (ID, this.transform);
	}

	public void HoverOut(){
		_cutScene.CutSceneHoverOut ();
	}
}//end of main
}//end of namespace
