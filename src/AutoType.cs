/*
 * Types out a GUIText's text one character at a time. Start saves the text and blanks it, Update
 * counts startDelay down and starts TypeText once, and TypeText appends each character, plays the
 * optional sound and pauses before the next.
 */
using UnityEngine;
using System.Collections;

public class AutoType : MonoBehaviour {

    public float letterPause = 0.2f;
    public bool typing = true;
    public float startDelay;
    public AudioClip sound;
    
    int count;
    string message;
    bool startTimer = true;
    
	// Use this for initialization
	void Start ()
    {
        message = GetComponent<GUIText>().text;

        GetComponent<GUIText>().text = string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
        if (startTimer)
        {
            if (startDelay > 0)
            {
                startDelay -= Time.deltaTime;
            }

            if (startDelay <= 0)
            {
                StartCoroutine(TypeText());
                // Cleared so the coroutine is started only once.
                startTimer = false;
            }
        }
	}
    
	IEnumerator TypeText()
    {
        foreach (char letter in message.ToCharArray()) {

            GetComponent<GUIText>().text += letter;
            count++;
            if (sound)
            {
                GetComponent<AudioSource>().PlayOneShot(sound);
            }
            
            // Equal lengths mean the last character is shown, so typing turns false.
            if (GetComponent<GUIText>().text.Length == message.Length)
            {
                count = 0;
                typing = false;
            }


            // Each character takes one frame plus letterPause seconds.
            yield return 0;
            yield return new WaitForSeconds(letterPause);
        
        }
    }
}
