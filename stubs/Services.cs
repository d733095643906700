// Stand-ins for the ad service (AdsManager) and the leaderboard sign-in service
// (LeaderBoardSubmit): neither shows an ad nor reaches a server; each prints what it was
// asked and keeps it where a caller can read it.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager instance;
	public int lastRequest;

	void Awake () {
		instance = this;
	}

	public void ShowThisSceneAds (int scene) {
		lastRequest = scene;
		Console.WriteLine ("AdsManager: ShowThisSceneAds (" + scene + ")");
	}
}

public class LeaderBoardSubmit : MonoBehaviour {

	public static LeaderBoardSubmit Instance;
	public int scoresSubmitted;

	void Awake () {
		Instance = this;
	}

	public void _SubmitScoreLevelCompleted () {
		scoresSubmitted++;
		Console.WriteLine ("LeaderBoardSubmit: _SubmitScoreLevelCompleted ()");
	}
}
