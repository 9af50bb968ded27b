using UnityEngine;

/// <summary>
/// Sound singleton, made on first use and kept across scene loads. It owns the music source and
/// plays effects at the saved effects volume; a saved volume of 0 mutes.
/// </summary>
public class AudioController : MonoBehaviour {

	public enum CurrentSoundScene
	{
		GameStart
	}

	public static CurrentSoundScene currentSoundScene;

	private static AudioController instance;
	private AudioSource musicSource;

	public static AudioController Instance {
		get {
			// A destroyed controller compares equal to null, so a new one is made then.
			if (instance == null) {
				GameObject audioObject = new GameObject ("AudioController");
				instance = audioObject.AddComponent<AudioController> ();
				DontDestroyOnLoad (audioObject);
			}
			return instance;
		}
	}

	void Awake () {
		musicSource = gameObject.AddComponent<AudioSource> ();
		musicSource.volume = PlayerPrefs.GetFloat (SharedPreferences.musicVolumn, 1f);
	}

	public void SetBackgroundMusicVolumn (float value) {
		PlayerPrefs.SetFloat (SharedPreferences.musicVolumn, value);
		musicSource.volume = value;
	}

	// Effects read the saved volume each time they play.
	public void SetEffectsVolumn (float value) {
		PlayerPrefs.SetFloat (SharedPreferences.effectsVolumn, value);
	}

	public void PlayEffect (AudioSource src) {
		float volumn = PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, 1f);
		if (volumn != 0) {
			src.volume = volumn;
			src.Play ();
		}
	}

	public void StopEffect (AudioSource src) {
		src.Stop ();
	}
}
