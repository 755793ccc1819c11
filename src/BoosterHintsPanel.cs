/*
 * Displays a notice when the opponent uses a booster. Awake publishes the single Instance, and
 * callers pass the booster type to set the text and play the hint animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BoosterHintsPanel : MonoBehaviour {

	public static BoosterHintsPanel Instance;

	[SerializeField] Animator myAnimator;
	[SerializeField] TextMeshProUGUI hintText;

	void Awake(){
		Instance = this;
	}

	public void ShowBoosterUsageHint(BoostersInfo.BoosterType boosterType){

		// Unlisted types keep the previous text, yet the trigger still fires.
		switch (boosterType) {
		case BoostersInfo.BoosterType.chipBall:
			hintText.text = "Opponent used Chip Ball booster!";
			break;
		case BoostersInfo.BoosterType.speedBoost:
			hintText.text = "Opponent used Speed Up booster!";
			break;
		case BoostersInfo.BoosterType.stopBall:
			hintText.text = "Opponent used Stop Ball booster!";
			break;
		}

		myAnimator.SetTrigger("showHint");
	}
}
