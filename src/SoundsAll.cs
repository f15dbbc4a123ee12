/*
 * Remembers the latest awakened instance and plays the tap clip only while sound effects are on.
 */
using UnityEngine;

public class SoundsAll : MonoBehaviour {

	public static SoundsAll instance;

	public AudioSource tapSource;
	public AudioClip tapClip;

	void Awake () {
		instance = this;
	}

	public void tap_to_play_button () {
		if (MyAudioSettings.soundEffects == 1)
			PlaySound.PlayEffect (tapSource, tapClip);
	}
}
