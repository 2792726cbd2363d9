/*
 * Sets Accepted to 0 when the key is missing. If it is already 1, hides the PP object and loads
 * scene index 1 at once.
 */
using UnityEngine;

public class isPrivacyPolicyAccepted : MonoBehaviour {
	public LoadGameAfterPP loadGameAfterPP;
	public GameObject PP;
	
	void Start () 
	{
	
		if (!PlayerPrefs.HasKey("Accepted")){
			PlayerPrefs.SetInt("Accepted", 0);
		}
		
		if (PlayerPrefs.GetInt("Accepted") == 1) {
			PP.SetActive(false);

			Application.LoadLevel(1);

		}
	}

	void Update () 
	{
	
	}
}
