/*
 * Shrinks a layout's height to fit a given element count while keeping its top anchor fixed. The
 * per-element height is computed once from the starting anchors.
 */
using UnityEngine;

public class LayoutResizer : MonoBehaviour {
    
	[SerializeField] RectTransform layoutRectTransform;
	[SerializeField] int maxNumberOfVisibleElements;

	Vector2 startingAnchorsY;
	float layoutRelativeHeight;
	float elementRelativeHeight;

	bool valuesAreCounted;

	void Awake(){
		// This guard lets ResizeLayout call Awake early without recomputing from anchors it has
		// already changed.
		if (valuesAreCounted)
			return;
		
		startingAnchorsY = new Vector2 (layoutRectTransform.anchorMin.y, layoutRectTransform.anchorMax.y);
		layoutRelativeHeight = startingAnchorsY.y - startingAnchorsY.x;

		if (maxNumberOfVisibleElements <= 0)
			maxNumberOfVisibleElements = 1;

		elementRelativeHeight = layoutRelativeHeight / maxNumberOfVisibleElements;

		valuesAreCounted = true;
	}

	public void ResizeLayout(int numberOfElements){

		if (!valuesAreCounted)
			Awake ();

		float myRelativeHeight = numberOfElements * elementRelativeHeight;
		// Example: anchors 0.2–0.8 with a maximum of 4 give 0.15 per element, so 2 elements set
		// the minimum to 0.5.
		float newMinY = startingAnchorsY.y - myRelativeHeight;

		layoutRectTransform.anchorMin = new Vector2 (layoutRectTransform.anchorMin.x, newMinY);
		layoutRectTransform.anchorMax = new Vector2 (layoutRectTransform.anchorMax.x, startingAnchorsY.y);
	}
}
