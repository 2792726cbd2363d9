using UnityEngine;

public class FogControl : MonoBehaviour {

	public float minX;
	public float maxX;
	
	public bool moveRight;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (moveRight)
			transform.Translate(Vector3.right*Time.deltaTime/20);
		
		if (!moveRight)
			transform.Translate(Vector3.left*Time.deltaTime/20);
		
		// Flips direction after crossing a bound, so the fog overshoots minX or maxX by one step.
		if (transform.position.x > maxX)
			moveRight = false;
		
		if (transform.position.x < minX)
			moveRight = true;
		
	}
}
