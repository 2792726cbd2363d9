/*
 * Runs the in-mission pause menu. PauseControl is the one toggle: it flips Time.timeScale between
 * 0 and 1 and swaps the game menu for the pause menu. The pause button, the Escape key and
 * regaining focus all call it. Button clicks are found by raycasting from the main camera and
 * matching the hit collider's object name. Exiting takes two steps: the exit button spawns a
 * confirm menu and stores the target scene in del, and Yes or No clicks are handled only while del
 * differs from "noLevelName".
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour
{
	public GameObject confirmMenu;
	public GameObject confirmMenuSprites;
	public GameObject gameMenu;
	public GameObject pauseMenu;
	public GameObject pauseMenuSprites;
	public Sprite pauseSprite;
	public Sprite playSprite;
	public GameObject pauseButton;
	public GameObject pauseButtonCollider;

	public GameObject header;
	public GUIText headerText;

	public GameObject restartButton;
	public GUIText restartButtonText;

	public GameObject exitButton;
	public GUIText exitButtonText;

	public AudioSource buttonSound;
	public GameObject loadingImage;
    public GameObject MissionCompleteMenu;
	/// <summary>
	/// Scene the confirm menu will load. The exact string "noLevelName" means no confirmation is
	/// pending.
	/// </summary>
	private string del = "noLevelName";


	void Start ()
	{
		headerText.text = Syladex.Localization.GetString ("pauseMenuTitle");
		restartButtonText.text = Syladex.Localization.GetString ("pauseMenuRestartButton");
		exitButtonText.text = Syladex.Localization.GetString ("pauseMenuExitButton");
	}


	void FixedUpdate ()
	{
		
	}


    /// <summary>
    /// Pauses only when focus returns while the game is running and the mission-complete menu is
    /// hidden, so regaining focus never unpauses.
    /// </summary>
    void OnApplicationFocus (bool focusStatus)
    {
        if (focusStatus && Time.timeScale != 0 && !MissionCompleteMenu.activeSelf)
        {
            PauseControl ();
        }
    }


	void PauseControl ()
	{
		buttonSound.Play ();

		// Only a scale of exactly 0 counts as paused; any other value is treated as running and
		// gets paused.
		if (Time.timeScale != 0) {
			Time.timeScale = 0;
			pauseButton.GetComponent<SpriteRenderer> ().sprite = playSprite;
			gameMenu.SetActive (false);
			pauseMenu.SetActive (true);
			pauseMenuSprites.SetActive (true);

		} else {
			Time.timeScale = 1;
			pauseButton.GetComponent<SpriteRenderer> ().sprite = pauseSprite;
			pauseMenu.SetActive (false);
			pauseMenuSprites.SetActive (false);
			gameMenu.SetActive (true);
		}
	}


	void Update ()
	{
        // GameObject.Find returns only active objects, so this runs every frame while the
        // mission-complete menu is visible, keeping time running and the pause menu closed.
        if (GameObject.Find("MissionCompleteMenu"))
        {
            Time.timeScale = 1;
            pauseButton.GetComponent<SpriteRenderer>().sprite = pauseSprite;
            pauseMenu.SetActive(false);
            pauseMenuSprites.SetActive(false);
        }
        // With the mission complete, Escape skips the pause toggle and the next check loads the
        // main menu instead.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameObject.Find("ConfirmMenu(Clone)") && !MissionCompleteMenu.activeSelf)
        {
			PauseControl ();
		}
		if (Input.GetKeyDown (KeyCode.Escape) && MissionCompleteMenu.activeSelf) 
		{
			Application.LoadLevel("MainMenu");
		}

		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.gameObject.name == "PauseButton") {
					PauseControl ();
				}
					
				if (hit.collider.gameObject.name == "RestartButton") {
					buttonSound.Play ();
					pauseButton.SetActive (false);
					pauseMenu.SetActive (false);
					pauseMenuSprites.SetActive (false);
					Time.timeScale = 1;
					Application.LoadLevel ("Mission");
				}
					
				if (hit.collider.gameObject.name == "ExitButton") {
					buttonSound.Play ();
					pauseButton.SetActive (false);
					pauseMenu.SetActive (false);
					pauseMenuSprites.SetActive (false);

					if (!GameObject.Find ("ConfirmMenu(Clone)")) {
						Instantiate (confirmMenu, confirmMenu.transform.position, confirmMenu.transform.rotation);
					}
					del = "MainMenu";
				} 

				// Runs on the same click that set del, so the confirm sprites show right after the
				// exit button is pressed.
				if (del != "noLevelName") { 
					confirmMenuSprites.SetActive (true);

					if (hit.collider.gameObject.name == "YesButton") {
						buttonSound.Play ();
						Time.timeScale = 1;
						pauseButton.SetActive (false);
						pauseMenu.SetActive (false);
						pauseMenuSprites.SetActive (false);
						confirmMenuSprites.SetActive (false);
						Destroy (GameObject.Find ("ConfirmMenu(Clone)"));
						GameObject.Find ("MissionGUI").SetActive (false);
						GameObject.Find ("GUI_Ships_to_destroy").SetActive (false);

						// When no active GUI_platform_health exists, Find returns null and
						// SetActive throws; the catch prints a message and loading continues.
						try {
							GameObject.Find ("GUI_platform_health").SetActive (false);
						} catch {
							print ("platform health not active");
						}
						
						loadingImage.SetActive (true);
						Application.LoadLevel (del);

					}
						
					if (hit.collider.gameObject.name == "NoButton") {
						buttonSound.Play ();
						del = "noLevelName";
						confirmMenuSprites.SetActive (false);
						Destroy (GameObject.Find ("ConfirmMenu(Clone)"));
						pauseButton.SetActive (true);
						pauseMenu.SetActive (true);
						pauseMenuSprites.SetActive (true);
					}
				}
			}
		}
	} 


	/// <summary>
	/// WaitForSeconds uses scaled time, so with timeScale at 0 the two one-second waits would not
	/// finish.
	/// </summary>
	IEnumerator LoadScene(string sceneName)
	{
		loadingImage.SetActive (true);

		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1f);

		Application.LoadLevel (sceneName);
	}
}
