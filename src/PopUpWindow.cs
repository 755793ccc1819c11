using UnityEngine;
using TMPro;

/// <summary>
/// A pop-up with a title and a text; a button press answers the callback and closes it.
/// </summary>
public class PopUpWindow : MonoBehaviour
{
	public class Info
	{
		public string title;
		public string text;

		public Info(string title, string text)
		{
			this.title = title;
			this.text = text;
		}
	}

	public enum Result { ok, cancel }

	[SerializeField] TextMeshProUGUI titleText;
	[SerializeField] TextMeshProUGUI infoText;

	System.Action<Result> callback;

	public void Init(Info info, System.Action<Result> callback)
	{
		titleText.text = info.title;
		infoText.text = info.text;
		this.callback = callback;
	}

	public void OkPressed()
	{
		Close(Result.ok);
	}

	public void CancelPressed()
	{
		Close(Result.cancel);
	}

	void Close(Result result)
	{
		callback(result);
		Destroy(gameObject);
	}
}
