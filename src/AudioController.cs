using UnityEngine;

/// <summary>
/// Plays the game's sound effects through the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour {

	/// <summary>
	/// Plays the clip once; unless overlap is set, a clip still playing is stopped first.
	/// </summary>
	public void PlayClip(AudioClip clip, bool overlap, float volume) {
		AudioSource source = GetComponent<AudioSource>();
		if (!overlap) source.Stop();
		source.PlayOneShot(clip, volume);
	}
}
