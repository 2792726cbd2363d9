/*
 * Records privacy policy acceptance, disables the button so it can't be pressed again, then loads
 * scene index 1 after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadGameAfterPP : MonoBehaviour {
	public Button ppB;

	public void Okay ()
	{
		PlayerPrefs.SetInt("Accepted", 1);
		StartCoroutine(WaitPPAndLoad());		
	}
	
	IEnumerator WaitPPAndLoad () {
		ppB.interactable = false;
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(1);
	}
}
