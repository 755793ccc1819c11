/*
 * Shows or hides the connecting canvas and sets its status line from a TextType. Hiding it calls
 * the static onCanvasHidden if anything has subscribed, as when MatchManager.StartMatch hides it
 * once both players are in. Instance is the last canvas to wake.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Covers the game scene while the match service connects and looks for the opponent.
/// </summary>
public class ConnectingCanvas : MonoBehaviour
{
	public enum TextType { connecting, searchingRoom, joinRandomFailed, joinFailed, waitingForOpponent }

	public static ConnectingCanvas Instance;
	public static System.Action onCanvasHidden;

	[SerializeField] GameObject canvasObject;
	[SerializeField] TextMeshProUGUI infoText;

	void Awake()
	{
		Instance = this;
	}

	public void ShowCanvas(bool state)
	{
		canvasObject.SetActive(state);

		if (!state && onCanvasHidden != null)
		{
			onCanvasHidden();
		}
	}

	public void EditText(TextType textType)
	{
		// A value outside the five cases leaves the text unchanged.
		switch (textType)
		{
		case TextType.connecting:
			infoText.text = "Connecting...";
			break;
		case TextType.searchingRoom:
			infoText.text = "Searching for a game...";
			break;
		case TextType.joinRandomFailed:
			infoText.text = "No game found, creating one...";
			break;
		case TextType.joinFailed:
			infoText.text = "Creating the game room...";
			break;
		case TextType.waitingForOpponent:
			infoText.text = "Waiting for an opponent...";
			break;
		}
	}
}
