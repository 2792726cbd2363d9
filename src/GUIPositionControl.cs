/*
 * Writes the screen width to the log every frame.
 */
using UnityEngine;

public class GUIPositionControl : MonoBehaviour 
{
	public GameObject missionGUI;
	public GameObject missionGUIPosition;
	public GameObject pauseButton;
	
	public GameObject gameMenu;
	
	void Start () {
	
	}
	
	void Update () {
		print (Screen.width);
	}
}
