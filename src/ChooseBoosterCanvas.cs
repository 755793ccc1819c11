using UnityEngine;

/// <summary>
/// The booster choice before a match: boosters can be chosen only while the player has tokens.
/// </summary>
public class ChooseBoosterCanvas : MonoBehaviour
{
	public static ChooseBoosterCanvas Instance;

	[SerializeField] ChooseBoosterButton[] buttons;

	void Awake()
	{
		Instance = this;

		// -1 tokens means unlimited, so only 0 disables the choice.
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetEnabled(UserInfo.PlayerData.boosterTokens != 0);
		}
	}

	public void SelectBooster(BoostersInfo.BoosterType boosterType)
	{
		BoostersInfo.LastSelectedBooster = boosterType;

		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetSelected(buttons[i].boosterType == boosterType);
		}
	}

	public void PlayButtonPressed()
	{
		Application.LoadLevel(BoostersInfo.LastSceneIndex);
	}
}
