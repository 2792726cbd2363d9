/*
 * Each frame keeps this GUI element just below a tracked sprite in viewport coordinates, and hides
 * it once Finished becomes active.
 */
using UnityEngine;

public class GUIDestroyCounter : MonoBehaviour
{
	public GameObject sprite;
	
	public GameObject Finished;
	
	Vector3 offset = new Vector3(0,-0.009f,0);
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		
		if (Finished.activeSelf) {
			gameObject.SetActive(false);
		}
		
		transform.localPosition = Camera.main.WorldToViewportPoint(sprite.transform.position + offset);
	}
}
