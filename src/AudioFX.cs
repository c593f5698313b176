using UnityEngine;
using System.Collections;

public class AudioFX  {



	/// <summary>
	/// Each frame removes startVolume*deltaTime/FadeTime, so 0.8 over 2 s drops 0.4 per second.
	/// </summary>
	public static IEnumerator FadeOut (AudioSource audioSource, float FadeTime) {
		
		float startVolume = audioSource.volume;
		
		while (audioSource.volume > 0) {
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
			
			yield return null;
		}
		
		// Pausing, then restoring the volume, lets the next Play start at the original level.
		audioSource.Pause ();
		audioSource.volume = startVolume;


	}

	/// <summary>
	/// Playback starts first, then the volume climbs from where it is to 1 over FadeTime.
	/// </summary>
	public static IEnumerator FadeIn (AudioSource audioSource, float FadeTime) {

		float startVolume = audioSource.volume;

		audioSource.Play ();



		while (audioSource.volume < 1) {

			audioSource.volume += (1 - startVolume) * Time.deltaTime / FadeTime;
			
			yield return null;
		}
		
	
	}

}
