using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh install: an empty scene, clock, saved data and store. The
/// log lines that the game and the stand-ins print are kept in logs.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> logs = new List<string> ();

	protected GameTest ()
	{
		UnityHost.Reset ();
		PlayerPrefs.DeleteAll ();
		SoomlaStore.ResetForTests ();
		Application.logMessageReceived += Keep;
	}

	public void Dispose ()
	{
		Application.logMessageReceived -= Keep;
	}

	void Keep (string condition, string stackTrace, LogType type)
	{
		logs.Add (condition);
	}

	protected static T Find<T> (string path)
	{
		return GameObject.Find (path).GetComponent<T> ();
	}

	/// <summary>A child of the scene's Canvas by path, inactive ones too.</summary>
	protected static GameObject OnCanvas (string path)
	{
		return GameObject.Find ("Canvas").transform.Find (path).gameObject;
	}

	/// <summary>Level 0 of a restaurant, picked in level select and confirmed as the player does; its
	/// tutorial is marked done so that it does not start.</summary>
	protected static void OpenLevelZero (int restaurant)
	{
		PlayerPrefs.SetInt (SharedPreferences.tutorialCompleted [restaurant, 0], 1);
		MapController.selectedRestaurant = restaurant;
		Scenes.Start ("LevelsLayer");
		UnityHost.Frame ();
		LevelsController levels = Find<LevelsController> ("LevelsController");
		levels.SelectedLevel (0);
		levels.ConfirmStartButtonPressed ();
		UnityHost.Frame ();
		UnityHost.Frame ();
	}

	/// <summary>A finger tap on a kitchen ingredient source.</summary>
	protected static void TapSource (int id)
	{
		Vector3 p = Scenes.SourcePosition (id);
		UnityHost.Tap (p.x, p.y);
	}

	/// <summary>A finger drag of a plate to a point, a frame for each of down, move and up.</summary>
	protected static void Drag (GameObject plate, Vector3 to)
	{
		Vector3 from = plate.transform.position;
		UnityHost.FingerDown (from.x, from.y);
		UnityHost.Frame ();
		UnityHost.FingerMove (to.x, to.y);
		UnityHost.Frame ();
		UnityHost.FingerUp ();
		UnityHost.Frame ();
	}
}
