using UnityEngine;


public class SpriteButton : MonoBehaviour{ 
	public GameObject defaultSprite;
	public Vector3 offset = new Vector3(0, 0, 0);
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Writes viewport coordinates (0 to 1 across the screen) into the local position, tracking
		// the target sprite on screen.
		transform.localPosition = Camera.main.WorldToViewportPoint(defaultSprite.transform.position);
	}
} 
