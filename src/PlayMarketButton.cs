/*
 * Stores in a private flag whether the application currently has focus.
 */
using UnityEngine;

public class PlayMarketButton : MonoBehaviour
{
	private bool active = true;


	void Start ()
	{
		
	}


	void OnApplicationFocus (bool focusStatus)
	{
		active = focusStatus;
	}


	void Update ()
	{
	}
}
