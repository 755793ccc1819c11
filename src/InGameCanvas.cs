/*
 * Shows the tournament timer, and the match result text that MatchManager writes when a match
 * ends.
 */
using UnityEngine;
using TMPro;

public class InGameCanvas : MonoBehaviour
{
	public static InGameCanvas Instance;

	[SerializeField] GameObject timerObject;
	[SerializeField] TextMeshProUGUI timerText;
	[SerializeField] GameObject resultObject;
	[SerializeField] TextMeshProUGUI resultText;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the time left as m:ss, 0:00 once it has run out.
	/// </summary>
	public void UpdateTournamentTimer(bool show, double secondsLeft)
	{
		timerObject.SetActive(show);

		// Negative time counts as 0 and fractions are cut: 125.7 s gives 2:05.
		int seconds = (int)System.Math.Max(0, secondsLeft);
		timerText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}

	public void ShowMatchResult(string text)
	{
		resultText.text = text;
		resultObject.SetActive(true);
	}
}
