/*
 * Drives the settings popup and the leaderboard through the test host. The settings tests check
 * that volumes are read from PlayerPrefs, saved back and applied to audio sources on the map and
 * menu screens. The leaderboard test follows the logs through sign-in, loading scores, reporting
 * and showing the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsLeaderboardTests : GameTest
{
	[Fact]
	public void SlidersStartFromTheSavedVolumesOrFull ()
	{
		// Only the music volume is saved, so the effects slider should fall back to full volume,
		// 1.
		PlayerPrefs.SetFloat (SharedPreferences.musicVolumn, 0.25f);
		MapTests.OpenMapRewardTaken ().SettingsClicked ();
		UnityHost.Frame ();
		Assert.Equal (0.25f, Find<Slider> ("Canvas/SettingsPopup/Music-Slider").value);
		Assert.Equal (1f, Find<Slider> ("Canvas/SettingsPopup/Effects-Slider").value);
	}

	[Fact]
	public void MovingTheSlidersSavesAndAppliesTheVolumes ()
	{
		MapController map = MapTests.OpenMapRewardTaken ();
		map.SettingsClicked ();
		UnityHost.Frame ();
		SettingsController settings = Find<SettingsController> ("Canvas/SettingsPopup");
		settings.ChangeMusicVolumn (0.3f);
		Assert.Equal (0.3f, PlayerPrefs.GetFloat (SharedPreferences.musicVolumn));
		Assert.Equal (0.3f, AudioController.Instance.GetComponent<AudioSource> ().volume);

		settings.ChangeEffectsVolumn (0.5f);
		Assert.Equal (0.5f, PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn));
		// Closing the popup should play a one-shot on the map's source at the saved effects volume
		// of 0.5.
		AudioSource mapSound = map.GetComponent<AudioSource> ();
		map.SettingsPopupCrossClicked ();
		Assert.Equal (0.5f, mapSound.lastOneShotVolume);

		// At effects volume zero, adding coins should play no one-shot, so the count stays the
		// same.
		settings.ChangeEffectsVolumn (0f);
		int played = mapSound.oneShotCount;
		map.AddCoinsClicked ();
		Assert.Equal (played, mapSound.oneShotCount);

		// Another screen reads the same saved volume.
		settings.ChangeEffectsVolumn (0.5f);
		map.MenuClicked ();
		// Running 0.2 seconds of host time lets the menu scene load before its controller is
		// looked up.
		UnityHost.Run (0.2f);
		GameStartController menu = Find<GameStartController> ("GameStartController");
		menu.StoreButton ();
		Assert.Equal (0.5f, menu.GetComponent<AudioSource> ().lastOneShotVolume);
	}

	[Fact]
	public void LeaderboardSignsInLoadsPostsAndShows ()
	{
		Leaderboard board = new GameObject ("Leaderboard").AddComponent<Leaderboard> ();
		// Before sign-in the UI still opens and a score is not reported.
		board.ShowUI ();
		board.PostScore (5);
		Assert.Contains ("Social: leaderboard UI shown", logs);
		Assert.Contains ("Failed to report score", logs);
		logs.Clear ();
		// One frame completes sign-in, which then loads scores; none of them is yet 987654.
		UnityHost.Frame ();
		Assert.Contains ("Authenticated, checking scores...", logs);
		Assert.Contains (logs, l => l.StartsWith ("Received "));
		Assert.DoesNotContain ("Score 987654 on Leaderboard01", logs);

		// Once signed in, the same call now reports the score.
		board.PostScore (987654);
		Assert.Contains ("Reporting score 987654 on leaderboard Leaderboard01", logs);
		Assert.Contains ("Reported score successfully", logs);

		logs.Clear ();
		// Showing the UI again reloads the scores, which now list exactly the posted one.
		board.ShowUI ();
		Assert.Contains ("Social: leaderboard UI shown", logs);
		Assert.Contains ("Received 1 scores", logs);
		Assert.Contains ("Score 987654 on Leaderboard01", logs);
	}
}
