using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test loads a fresh GamePlay scene through the host; the stand-in engine's state is static,
// so these tests stay in one class, which xunit runs one at a time.
public class GamePlayTests {

	/// <summary>
	/// Load builds the scene and runs one frame, then each word runs through Do in order.
	/// </summary>
	static GamePlayUi Play (int level, int coins, params string[] words) {
		Program.Load (level, coins);
		foreach (string word in words)
			Program.Do (word);
		return Program.ui;
	}

	/// <summary>
	/// Find sees only active objects, so a hidden name gives null and this throws.
	/// </summary>
	static Vector3 At (string name) => GameObject.Find (name).transform.position;

	[Fact]
	public void LevelStartPlacesThePlayerBehindTheFrozenObjective () {
		GamePlayUi ui = Play (3, 0);
		// The spawn points sit at (10,0,0), (20,0,0) and (30,0,0), and the player is expected to
		// stand on one of them.
		Assert.Contains (ui.PlayerSpawnPoints, point => point.transform.position.Equals (ui.playerObj.transform.position));
		Assert.False (GameObject.Find ("HealthText(Clone)").GetComponent<GUIText> ().enabled);
		Assert.False (GameObject.Find ("HealthText2").GetComponent<GUIText> ().enabled);
		Assert.Equal (0, Time.timeScale);
		Assert.True (ui.ObjectiveImage.gameObject.activeSelf);
		// The host never sets "Game Type", so the value 2 must come from the scene's own code.
		Assert.Equal (2, PlayerPrefs.GetInt ("Game Type"));
	}

	[Theory]
	[InlineData (1, "0,2")]
	[InlineData (2, "0,1,2")]
	[InlineData (3, "0,1,2")]
	[InlineData (4, "0,1,2,3")]
	[InlineData (5, "0,1,2,3,4")]
	[InlineData (6, "0,1,2,3,4")]
	[InlineData (7, "0,1,2,3,4,5")]
	[InlineData (8, "0,1,2,3,4,5")]
	[InlineData (9, "0,1,2,3,4,5,6")]
	[InlineData (10, "0,1,2,3,4,5,6")]
	[InlineData (12, "0,1,2,3,4,5,6")]
	public void EachLevelEnablesItsWaveSpawnerAndPickUps (int level, string pickUps) {
		GamePlayUi ui = Play (level, 0);
		// Levels above 10 are expected to be clamped: level 12 gives LevelSelected 10, only
		// WaveSpawner10 (index 9) active, and the same pick-ups as levels 9 and 10.
		int selected = System.Math.Min (level, 10);
		Assert.Equal (selected, PlayerPrefs.GetInt ("LevelSelected"));
		Assert.Equal (new[] { selected - 1 }, Enumerable.Range (0, 10).Where (n => ui.WaveSpawners [n].activeSelf));
		Assert.Equal (pickUps, string.Join (",", Enumerable.Range (0, 7).Where (n => ui.PickUps [n].activeSelf)));
	}

	[Fact]
	public void OkResumesShowsTheTutorialAndTypesTheObjective () {
		GamePlayUi ui = Play (4, 0, "wait1");
		// After about a second only "L" is shown, the first letter of ObjectiveString[3], "Level
		// 4: clear every wave".
		Assert.Equal ("L", ui.ObjectiveText.text);
		Program.Do ("OkPressed");
		Assert.Equal (1, Time.timeScale);
		Assert.False (ui.ObjectiveImage.gameObject.activeSelf);
		// The tutorial is expected to appear within 11 seconds of OK and to be gone a second
		// later, by which time the objective text is complete.
		Program.Do ("wait11");
		Assert.True (ui.toturial.activeSelf);
		Program.Do ("wait1");
		Assert.False (ui.toturial.activeSelf);
		Assert.Equal (ui.ObjectiveString [3], ui.ObjectiveText.text);
	}

	[Theory]
	[InlineData (2999, false, false)]
	[InlineData (3000, true, false)]
	[InlineData (4999, true, false)]
	[InlineData (5000, true, true)]
	public void HudShowsCoinsAndSellsFromThePrices (int coins, bool helper, bool laser) {
		GamePlayUi ui = Play (1, coins);
		Assert.Equal (coins.ToString (), ui.CoinsText.text);
		Assert.Equal (helper, ui.AssistanceBtn.interactable);
		Assert.Equal (laser, ui.LaserBtn.interactable);
	}

