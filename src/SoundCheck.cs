/*
 * Copies the soundOn pref onto AudioListener.pause every frame and on focus changes: 0 pauses all
 * audio, 1 resumes it, and any other value leaves it unchanged.
 */
using UnityEngine;

public class SoundCheck : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (PlayerPrefs.GetInt("soundOn") == 0){
            AudioListener.pause = true;
        }
        else if (PlayerPrefs.GetInt("soundOn") == 1){
            AudioListener.pause = false;
        }
	}

    
    void OnApplicationFocus(){
        if (PlayerPrefs.GetInt("soundOn") == 0){
           AudioListener.pause = true;
        }
        else if (PlayerPrefs.GetInt("soundOn") == 1){
           AudioListener.pause = false;
        }
    }
} 
