using UnityEngine;

namespace Politics
{
	public static class Audio
	{
		/// <summary>
		/// Plays the clip on the source unless sound is turned off in the settings.
		/// </summary>
		internal static void Play(AudioClip clip, AudioSource source)
		{
			if (Settings.Data.Sound)
				source.PlayOneShot(clip);
		}
	}
}
