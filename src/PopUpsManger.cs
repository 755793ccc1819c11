/*
 * Creates popup windows as children of this RectTransform. ShowPopUp instantiates the prefab,
 * parents it, and passes the info and result callback to the window's Init.
 */
using UnityEngine;

public class PopUpsManger : MonoBehaviour {

	public static PopUpsManger Instance;

	[SerializeField] GameObject popUpPrefab;
	[SerializeField] CanvasResizer canvasResizer;

	RectTransform myTransform;

	void Awake(){
		Instance = this;
		myTransform = GetComponent<RectTransform> ();
	}

	public void ShowPopUp(PopUpWindow.Info info, System.Action<PopUpWindow.Result> result){
		RectTransform instantiatedPopUp = Instantiate (popUpPrefab).GetComponent<RectTransform>();
		instantiatedPopUp.SetParent (myTransform);
		instantiatedPopUp.localPosition = Vector3.zero;
		instantiatedPopUp.sizeDelta = Vector2.zero;
		PopUpWindow popWindow = instantiatedPopUp.GetComponent<PopUpWindow> ();
		popWindow.Init (info, result);
		// SetParent keeps world scale by default, so the local scale is reset after parenting.
		instantiatedPopUp.localScale = Vector3.one;
	}
}
