/*
 * Sets the confirm dialog's header and its accept and decline button labels from localization keys
 * once at start; Update does nothing.
 */
using UnityEngine;

public class ConfirmMenuText : MonoBehaviour 
{
	public GUIText confirmMenuHeaderText;
	
	public GUIText acceptButtonText;
	public GUIText exitButtonText;
	
	public GameObject pauseButton;
	
	void Start () 
	{
		confirmMenuHeaderText.text = Syladex.Localization.GetString("pauseMenuButtonConfirmMenuHeader");
		
		
		acceptButtonText.text = Syladex.Localization.GetString("pauseMenuButtonAccept");
		exitButtonText.text = Syladex.Localization.GetString("pauseMenuButtonDecline");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
