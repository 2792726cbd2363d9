/*
 * Keeps sound on or off according to the integer pref soundOn and shows the matching on or off
 * sprite. Start applies the stored value once. Each frame, Update first lets PressMe toggle the
 * pref on a click, then applies the pref again to AudioListener.pause and to both sprites, so the
 * pref is the only state they share.
 */
using UnityEngine;
using UnityEngine.UI;



public class SoundButton : MonoBehaviour {

	public GameObject soundSpriteOn;
	public GameObject soundSpriteOff;
	
	
	void Start () {
       // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts paused with the off
       // sprite shown.
       if (PlayerPrefs.GetInt("soundOn") == 1){
           AudioListener.pause = false;
           soundSpriteOn.SetActive(true);
           soundSpriteOff.SetActive(false);
       }
       if (PlayerPrefs.GetInt("soundOn") == 0){
           AudioListener.pause = true;
           soundSpriteOn.SetActive(false);
           soundSpriteOff.SetActive(true);
       }  
	}


	void PressMe() {
		if (Input.GetMouseButtonDown(0)){
         Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
         RaycastHit hit;

         if (Physics.Raycast(ray, out hit)){
             // Physics.Raycast only hits 3D colliders, so the button needs one on an object named
             // exactly SoundButton.
             if (hit.collider.gameObject.name == "SoundButton"){
                 if (PlayerPrefs.GetInt("soundOn") == 1){
					 PlayerPrefs.SetInt("soundOn", 0);
                     soundSpriteOn.SetActive(false);
                     soundSpriteOff.SetActive(true);
                 }
                 else if (PlayerPrefs.GetInt("soundOn") == 0){
						PlayerPrefs.SetInt("soundOn", 1);
                     soundSpriteOn.SetActive(true);
                     soundSpriteOff.SetActive(false);
                 }
             }
         }
		}
	}

	void Update(){ 
        PressMe();
        if (PlayerPrefs.GetInt("soundOn") == 1){
           AudioListener.pause = false;
           soundSpriteOn.SetActive(true);
           soundSpriteOff.SetActive(false);
       }
       else if (PlayerPrefs.GetInt("soundOn") == 0){
           AudioListener.pause = true;
           soundSpriteOn.SetActive(false);
           soundSpriteOff.SetActive(true);
       }    
	}
}
