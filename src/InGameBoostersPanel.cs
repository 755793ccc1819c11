/*
 * Only the button that matches the stored last-selected booster starts active. Reporting a used
 * booster disables its matching buttons and clears that choice.
 */
using UnityEngine;

public class InGameBoostersPanel : MonoBehaviour {

	public static InGameBoostersPanel Instance;

	[SerializeField] InGameBoosterButton[] buttons;

	void Awake(){
		Instance = this;

		BoostersInfo.BoosterType lastSelected = BoostersInfo.LastSelectedBooster;

		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].SetButtonActive (buttons[i].boosterType == lastSelected);
		}
	}

	public void BoosterWasUsed(BoostersInfo.BoosterType booster){
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons[i].boosterType == booster){
				buttons[i].SetButtonActive (false);
			}
		}

		// After storing used, a later Awake activates no button unless one is set to that type.
		BoostersInfo.LastSelectedBooster = BoostersInfo.BoosterType.used;
	}
}
