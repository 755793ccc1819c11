// Stand-ins for Unity's built-in components and assets (Rigidbody, Collider, LineRenderer,
// Animator, CanvasGroup, AudioSource, AudioClip, Texture, Sprite) and Physics: plain holders of
// the state the scripts set; Host moves rigidbodies. There is no geometry, so a raycast hits nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;

		/// <summary>The mass is 1; Force and Acceleration act over one physics step of 0.02 s.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				force *= 0.02f;
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public class LineRenderer : Component
	{
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = clip != null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
		public byte[] data;
	}

	public class Sprite : Object
	{
	}
}
