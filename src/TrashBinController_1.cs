using UnityEngine;

/// <summary>
/// On the kitchen bin (tag "trashbin"): holds the sound played when a dish is thrown away.
/// </summary>
public class TrashBinController_1 : MonoBehaviour {

	public AudioSource deleteSfx;
}
