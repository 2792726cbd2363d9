/*
 * Opens the privacy policy web page in the system browser.
 */
using UnityEngine;

public class OpenURLPPScript : MonoBehaviour {

	public void OpenURL ()
	{
		Application.OpenURL("http://www.gamestudio.example/privacypolicy.php");		
	}
}
