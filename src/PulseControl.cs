/*
 * Moves this object along its local left axis at one unit per second while its x is below 3.1, and
 * destroys it otherwise or once WorldMap is inactive.
 */
using UnityEngine;

public class PulseControl : MonoBehaviour
{
	private GameObject worldMap;


	void Start ()
	{
		worldMap = GameObject.Find ("WorldMap");
	}


	void Update ()
	{
		if (transform.position.x < 3.1f) {
			transform.Translate (Vector3.left * Time.deltaTime);
		} else {
			Destroy (gameObject);
		}

		if (!worldMap.activeSelf) { 
			Destroy (gameObject);
		}
	}
}
