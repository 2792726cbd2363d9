/*
 * Switches the app to full screen once at start.
 */
using UnityEngine;

public class PhysicalButtonsControl : MonoBehaviour
{
	void Start ()
	{
		Screen.fullScreen = true;
	}
	
	
	void Update ()
	{
		
	}
}
