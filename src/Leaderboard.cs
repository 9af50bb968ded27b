using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Signs the player in on Start and, only after success, loads scores for one leaderboard.
/// </summary>
public class Leaderboard : MonoBehaviour {
	ILeaderboard m_Leaderboard;
	void Awake() {

	}
	
	void Start() {
		// Authenticate and register a ProcessAuthentication callback
		// This call needs to be made before we can proceed to other calls in the Social API
		Social.localUser.Authenticate(ProcessAuthentication); 
	}
	
	// This function gets called when Authenticate completes
	// Note that if the operation is successful, Social.localUser will contain data from the server. 
	void ProcessAuthentication (bool success) {
		// m_Leaderboard is assigned only on this path, so ShowUI loads scores and PostScore reports
		// only after a successful sign-in.
		if (success) {
			Debug.Log ("Authenticated, checking scores...");
			DoLeaderboard();
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	void DoLeaderboard() {

		m_Leaderboard = Social.CreateLeaderboard(); 		// We do this because we need an explicit new object for Leaderboard
		// Loading scores and PostScore both use this id.
		m_Leaderboard.id = "Leaderboard01";
		m_Leaderboard.LoadScores( result => {
			DidLoadLeaderboard( result );
		});
	}
	
	/// <summary>
	/// The result flag is ignored, and whatever scores the object holds are logged.
	/// </summary>
	void DidLoadLeaderboard( bool result ) {
		Debug.Log ("Received " + m_Leaderboard.scores.Length + " scores");
		foreach (IScore score in m_Leaderboard.scores)
			Debug.Log (score);
	}
	
	
	// Shows the Game Center Leaderboard UI
	public void ShowUI() {
		Social.ShowLeaderboardUI(); 
		if (m_Leaderboard != null)
			m_Leaderboard.LoadScores( result => {
				DidLoadLeaderboard( result );
			});
	}
	
	// Post a score to the leaderboard
	public void PostScore( int score ) {
		// m_Leaderboard is null here until authentication has succeeded.
		if (m_Leaderboard == null) {
			Debug.Log ("Failed to report score");
			return;
		}
		Debug.Log ("Reporting score " + score + " on leaderboard " + m_Leaderboard.id);
		Social.ReportScore( score, m_Leaderboard.id, success => {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
	}




	
}
