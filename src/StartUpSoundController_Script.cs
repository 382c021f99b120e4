using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds; other scripts reach it through SendMessage.
/// </summary>
public class StartUpSoundController_Script : MonoBehaviour {

	public AudioClip playButtonClip;
	public AudioClip fireButtonClip;
	public AudioClip deathClip;

	void playButtonSound () {
		audio.PlayOneShot(playButtonClip);
	}

	void fireButtonSound () {
		audio.PlayOneShot(fireButtonClip);
	}

	void deathSound () {
		audio.PlayOneShot(deathClip);
	}
}
