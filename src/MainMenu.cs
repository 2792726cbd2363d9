using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public GameObject MenuGround; //game stage
	public GameObject FrameGround; //transparent screen for showing ui menu
	public GameObject FirstMenu; //basic menu
	public GameObject ClassicMenu; //classic mission type menu
	public GameObject[] ShipsFighted; //ships fighted
	public GameObject Instruction; //instructions
	public GameObject SlideSound; //sound played when frames change
	public GameObject WorldMap; //world map menu, actual career game menu
	public GameObject MissionBriefing; // mission screen
	public GameObject ExitMenu; //exit menu
	public GameObject crossLevelControl; //controls exchange between positions, stats, e.t.c.
	public GameObject loadingScreen;//loading screen image to be shown at loading
	public int missionIndex; //index of the mission for career mode

	/// <summary>
	/// X positions of the frame when shown and when slid aside.
	/// </summary>
	Vector3 FrameZeroPosition = new Vector3(0.25f, 0f, -1f);
	Vector3 FrameChangePosition = new Vector3(-3.85f, 0f, -1f);

	void Start () {
		Screen.fullScreen = true;
		// When both back-animation flags are set, two ChangeFrame coroutines run and the classic
		// menu, started last, ends up shown; only when neither flag is set does the first menu
		// open.
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation == true){
			HideAllMenu();
			StartCoroutine(ChangeFrame(WorldMap));
		}
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation == true){
			HideAllMenu();
			StartCoroutine(ChangeFrame(ClassicMenu));
		}
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation == false && crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation == false) {
			HideAllMenu();
			StartCoroutine(ChangeFrame(FirstMenu));
		}
	}

	/// <summary>
	/// Resets the career progress keys; rank and ships destroyed restart at 1, not 0.
	/// </summary>
	void ClearStats() { //clearing stats in career mode
		PlayerPrefs.SetInt("playerRank", 1);
		PlayerPrefs.SetInt("playerEnemyShipsDestroyed", 1);
		PlayerPrefs.SetInt("playerMissionsCompleted", 0);
		PlayerPrefs.DeleteKey("worldMapInfo");
		PlayerPrefs.DeleteKey("worldMapPositions");
		PlayerPrefs.DeleteKey("worldMapMissionDaytime");
		PlayerPrefs.DeleteKey("worldMapMissionObstacles");
	}

	void Update () {
		// Sound is re-applied every frame from the soundOn preference; any other stored value
		// leaves the pause state unchanged.
		if (PlayerPrefs.GetInt("soundOn") == 1) {
			AudioListener.pause = false;
		}
		if (PlayerPrefs.GetInt("soundOn") == 0) {
			AudioListener.pause = true;
		}
		// Escape is resolved by which back button or menu object is currently active, checked in
		// this order; GameObject.Find only sees active objects, so hidden menus are skipped.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GameObject.Find("BackToMainMenu")) {
				StartCoroutine(ChangeFrame(FirstMenu));
			}
			else if (GameObject.Find("BackToWorldMap")) {
				StartCoroutine(ChangeFrame(WorldMap));
			}
			else if (GameObject.Find("ExitMenu")) {
				FirstMenu.SetActive(true);
				ExitMenu.SetActive(false);
			}
			else if (!GameObject.Find("RankUp")) {
				if (GameObject.Find("MainMenu")) {
					FirstMenu.SetActive(false);
					ExitMenu.SetActive(true);
				}
			}
		}
		Control ();

		if(Input.GetKeyDown(KeyCode.F1)) {
			StartCoroutine(ChangeFrame(FirstMenu));
		}
		if(Input.GetKeyDown(KeyCode.F2)) {
			StartCoroutine(ChangeFrame(ClassicMenu));
		}
		if(Input.GetKeyDown(KeyCode.F3)) {
			StartCoroutine(ChangeFrame(Instruction));
		}
	}

	void Control() { //recognizing of UNITY buttons screen taps

		// Buttons are matched by the exact name of the collider hit, so renaming a scene object
		// silently disables its button.
		if (Input.GetMouseButtonDown(0)) { 
			Ray ray = GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit)) {
				if (hit.collider.gameObject.name == "ClassicGameButton") { //classic game mode
					StartCoroutine(ChangeFrame(ClassicMenu));
					ShowClassicRecord();
				}
				if (hit.collider.gameObject.name == "InstructionButton") { //instructions
					StartCoroutine(ChangeFrame(Instruction));
				}
				if (hit.collider.gameObject.name == "BackToMainMenu") { //back to main menu
					StartCoroutine(ChangeFrame(FirstMenu));
				}
				if (hit.collider.gameObject.name == "BackToWorldMap") { //back to career mode menu from mission briefing
					StartCoroutine(ChangeFrame(WorldMap));
				}
				// Classic mode always uses 10 ships, 10 torpedoes, medium ships only, daytime and
				// no mines or icebergs; these values are handed to the Mission scene through
				// CrossLevelControl.
				if (hit.collider.gameObject.name == "StartClassicGameButton") { //start classic mode
					//these are settings for classic mode
					crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.classic;
					crossLevelControl.GetComponent<CrossLevelControl>().shipsToDestroy = 10;
					crossLevelControl.GetComponent<CrossLevelControl>().torpedaAmmount = 10;
					crossLevelControl.GetComponent<CrossLevelControl>().allowLight = false;
					crossLevelControl.GetComponent<CrossLevelControl>().allowMedium = true;
					crossLevelControl.GetComponent<CrossLevelControl>().allowHeavy = false;
					crossLevelControl.GetComponent<CrossLevelControl>().isNight = false;
					crossLevelControl.GetComponent<CrossLevelControl>().hasMines = false;
					crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
					FrameGround.SetActive(false);
					loadingScreen.SetActive(true);
					StartCoroutine(LoadGameScene());
				}
				if (hit.collider.gameObject.name == "CareerButton") { //enter career game mode 
					StartCoroutine(ChangeFrame(WorldMap));
				}
				// Career mission markers are instantiated prefabs, hence the "(Clone)" suffix in
				// the matched name.
				if (hit.collider.gameObject.name == "GenericWorldMission(Clone)") { //at career menu, clicked on realistic mission
					hit.collider.gameObject.GetComponent<GenericMissionControl>().SendMissionData(); //sended data to mission briefing
					StartCoroutine(ChangeFrame(MissionBriefing));
				}
				if (hit.collider.gameObject.name == "StartMission") { //at mission briefing, clicked on starting mission button
					FrameGround.SetActive(false);
					loadingScreen.SetActive(true);
					StartCoroutine(LoadGameScene());
				}
				if (hit.collider.gameObject.name == "ExitMenuYes") { //on exit menu, clicked on yes
					Application.Quit ();
				}
				if (hit.collider.gameObject.name == "ExitMenuNo") { //on exit menu, clicked on no
					FirstMenu.SetActive(true);
					ExitMenu.SetActive(false);
				}
			}
		}
	}

	IEnumerator LoadGameScene() { //load mission scene
		// Two one-second waits keep the loading screen up for two seconds before the Mission scene
		// is loaded.
		yield return new WaitForSeconds(1f); //loading happening during this time
		yield return new WaitForSeconds(1f); //loading happening during this time
		Application.LoadLevel("Mission");
	}

	void HideAllMenu() { //hide all ui menus
		FirstMenu.SetActive(false);
		ClassicMenu.SetActive(false);
		Instruction.SetActive(false);
		WorldMap.SetActive(false);
		MissionBriefing.SetActive(false);
		ExitMenu.SetActive(false);
	}

	void ShowClassicRecord() { //show ships, that were fighted in classic mode
		// The stored record is used directly as a count of ShipsFighted entries, so a record
		// larger than the array length throws an index exception.
		int oldRecord = PlayerPrefs.GetInt("ClassicRecords");
		int i;
		for(i=0;i<oldRecord;i++) {
			ShipsFighted[i].SetActive(true);
		}
	}

	/// <summary>
	/// Waits 0.35 s so the HideFrame animation can cover the screen before menus are swapped; calls
	/// that overlap each other finish in the order their delays end.
	/// </summary>
	IEnumerator ChangeFrame(GameObject CurrentFrame) { //hide background svreen and show appropriate menu on it
		SlideSound.GetComponent<AudioSource>().Play();
		FrameGround.GetComponent<Animator>().Play("HideFrame");
		yield return new WaitForSeconds(0.35f);
		// All menus are hidden first so exactly one frame is visible after the swap, whichever was
		// open before.
		HideAllMenu();
		CurrentFrame.SetActive(true);
		FrameGround.GetComponent<Animator>().Play("ShowFrame");
	}
}
