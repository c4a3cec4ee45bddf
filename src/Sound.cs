/*
 * Exposes this object's AudioSource through static methods, so any script can play or stop clips
 * on it once Start has stored it.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	public static	AudioSource	source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	}

	public static void PlayOneShot(AudioClip clip) {
		source.PlayOneShot (clip);
	}

	public static void PlayOneShot(AudioClip clip, float volume) {
		source.PlayOneShot (clip, volume);
	}

	public static void Stop() {
		source.Stop ();
	}
}
