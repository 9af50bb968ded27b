using UnityEngine;
using Soomla.Store;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh install: an empty scene, clock, saved data and store.</summary>
public abstract class GameTest
{
	protected GameTest ()
	{
		UnityHost.Reset ();
		PlayerPrefs.DeleteAll ();
		SoomlaStore.ResetForTests ();
	}

	protected static T Find<T> (string path)
	{
		return GameObject.Find (path).GetComponent<T> ();
	}
}
