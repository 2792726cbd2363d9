using UnityEngine;
using System.Collections;

public class MissionComplete : MonoBehaviour {
	public GameObject confirmMenu; //menu for sure confirming of starting new mission
	public GameObject confirmMenuSprites; //transparnet screen with arrows on which new mission should be started
	public GameObject underline; //brushstroke effect under Mission x button
	public GameObject myMissionControl; //mission control
	public GameObject myMissionGUI; //mission GUI
	public GameObject missionFinishMenu; //screen with infromation about mission results
	public GameObject missionPauseButton; //mission pause button
	public GameObject missionPauseMenu; //mission pause menu(GUI)
	public GameObject missionPauseSprites; //transparnet screen for showing mission pause menu
	public GameObject missionGameMenu; //GUI, which should not be available in Mission x menu
	public GameObject restartButton; //button for restart mission
	public GameObject restartButtonSprite; //sprite for restart button
	public GameObject missionStatus; //text, containing information about mission result
	public GameObject missionShipsDestroyedText; //ships destroyed
	public GameObject missionTorpedaLaunchedText; //torpedoes launched
	public GameObject missionAccuracyText; //overall accuracy
	public GameObject missionRepeatButtonText; //text in UNITY, which tells, what's the button for
	public GameObject missionLeaveButtonText; //description tips under buttons menu, which shows what the button is about
	public float missionShipsDestroyed; //mission ships destroyed 
	public float missionTorpedaLaunched; //torpedoes launched
	public float missionAccuracy; //overall accuracy
	public GUIText repeatButtonText; //text for repeat button, which depends on language
	public GUIText exitButtonText; //text for exit button, which depends on language
	public GameObject loadingImage; //loading screen image

	/// <summary>
	/// "noLevelName" marks that no target scene has been chosen yet.
	/// </summary>
	string del = "noLevelName"; //level delegate - variable, which store level name to make sure menu will surely wait for clean up "noLevelName" if not used
	public string missionEndText = string.Empty;

