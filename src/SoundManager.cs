using UnityEngine;

/// <summary>
/// Plays the click of the HUD's buttons; GamePlayUi reaches it through instance.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource ButtonClickSound;

	void Awake () {
		instance = this;
	}

	public void OnButtonPressedSound () {
		ButtonClickSound.Play ();
	}
}
