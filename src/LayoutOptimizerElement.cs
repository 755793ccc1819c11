/*
 * Exposes a list element's width and toggles its inner objects, leaving the element itself active.
 */
using UnityEngine;

public class LayoutOptimizerElement : MonoBehaviour {

	[SerializeField] RectTransform myTransform;
	[SerializeField] GameObject insideObjects;

	public float elementWidth{
		get{
			return myTransform.sizeDelta.x;
		}
	}

	public void SetActive(bool state){
		insideObjects.SetActive (state);
	}
}