	/// <summary>
	/// The result screen shows itself at start, hides the in-mission GUI and fills the result texts
	/// once.
	/// </summary>
	void Start () { //this scene is made with the reason to populate them with some informative data
		repeatButtonText.text = Syladex.Localization.GetString("pauseMenuRestartButton");
		exitButtonText.text = Syladex.Localization.GetString("pauseMenuExitButton");
		underline.SetActive(true); //set brush stroke under Mission x button
		missionFinishMenu.SetActive(true); //set information screen visible
		missionPauseButton.SetActive(false); //hide normal GUI
		missionPauseMenu.SetActive(false); //hide normal GUI
		missionPauseSprites.SetActive(false); //hide background transparent screen
		missionGameMenu.SetActive(false); //hide GUI, which shouldn't be there
		GetMissionData(); //get information about accuracy, ships destroyed and etc
		ShowMissionData(); //fill GUI container with information
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)){ //mouse control under Mission x menu
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit)){
				
				if (hit.collider.gameObject.name == "RestartMissionButton") { //restart button pressed
					// The target scene is set only while no ConfirmMenu clone exists; otherwise
					// del keeps its previous value.
					if (!GameObject.Find("ConfirmMenu(Clone)")) { //trying to press it twice
						del = "Mission";
					}
					underline.SetActive(false);
					missionFinishMenu.SetActive(false);
					missionPauseButton.SetActive(false);
					missionPauseMenu.SetActive(false);
					missionPauseSprites.SetActive(false);
					missionGameMenu.SetActive(false);
					// Every child of this object is hidden so that only the loading image stays on
					// screen.
					foreach (Transform child in this.transform) {
						child.gameObject.SetActive(false);
					}
					// Find returns null when the health GUI is inactive or absent, and the catch
					// swallows the resulting exception.
					try { GameObject.Find("GUI_platform_health").SetActive(false); }
					catch { print("platform health not active"); }
					StartCoroutine(LoadScene(del));
				}
				if (hit.collider.gameObject.name == "FinishMissionButton") { //finish mission button pressed
					if (!GameObject.Find("ConfirmMenu(Clone)")) { //trying to press it twice
						del = "MainMenu";
					}
					underline.SetActive(false);
					missionFinishMenu.SetActive(false);
					missionPauseButton.SetActive(false);
					missionPauseMenu.SetActive(false);
					missionPauseSprites.SetActive(false);
					missionGameMenu.SetActive(false);
					foreach (Transform child in this.transform) {
						child.gameObject.SetActive(false);
					}
					try { GameObject.Find("GUI_platform_health").SetActive(false); }
					catch { print("platform health not active"); }
					StartCoroutine(LoadScene(del));
				}
			}
		}
	}

	void GetMissionData() { //get information about eegarding to mission results
		if (myMissionControl.GetComponent<MissionControl>().missionStatus == MissionControl.MissionStatus.completed) {
			missionEndText = Syladex.Localization.GetString("missionCompletedHeaderPositive");
		}
		
		// The restart button is enabled only on failure, so a completed mission offers exit only.
		if (myMissionControl.GetComponent<MissionControl>().missionStatus == MissionControl.MissionStatus.failed) {
			missionEndText = Syladex.Localization.GetString("missionCompletedHeaderNegative");
			restartButton.SetActive(true);
			restartButtonSprite.SetActive(true);
		}

		missionShipsDestroyed = myMissionControl.GetComponent<MissionControl>().shipsDestroyed;
		missionTorpedaLaunched = myMissionGUI.GetComponent<MissionGUIControl>().launchedTorpedasCount;
		// Both counts are floats, so 0/0 gives NaN and is shown as 0% accuracy; any other value
		// divided by 0 gives infinity, which the cap below turns into 100.
		if (!float.IsNaN(missionShipsDestroyed / missionTorpedaLaunched)) {
			missionAccuracy = 100 * (missionShipsDestroyed / missionTorpedaLaunched);
		}
		if (float.IsNaN(missionShipsDestroyed / missionTorpedaLaunched)) {
			missionAccuracy = 0;
		}
		// Accuracy is capped at 100, for example 3 ships with 2 torpedoes would be 150%.
		if (missionAccuracy > 100) {
			missionAccuracy = 100;
		}
	}

	void ShowMissionData() { //show data, gathered by GetMissionData() to GUIText containers
		string missionStatusString = missionEndText;
		missionStatus.GetComponent<GUIText>().text = missionStatusString;
		// Enabling AutoType after the text is assigned starts its typing effect on the new text.
		missionStatus.GetComponent<AutoType>().enabled = true;
		string missionShipsDestroyedString = Syladex.Localization.GetString("missionCompletedShipsDestroyed") + missionShipsDestroyed.ToString();
		missionShipsDestroyedText.GetComponent<GUIText>().text = missionShipsDestroyedString;
		missionShipsDestroyedText.GetComponent<AutoType>().enabled = true;
		string missionTorpedaLaunchedString = Syladex.Localization.GetString("missionCompletedTorpedasLaunched") + missionTorpedaLaunched.ToString();
		missionTorpedaLaunchedText.GetComponent<GUIText>().text = missionTorpedaLaunchedString;
		missionTorpedaLaunchedText.GetComponent<AutoType>().enabled = true;
		// The percentage is truncated, not rounded, so 66.7 is shown as 66%.
		int missionAccuracyToString = (int) missionAccuracy;
		string missionAccuracyString = Syladex.Localization.GetString("missionCompletedAccuracy") + missionAccuracyToString.ToString() + "%";
		missionAccuracyText.GetComponent<GUIText>().text = missionAccuracyString;
		missionAccuracyText.GetComponent<AutoType>().enabled = true;

	}
	/// <summary>
	/// Not called anywhere in the code shown; it loads the chosen level only when Yes is clicked
	/// and a level name has been set.
	/// </summary>
	void ConfirmMenu(string levelName) { //inactive function
		if (levelName != "noLevelName") {
			confirmMenuSprites.SetActive(true); //show transparent menu which shows to sides
			if(Input.GetMouseButtonDown(0)){ //waiting for player to choose yes and left, no and right
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray,out hit)){
					
					if (hit.collider.gameObject.name == "Yes") { 
						print ("level loaded");
						// Time scale is restored before loading because the mission may have been
						// paused.
						Time.timeScale = 1f;
						StartCoroutine(LoadScene(levelName));
					}
				}
			}
		}
	}

	IEnumerator LoadScene(string sceneName) { //loading level, launched from buttons
		// Shows the loading image for two seconds before switching to the named scene.
		loadingImage.SetActive(true);
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(sceneName);
	}

	

}
