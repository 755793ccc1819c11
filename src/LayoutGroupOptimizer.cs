/*
 * Shows only the contents of list elements near the current scroll offset. Enabling the object
 * resets the scroll and refreshes the elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutGroupOptimizer : MonoBehaviour {

	[SerializeField] ScrollRect scrollRect;
	[SerializeField] LayoutOptimizerElement[] elements;

	RectTransform myTransform;

	void Awake(){
		myTransform = GetComponent<RectTransform> ();
	}

	void OnEnable(){
		Restart ();
	}

	void Restart(){
		scrollRect.velocity = Vector2.zero;
		myTransform.anchoredPosition = Vector2.zero;

		UpdateElements ();
	}

	public void UpdateElements(){
		for(int i=0; i<elements.Length; i++){
			float elementWidth = elements [i].elementWidth;
			float myX = Mathf.Abs (i * elementWidth);
			// Example: width 100 and localPosition.x -250. Element 2 spans 200–300, so its
			// distance is 0 and it is active; element 0 gets 200 and is hidden.
			float distanceFromCenter = Mathf.Abs (Mathf.Abs (myTransform.localPosition.x) - myX - elementWidth/2f);
			elements [i].SetActive (distanceFromCenter < elementWidth * 1.1f);
		}
	}
}
