/*
 * Shows the tournament-win screen: SetTournamentWinner fills the text with MatchWinningLogic's
 * description of the win reason, then turns the canvas object on.
 */
using UnityEngine;
using TMPro;

public class TournamentWinnerCanvas : MonoBehaviour
{
	public static TournamentWinnerCanvas Instance;

	[SerializeField] GameObject canvasObject;
	[SerializeField] TextMeshProUGUI winText;

	void Awake()
	{
		Instance = this;
	}

	public void SetTournamentWinner(MatchWinningLogic.WinReason winReason)
	{
		winText.text = MatchWinningLogic.GetDescription(true, winReason);
		canvasObject.SetActive(true);
	}
}
