/*
 * Runs the startup splash. It shows the Russian or English preview sprite by system language,
 * writes default PlayerPrefs for sound, rank and mission counters on first launch, and applies the
 * sound setting. It then clears the return-animation flags on CrossLevelControl and loads MainMenu
 * after 3.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ImagePreview : MonoBehaviour {

	public GameObject crossLevelControl;
	
	public Sprite enPreview;
	public Sprite ruPreview;
	
	TextAsset newbyLanguage;
	
	public string DetectLanguage ()
	{
		return Application.systemLanguage.ToString();
	}
	
	void Start () 
	{
		newbyLanguage = (TextAsset)Resources.Load("Localization/" + DetectLanguage());
		
		if (DetectLanguage()== "Russian") {
			gameObject.GetComponent<SpriteRenderer>().sprite = ruPreview;
		}
		
		if (DetectLanguage()!= "Russian") {
			gameObject.GetComponent<SpriteRenderer>().sprite = enPreview;
		}
		
		if (!PlayerPrefs.HasKey("soundOn")) {
			PlayerPrefs.SetInt("soundOn",1);
		}
		
		if (!PlayerPrefs.HasKey("playerRank")) {
			PlayerPrefs.SetInt("playerRank",1);
		}
		
		if (!PlayerPrefs.HasKey("playerEnemyShipsDestroyed")) {
			PlayerPrefs.SetInt("playerEnemyShipsDestroyed",0);
		}
		
		if (!PlayerPrefs.HasKey("playerMissionsCompleted")) {
			PlayerPrefs.SetInt("playerMissionsCompleted",0);
		}
		
		if (!PlayerPrefs.HasKey("MissionsToComplete")) {
			// Default of 4 completed missions, which CrossLevelControl.CheckRank compares against
			// for a rank-up.
			PlayerPrefs.SetInt("MissionsToComplete",4);
		}
		
		// Values other than 0 or 1 leave AudioListener.pause unchanged.
		if (PlayerPrefs.GetInt("soundOn") == 1) {
			AudioListener.pause = false;
		}
		if (PlayerPrefs.GetInt("soundOn") == 0) {
			AudioListener.pause = true;
		}
	
		crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation = false;
		crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation = false;
		
		StartCoroutine(showPreview());
	
	}
	
	void Update () 
	{
		
	}
	
	IEnumerator showPreview()
	{
		// Fixed splash time before the scene change.
		yield return new WaitForSeconds(3.5f);
		Application.LoadLevel("MainMenu");
	}
}
