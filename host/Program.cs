// The host: plays the engine's part for the GamePlay scene on the stand-in engine (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the GamePlay scene by hand, turns words into button clicks, waits and hits, and prints
/// one line of state after each word; the tests call Load and Do directly and read ui.
/// </summary>
public static class Program {

	/// <summary>
	/// Each frame the host runs is 1/50 of a second before Time.timeScale scales it.
	/// </summary>
	const int FramesPerSecond = 50;
	public static GamePlayUi ui;
	static Dictionary<string, Button> buttons;
	/// <summary>
	/// scene lists the objects Build made before any frame could add clones; hidden holds the
	/// objects made inactive, and State reports which of them are active now.
	/// </summary>
	static List<GameObject> scene, hidden;

	/// <summary>
	/// args[0] is the level, args[1] the coins and the rest are words for Do; for "3 0 OkPressed
	/// wait2" it prints the state at start, after OkPressed and after wait2.
	/// </summary>
	static void Main (string[] args) {
		Load (int.Parse (args [0]), int.Parse (args [1]));
		Console.WriteLine ("start: " + State ());
		foreach (string word in args.Skip (2)) {
			Do (word);
			Console.WriteLine (word + ": " + State ());
		}
	}

	/// <summary>
	/// The prefs are set before Build, so the Start methods that Build's frame runs read the level
	/// and coins passed in.
	/// </summary>
	public static void Load (int level, int coins) {
		PlayerPrefs.SetInt ("LevelSelected", level);
		PlayerPrefs.SetInt ("LevelInfo", level);
		PlayerPrefs.SetInt ("CoinsEarned", coins);
		Build ();
	}

	// Loads the GamePlay scene: its objects as the scene file would hold them, then one frame.
	public static void Build () {
		// LoadScene clears the engine's objects and routines first, so the objects made below are
		// the whole scene.
		SceneManager.LoadScene ("GamePlay");
		hidden = new List<GameObject> ();
		GameObject services = Make ("Services");
		services.AddComponent<AdsManager> ();
		services.AddComponent<LeaderBoardSubmit> ();
		services.AddComponent<SoundManager> ().ButtonClickSound = services.AddComponent<AudioSource> ();
		GameObject player = Make ("FPS Player");
		player.AddComponent<InputControl> ();
		player.AddComponent<FPSPlayer> ().hitPoints = 100;
		Add<GUIText> ("HealthText(Clone)");
		Add<GUIText> ("HealthText2");
		// A single sprite named slider-arrow is shared by the card button's Image and the
		// slider-arrow renderer.
		Add<Image> ("CardPanelBtn").sprite = Add<SpriteRenderer> ("slider-arrow").sprite = new Sprite { name = "slider-arrow" };
		Add<SpriteRenderer> ("slider-down").sprite = new Sprite { name = "slider-down" };
		Make ("WildCardImage", true, new Vector3 (0, -845, 0));
		Make ("Laser", true, new Vector3 (0, 60, 107));
		Make ("AssistantSpawnPoint", true, new Vector3 (5, 0, 20));

		ui = Add<GamePlayUi> ("GamePlayUi");
		ui.playerObj = player;
		ui.PauseImage = Add<Image> ("PauseImage", false);
		ui.LevelCompleteImage = Add<Image> ("LevelCompleteImage", false);
		ui.LevelFailImage = Add<Image> ("LevelFailImage", false);
		ui.ObjectiveImage = Add<Image> ("ObjectiveImage", false);
		ui.loadingImage = Add<Image> ("loadingImage", false);
		ui.ObjectiveText = Add<Text> ("ObjectiveText");
		ui.CoinsText = Add<Text> ("CoinsText");
		// WaveSpawner1 to 10 and PickUp0 to 6 start inactive; the spawn points sit at x 10, 20 and
		// 30.
		ui.WaveSpawners = Enumerable.Range (1, 10).Select (n => Make ("WaveSpawner" + n, false)).ToArray ();
		ui.PickUps = Enumerable.Range (0, 7).Select (n => Make ("PickUp" + n, false)).ToArray ();
		ui.PlayerSpawnPoints = Enumerable.Range (1, 3).Select (n => Make ("SpawnPoint" + n, true, new Vector3 (n * 10, 0, 0))).ToArray ();
		ui.ObjectiveString = Enumerable.Range (1, 10).Select (n => "Level " + n + ": clear every wave").ToArray ();
		ui.Assistance = Make ("Assistance", false);
		ui.toturial = Make ("toturial", false);
		ui.HelpArrivedText = Add<HIDETHIS> ("HelpArrivedText", false).gameObject;
		// LevelComplete gets no button, so Do calls it directly; two public methods with one name
		// would make ToDictionary throw.
		buttons = typeof (GamePlayUi).GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where (method => method.Name != "LevelComplete")
			.ToDictionary (method => method.Name, method => {
				Button button = Add<Button> (method.Name);
				// The lambda reads the static ui at click time, so it always targets the ui of the
				// latest Build.
				button.onClick = () => method.Invoke (ui, null);
				return button;
			});
		ui.LaserBtn = buttons ["LaserBtnPressed"];
		ui.AssistanceBtn = buttons ["AssistanceBtnPressed"];
		// Taken before the first frame, so clones added later stay out of State's named lookups.
		scene = Engine.objects.ToList ();
		Engine.Frame (1f / FramesPerSecond);
	}

