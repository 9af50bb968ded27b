/*
 * Checks that the splash scene is still loaded at 4.9 seconds, then switches to the menu scene
 * with its controller.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void SplashLoadsTheMenuAfterFiveSeconds ()
	{
		Scenes.Start (Scenes.Splash);
		UnityHost.Run (4.9f);
		Assert.Equal (Scenes.Splash, Application.loadedLevelName);
		UnityHost.Run (0.2f);
		Assert.Equal ("GameStartLayer", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("GameStartController"));
	}
}
