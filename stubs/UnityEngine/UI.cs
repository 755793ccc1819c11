// Stand-ins for Unity's UI (UnityEngine.UI), scene management namespace and TextMesh Pro: the
// state the scripts set, for the host to read.
namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 velocity;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The namespace is used by a script; scenes load through Application.LoadLevel.</summary>
	public static class SceneManager
	{
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Behaviour
	{
		public string text = string.Empty;
	}
}