	static GameObject Make (string name, bool active = true, Vector3 position = default) {
		GameObject go = new GameObject (name);
		go.transform.position = position;
		go.SetActive (active);
		if (!active)
			hidden.Add (go);
		return go;
	}

	static T Add<T> (string name, bool active = true) where T : Component, new () => Make (name, active).AddComponent<T> ();

	// Takes one word, then runs one frame, or builds the GamePlay scene anew once it is loaded.
	public static void Do (string word) {
		// For "wait2" the loop runs 99 frames (100 down to 2), and the frame at the end of Do
		// makes 100, which is two seconds at timeScale 1.
		if (word.StartsWith ("wait"))
			for (int frame = int.Parse (word.Substring (4)) * FramesPerSecond; frame > 1; frame--)
				Engine.Frame (1f / FramesPerSecond);
		else if (word.StartsWith ("hit"))
			ui.playerObj.GetComponent<FPSPlayer> ().hitPoints -= int.Parse (word.Substring (3));
		else if (word == "HIDETEXT")
			ui.HelpArrivedText.SendMessage (word);
		else if (word == "LevelComplete")
			ui.LevelComplete ();
		else
			buttons [word].Click ();
		// A scene button may have called LoadScene, which empties the objects: GamePlay is then
		// rebuilt and Build's own frame stands in for this one, while any other scene just gets a
		// frame with no objects.
		if (Engine.objects.Count == 0 && SceneManager.loadedScene == "GamePlay")
			Build ();
		else
			Engine.Frame (1f / FramesPerSecond);
	}

	static string State () {
		InputControl input = ui.playerObj.GetComponent<InputControl> ();
		// First throws if no built object has that name.
		GameObject named (string name) => scene.First (go => go.name == name);
		return string.Join (" | ",
			"time " + Time.timeScale + ", coins " + ui.CoinsText.text,
			"on: " + string.Join (" ", hidden.Where (go => go.activeSelf).Select (go => go.name)),
			"helper " + (ui.AssistanceBtn.interactable ? "live" : "off") + ", laser " + (ui.LaserBtn.interactable ? "live" : "off") + " at z " + named ("Laser").transform.position.z,
			"input: " + string.Join (" ", typeof (InputControl).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where (flag => (bool)flag.GetValue (input)).Select (flag => flag.Name)),
			"objective \"" + ui.ObjectiveText.text + "\"",
			"card y " + named ("WildCardImage").transform.position.y + " " + named ("CardPanelBtn").GetComponent<Image> ().sprite.name,
			"soldiers at: " + string.Join (" ", Engine.objects.Where (go => go.name == "Assistance(Clone)").Select (go => go.transform.position)),
			"scene " + SceneManager.loadedScene + ", LevelSelected " + PlayerPrefs.GetInt ("LevelSelected") + ", LevelInfo " + PlayerPrefs.GetInt ("LevelInfo"),
			"ad " + AdsManager.instance.lastRequest + ", scores " + LeaderBoardSubmit.Instance.scoresSubmitted + ", clicks " + SoundManager.instance.ButtonClickSound.played);
	}
}
