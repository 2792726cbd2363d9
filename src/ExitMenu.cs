/*
 * Sets the exit dialog at start: the Russian sprite when the system language is Russian, the
 * English one for any other language, and the labels from localization.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour {

	public GUIText header;
	public GUIText yes;
	public GUIText no;
	public Sprite rusExit;
	public Sprite enExit;
	public GameObject gameObjectExitSprite;
	
	TextAsset newbyLanguage;
	
	public string DetectLanguage ()
	{
		// Returns the SystemLanguage enum name, which Start compares with "Russian".
		return Application.systemLanguage.ToString();
	}
	
	// Use this for initialization
	void Start () {
		newbyLanguage = (TextAsset)Resources.Load("Localization/" + DetectLanguage());
		
		if (DetectLanguage()== "Russian") {
			gameObjectExitSprite.GetComponent<SpriteRenderer>().sprite = rusExit;
		}
		
		if (DetectLanguage()!= "Russian") {
			gameObjectExitSprite.GetComponent<SpriteRenderer>().sprite = enExit;
		}
		
		header.text = Syladex.Localization.GetString("ExitMenuTitle");
		yes.text = Syladex.Localization.GetString("ExitMenuYes");
		no.text = Syladex.Localization.GetString("ExitMenuNo");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
