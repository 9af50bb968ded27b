using UnityEngine;

/// <summary>
/// The flag only becomes true at Start, so it reads false for any code that checks it before this
/// object's first frame.
/// </summary>
public class Movmentchecking : MonoBehaviour {

	public bool check;
	// Use this for initialization
	void Start () {
		check = true;
	
	}
	
}
