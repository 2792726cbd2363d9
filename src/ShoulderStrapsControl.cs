/*
 * Each frame sets this object's local position to the main camera's world point for
 * viewportPosition, where x and y run 0 to 1 across the view and z is the distance from the
 * camera.
 */
using UnityEngine;

public class ShoulderStrapsControl : MonoBehaviour
{
	public GameObject strap;
	public Vector3 viewportPosition;

	void Start ()
	{

	}


	void Update ()
	{
		gameObject.transform.localPosition = Camera.main.ViewportToWorldPoint (viewportPosition);
	}
}
