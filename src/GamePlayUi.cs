/*
 * Runs the in-level UI: at scene start it puts the player at a random spawn point, freezes time,
 * caps the selected level at 10, and turns on that level's wave spawner and pickups. PlayerPrefs
 * carries the state shared with other scenes: "LevelSelected" picks the level, "LevelInfo" is
 * raised on completion, and "CoinsEarned" is read every Update to enable the paid buttons and is
 * reduced when they are used. Button handlers set flags on the player's InputControl or toggle
 * panels, with timeScale stopped by the pause, fail and complete panels and restarted by OkPressed
 * or ResumePressed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GamePlayUi : MonoBehaviour {

	public Image PauseImage, LevelCompleteImage, LevelFailImage, ObjectiveImage , loadingImage;
	public Text ObjectiveText, BulletText, PlayerHealth, CoinsText;
    /// <summary>
    /// Cached from playerObj in Start; only the gun-change handlers use it, the other input
    /// handlers look the player up by name instead.
    /// </summary>
    private InputControl InputComponent;
    public GameObject playerObj;
	/// <summary>
	/// panelCounter and LaserCount are two-state toggles (0 or 1) flipped by the wild-card panel
	/// and laser handlers.
	/// </summary>
	private int i, panelCounter, LaserCount;
	public GameObject[] WaveSpawners;
	public GameObject Points, Assistance;
	public Button LaserBtn, AssistanceBtn;
	public string[] ObjectiveString;
	private bool isEmpty = true, isAlive = true;


	public GameObject[] PlayerSpawnPoints;
	public GameObject[] PickUps;
	public GameObject toturial;
	public GameObject HelpArrivedText;

	private void Start () {

		// GameObject.Find returns null when no object has this exact name, so both objects must
		// exist in the scene or this line throws.
		GameObject.Find ("HealthText(Clone)").GetComponent<GUIText> ().enabled = false;
		GameObject.Find ("HealthText2").GetComponent<GUIText> ().enabled = false;

		// The int overload of Random.Range excludes the upper bound, so rand is a valid index into
		// PlayerSpawnPoints, e.g. 0 to 3 for four points.
		int rand = Random.Range (0, PlayerSpawnPoints.Length);

		playerObj.transform.position = PlayerSpawnPoints [rand].transform.position;
		playerObj.transform.rotation = PlayerSpawnPoints [rand].transform.rotation;


		// Time stays frozen while the objective panel shows; OkPressed sets timeScale back to 1.
		Time.timeScale = 0;
		PlayerPrefs.SetInt ("Game Type", 2);

        // A stored value above 10 is written back as 10, e.g. 12 becomes 10, so the array indexing
        // below stays within ten levels.
        if (PlayerPrefs.GetInt("LevelSelected") > 10)
        {
            PlayerPrefs.SetInt("LevelSelected", 10);
        }

        ObjectiveImage.gameObject.SetActive(true);
        StartCoroutine (ObjectiveTextShow ());
        InputComponent = playerObj.GetComponent<InputControl>();//Getting FPSInput Component For Buttton Pressed
        // The level number is 1-based, so level 1 enables WaveSpawners[0]; a value of 0 or less
        // would give a negative index.
        WaveSpawners[PlayerPrefs.GetInt ("LevelSelected") - 1].SetActive (true);


		// Each level enables a growing set of pickups: levels 1 gets indices 0 and 2, levels 2 and
		// 3 add 1, 4 adds 3, 5 and 6 add 4, 7 and 8 add 5, and 9 and 10 add 6.
		if (PlayerPrefs.GetInt ("LevelSelected") == 1) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);

		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 2) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);


		} 
		if (PlayerPrefs.GetInt ("LevelSelected") == 3) {

			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);

		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 4) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 5) {

			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 6) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);

		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 7) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);
			PickUps [5].SetActive (true);

		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 8) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);
			PickUps [5].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 9) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);
			PickUps [5].SetActive (true);
			PickUps [6].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("LevelSelected") == 10) {
			PickUps [2].SetActive (true);
			PickUps [0].SetActive (true);
			PickUps [1].SetActive (true);
			PickUps [3].SetActive (true);
			PickUps [4].SetActive (true);
			PickUps [5].SetActive (true);
			PickUps [6].SetActive (true);
			
		}

	}

	/// <summary>
	/// Called by name through Invoke in OkPressed, so renaming it requires changing that string
	/// too.
	/// </summary>
	private void totorialOff () {

		toturial.SetActive (false); 
	}

	IEnumerator ObjectiveTextShow () {
		// It reads "LevelSelected", which is 1-based. It appends one letter
		// every 0.05 s of scaled time, so it stalls while timeScale is 0.
		foreach (char letter in ObjectiveString[PlayerPrefs.GetInt("LevelSelected") - 1].ToCharArray()) 
		{
			ObjectiveText.text += letter;
			yield return new WaitForSeconds (0.05f);
		}
	}

	void Update () {
		// Polled every frame so the label and the two paid buttons follow any change to the stored
		// coin count.
		CoinsText.text = PlayerPrefs.GetInt ("CoinsEarned").ToString ();

		// With 4000 coins the assistance button (3000) is enabled and the laser button (5000) is
		// not.
		if (PlayerPrefs.GetInt ("CoinsEarned") >= 3000) {
			AssistanceBtn.interactable = true;
		} else 
			AssistanceBtn.interactable = false;


		if (PlayerPrefs.GetInt ("CoinsEarned") >= 5000) {
			LaserBtn.interactable = true;
		} else
			LaserBtn.interactable = false;



		// isAlive is cleared on the first death frame, so the fail panel and the pause happen only once.
		if (playerObj.GetComponent<FPSPlayer>().hitPoints <= 0 && isAlive) {

			isAlive = false;
			LevelFailImage.gameObject.SetActive (true);
			Time.timeScale = 0;

		}
	}

	public void SprintPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        // Sets a hold flag that stays true until SprintReleased clears it, so both handlers must
        // be wired to the button's press and release events.
        GameObject.Find("FPS Player").GetComponent<InputControl>().sprintHold = true;

    }


	public void SprintReleased()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().sprintHold = false;

    }

    public void GunChangePressed()
    {
        InputComponent.selectNextPress = true;
        SoundManager.instance.OnButtonPressedSound();
    }
    public void GunChangeReleased()
    {

        InputComponent.selectNextPress = false;
        SoundManager.instance.OnButtonPressedSound();
    }

	public void GrenadePrssed()
	{
        SoundManager.instance.OnButtonPressedSound();
        // Sets both grenade flags together; grenadeReleased clears the same two.
        GameObject.Find("FPS Player").GetComponent<InputControl>().selectGrenPress = true;
        GameObject.Find("FPS Player").GetComponent<InputControl>().grenadeHold = true;

    }

	public void grenadeReleased()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().grenadeHold = false;
        GameObject.Find("FPS Player").GetComponent<InputControl>().selectGrenPress = false;
    }



	public void ReloadPrssed()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().reloadPress = true;

    }

	public void ReloadReleased()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().reloadPress = false;
    }

	public void CrouchPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().crouchHold = true;
        
    }

	public void CrouchReleased()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().crouchHold = false;
    }

	public void ZoomPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().zoomHold = true;
    }

	public void ZoomReleased()
	{
        SoundManager.instance.OnButtonPressedSound();
        GameObject.Find("FPS Player").GetComponent<InputControl>().zoomHold = false;
    }

	public void PausePressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        // Time is frozen after the ad call; ResumePressed restores timeScale to 1.
        AdsManager.instance.ShowThisSceneAds(3);
        Time.timeScale = 0;
		PauseImage.gameObject.SetActive (true);
        
	}
	public void ResumePressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        Time.timeScale = 1;
		PauseImage.gameObject.SetActive (false);
        
    }
	public void RestartPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        loadingImage.gameObject.SetActive (true);
		// timeScale is reset before loading because it persists across scene loads.
		Time.timeScale = 1;
		SceneManager.LoadScene ("GamePlay");

        

	}
	public void NextPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        loadingImage.gameObject.SetActive (true);
		// Advances the level by one; the next scene's Start caps it at 10 and freezes time again.
		PlayerPrefs.SetInt ("LevelSelected", PlayerPrefs.GetInt ("LevelSelected") + 1);
		SceneManager.LoadScene ("GamePlay");

	}
	public void HomePressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        loadingImage.gameObject.SetActive (true);
		SceneManager.LoadScene ("MainMenu");
        
    }
	public void OkPressed()
	{
        SoundManager.instance.OnButtonPressedSound();
        Time.timeScale = 1;
		toturial.SetActive(true); 
		// Invoke uses scaled time, and timeScale was set to 1 just before, so the tutorial hides
		// 12 seconds later.
		Invoke("totorialOff",12f);
        ObjectiveImage.gameObject.SetActive(false);
    }

	public void LevelComplete()
	{  

		LevelCompleteImage.gameObject.SetActive (true);

		// LevelInfo only rises when the level just finished equals it, e.g. finishing level 4 with
		// LevelInfo 4 sets it to 5, while replaying level 2 leaves it unchanged.
		if (PlayerPrefs.GetInt ("LevelSelected") == PlayerPrefs.GetInt("LevelInfo")) {

			PlayerPrefs.SetInt ("LevelInfo", PlayerPrefs.GetInt("LevelInfo") + 1);

		}


		Time.timeScale = 0;

		AdsManager.instance.ShowThisSceneAds(2);



        LeaderBoardSubmit.Instance._SubmitScoreLevelCompleted();
    }


	public void WildCardPanelUpPressed()
	{
        SoundManager.instance.OnButtonPressedSound();

		// State 0 shows the down-arrow sprite and slides the panel up to local y -550; state 1
		// restores the arrow sprite and slides it back to -845, each over 0.5 s.
		if (panelCounter == 0) {
			GameObject.Find ("CardPanelBtn").GetComponent<Image> ().sprite = GameObject.Find ("slider-down").GetComponent<SpriteRenderer>().sprite;
			iTween.MoveTo (GameObject.Find ("WildCardImage"), iTween.Hash ("y", -550.0f, "easetype", iTween.EaseType.easeOutBounce, "time", 0.5f, "islocal", true));
			panelCounter = 1;
		} else if (panelCounter == 1) {
			GameObject.Find ("CardPanelBtn").GetComponent<Image> ().sprite = GameObject.Find ("slider-arrow").GetComponent<SpriteRenderer>().sprite;
			iTween.MoveTo (GameObject.Find ("WildCardImage"), iTween.Hash ("y", -845.0f, "easetype", iTween.EaseType.easeOutBounce, "time", 0.5f, "islocal", true));
			panelCounter = 0;
		}
		


	}


	public void LaserBtnPressed() {
        SoundManager.instance.OnButtonPressedSound();
        // Alternates the Laser object's local z between 17 and 107 with a 5-second linear move on
        // each press.
        if (LaserCount == 0) {
			iTween.MoveTo (GameObject.Find ("Laser"), iTween.Hash ("z", 17, "time", 5, "easetype", iTween.EaseType.linear, "islocal", true));
			LaserCount = 1;
		} else if (LaserCount == 1) {
			iTween.MoveTo (GameObject.Find ("Laser"), iTween.Hash ("z", 107, "time", 5, "easetype", iTween.EaseType.linear, "islocal",true));
			LaserCount = 0;
		
		
		}


		// 5000 coins are deducted on every press, in either direction; Update then disables the
		// button if fewer than 5000 remain.
		PlayerPrefs.SetInt ("CoinsEarned", PlayerPrefs.GetInt ("CoinsEarned") - 5000);

	}


	public void AssistanceBtnPressed () {

        SoundManager.instance.OnButtonPressedSound();
		// Each press spawns a new copy of the Assistance object, activated because the template
		// may be inactive.
		GameObject DeploySoldier = GameObject.Instantiate (Assistance);
		DeploySoldier.gameObject.SetActive (true);
		DeploySoldier.transform.position = GameObject.Find ("AssistantSpawnPoint").transform.position;
		// 3000 coins are deducted per soldier; Update disables the button once fewer than 3000
		// remain.
		PlayerPrefs.SetInt ("CoinsEarned", PlayerPrefs.GetInt ("CoinsEarned") - 3000);
		DeploySoldier.transform.position = GameObject.Find ("AssistantSpawnPoint").transform.position;
		
		HelpArrivedText.SetActive (true);


	}



	public void PlayClick()
    {
        SoundManager.instance.OnButtonPressedSound();
    }
}
