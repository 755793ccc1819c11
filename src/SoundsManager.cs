/*
 * Plays sound effects on one shared AudioSource: Play uses the first Inspector entry with the
 * given key, cutting off whatever that source was playing, and an unlisted key plays nothing.
 */
using System;
using UnityEngine;

namespace Sounds
{
	public class SoundsManager : MonoBehaviour
	{
		[Serializable]
		class Sound
		{
			public SoundKeys key;
			public AudioClip clip;
		}

		public static SoundsManager Instance;

		[SerializeField] AudioSource audioSource;
		[SerializeField] Sound[] sounds;

		void Awake()
		{
			Instance = this;
		}

		public void Play(SoundKeys key)
		{
			for (int i = 0; i < sounds.Length; i++)
			{
				if (sounds[i].key == key)
				{
					audioSource.clip = sounds[i].clip;
					audioSource.Play();
					return;
				}
			}
		}
	}
}
