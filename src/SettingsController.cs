/*
 * Fills two volume sliders from saved PlayerPrefs values and forwards each slider change to the
 * shared audio controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
	public Slider musicSlider;
	public Slider effectsSlider;

	void Start ()
	{
		// Missing saved values default to 1, so the sliders start at full volume.
		musicSlider.value = PlayerPrefs.GetFloat (SharedPreferences.musicVolumn, 1f);
		effectsSlider.value = PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, 1f);
	}

	void Update ()
	{
	}


	public void ChangeMusicVolumn (float value)
	{
		AudioController.Instance.SetBackgroundMusicVolumn (value);
	}

	public void ChangeEffectsVolumn (float value)
	{
		AudioController.Instance.SetEffectsVolumn (value);
	}
}
