using UnityEngine;

public class SplashScript : MonoBehaviour
{

	private float currentTime;
	// Use this for initialization
	void Start ()
	{
		currentTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Start time is sampled once, so the scene loads five seconds after Start.
		if(Time.time >= currentTime + 5.0f)
		{
			Application.LoadLevel("GameStartLayer");
		}
	}
}
