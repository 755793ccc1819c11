/*
 * Sets each level button from one digit per level. A digit of 0–3 is its star count, while a digit
 * above 3 leaves that level open with no stars and locks all later ones.
 */
using UnityEngine;

public class SingleplayerLevelsPanel : MonoBehaviour {

	[SerializeField] SingleplayerLevelButton[] buttons;

	void Awake(){
		int numberOplevels = SingleplayerLevelsInfo.LevelsString.Length;

		bool nextUnlocked = true;

		for (int i = 0; i < buttons.Length && i < numberOplevels; i++) {

			int starsScore = 0;
			int levelResult = int.Parse (SingleplayerLevelsInfo.LevelsString [i].ToString ());

			if (levelResult <= 3) {
				starsScore = levelResult;
			}

			buttons[i].SetState (i, nextUnlocked, starsScore);

			if (levelResult > 3) {
				nextUnlocked = false;
			}
		}
	}
}