	[Fact]
	public void DeathShowsTheFailPanelAndFreezesOnce () {
		GamePlayUi ui = Play (1, 0, "OkPressed", "hit100");
		Assert.True (ui.LevelFailImage.gameObject.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Program.Do ("ResumePressed");
		// Taking a second hit after resuming leaves timeScale at 1, so the fail freeze happens
		// only once.
		Program.Do ("hit10");
		Assert.Equal (1, Time.timeScale);
	}

	[Theory]
	[InlineData ("SprintPressed", "SprintReleased", "sprintHold")]
	[InlineData ("GunChangePressed", "GunChangeReleased", "selectNextPress")]
	[InlineData ("GrenadePrssed", "grenadeReleased", "selectGrenPress")]
	[InlineData ("GrenadePrssed", "grenadeReleased", "grenadeHold")]
	[InlineData ("ReloadPrssed", "ReloadReleased", "reloadPress")]
	[InlineData ("CrouchPressed", "CrouchReleased", "crouchHold")]
	[InlineData ("ZoomPressed", "ZoomReleased", "zoomHold")]
	public void TouchButtonsSetAndClearTheInput (string press, string release, string flag) {
		// GrenadePrssed keeps the spelling of the method's name; a single press is expected to set
		// both selectGrenPress and grenadeHold.
		InputControl input = Play (1, 0, press).playerObj.GetComponent<InputControl> ();
		Assert.True ((bool)typeof (InputControl).GetField (flag).GetValue (input));
		Program.Do (release);
		Assert.False ((bool)typeof (InputControl).GetField (flag).GetValue (input));
	}

	[Fact]
	public void PauseAsksForAnAdAndFreezesUntilResume () {
		GamePlayUi ui = Play (1, 0, "OkPressed", "PausePressed");
		// A pause asks for ad 3, while a completed level asks for ad 2.
		Assert.Equal (3, AdsManager.instance.lastRequest);
		Assert.Equal (0, Time.timeScale);
		Assert.True (ui.PauseImage.gameObject.activeSelf);
		Program.Do ("ResumePressed");
		Assert.Equal (1, Time.timeScale);
		Assert.False (ui.PauseImage.gameObject.activeSelf);
	}

	[Theory]
	[InlineData ("RestartPressed", "GamePlay", 3)]
	[InlineData ("NextPressed", "GamePlay", 4)]
	[InlineData ("HomePressed", "MainMenu", 3)]
	public void SceneButtonsShowLoadingAndLoad (string button, string scene, int level) {
		GamePlayUi old = Play (3, 0);
		Program.Do (button);
		// old keeps the ui of the scene that was cleared, so its loading image can still be read
		// after the load.
		Assert.True (old.loadingImage.gameObject.activeSelf);
		Assert.Equal (scene, SceneManager.loadedScene);
		Assert.Equal (level, PlayerPrefs.GetInt ("LevelSelected"));
		// Only a GamePlay load runs Build, so only then is Program.ui a new ui with the spawner of
		// the selected level active; HomePressed leaves the old ui in place.
		Assert.Equal (scene == "GamePlay", Program.ui != old && Program.ui.WaveSpawners [level - 1].activeSelf);
	}

	[Theory]
	[InlineData (3, 3, 4)]
	[InlineData (2, 5, 5)]
	public void LevelCompleteUnlocksOnlyAfterTheHighestLevel (int level, int unlocked, int unlockedAfter) {
		GamePlayUi ui = Play (level, 0, "OkPressed");
		// Set after the first frame so it overrides what Load wrote: completing level 3 with 3
		// unlocked raises it to 4, while level 2 with 5 unlocked leaves it at 5.
		PlayerPrefs.SetInt ("LevelInfo", unlocked);
		Program.Do ("LevelComplete");
		Assert.True (ui.LevelCompleteImage.gameObject.activeSelf);
		Assert.Equal (unlockedAfter, PlayerPrefs.GetInt ("LevelInfo"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (2, AdsManager.instance.lastRequest);
		// Each Build adds a new LeaderBoardSubmit, so the count starts at 0 and this one
		// completion makes 1.
		Assert.Equal (1, LeaderBoardSubmit.Instance.scoresSubmitted);
	}

	[Fact]
	public void WildCardPanelSlidesUpThenBack () {
		Play (1, 0, "OkPressed", "WildCardPanelUpPressed", "wait1");
		// The card slides from -845 up to -550 within a second, and the button swaps to the shared
		// slider-down sprite.
		Assert.Equal (-550, At ("WildCardImage").y);
		Assert.Equal ("slider-down", GameObject.Find ("CardPanelBtn").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		Program.Do ("WildCardPanelUpPressed");
		Program.Do ("wait1");
		Assert.Equal (-845, At ("WildCardImage").y);
		Assert.Equal ("slider-arrow", GameObject.Find ("CardPanelBtn").GetComponent<UnityEngine.UI.Image> ().sprite.name);
	}

	[Fact]
	public void LaserStrikeCostsCoinsAndTheNextPressSendsItBack () {
		// A strike costs 5000: 11000 becomes 6000 and then 1000, while the laser moves from z 107
		// to 17 and back.
		GamePlayUi ui = Play (1, 11000, "OkPressed", "LaserBtnPressed", "wait5");
		Assert.Equal (17, At ("Laser").z);
		Assert.Equal ("6000", ui.CoinsText.text);
		Program.Do ("LaserBtnPressed");
		Program.Do ("wait5");
		Assert.Equal (107, At ("Laser").z);
		Assert.Equal ("1000", ui.CoinsText.text);
	}

	[Fact]
	public void HelperSoldiersStackAtTheSpawnPointWhileCoinsLast () {
		// Helpers cost 3000: two purchases leave 500, so the third press lands on a button that is
		// not interactable and is ignored.
		GamePlayUi ui = Play (1, 6500, "OkPressed", "AssistanceBtnPressed", "AssistanceBtnPressed", "AssistanceBtnPressed");
		GameObject[] soldiers = Engine.objects.Where (go => go.name == "Assistance(Clone)").ToArray ();
		Assert.Equal (2, soldiers.Length);
		Assert.All (soldiers, soldier => Assert.Equal (At ("AssistantSpawnPoint"), soldier.transform.position));
		Assert.True (soldiers [0].activeSelf && ui.HelpArrivedText.activeSelf);
		Assert.Equal ("500", ui.CoinsText.text);
	}

	[Fact]
	public void ButtonsPlayTheClick () {
		// PlayClick is itself a public GamePlayUi method, so two presses make two plays.
		Play (1, 0, "PlayClick", "OkPressed");
		Assert.Equal (2, SoundManager.instance.ButtonClickSound.played);
	}

	[Fact]
	public void AnimationEventHidesTheHelpText () {
		// HIDETEXT reaches the HIDETHIS component through SendMessage, as an animation event
		// would.
		GamePlayUi ui = Play (1, 3000, "AssistanceBtnPressed", "HIDETEXT");
		Assert.False (ui.HelpArrivedText.activeSelf);
	}
}
