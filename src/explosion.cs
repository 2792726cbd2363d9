using UnityEngine;

public class explosion : MonoBehaviour
{
	
	// Use this for initialization
	void Start (){
		// Removes the effect after 0.07 seconds.
		Destroy(gameObject, 0.07f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
} 
