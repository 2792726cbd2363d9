/*
 * Turns the menu camera stand with the arrow keys, or while the mouse is held on objects named
 * RotateRight or RotateLeft, and plays this object's AudioSource while turning. Control runs each
 * physics step and turns 0.3 degrees per step, keeping yaw roughly between 165 and 195 degrees.
 */
using UnityEngine;


/*
 * CLASS CameraControl
 * 
 * DESCRIPTION:
 * 
 * Used to control main menu camera
 * and movements.
 * 
 */

public class CameraControl : MonoBehaviour 
{
	private Transform CameraStand;
	
	void Start () {
		CameraStand = transform;
	}

	void Update () {	
		
	}
	
	void FixedUpdate()
	{
		Control();
	}
	
	Vector3 waveDirection = Vector3.up;
	
	private void WaveEffect()
	{
		if (Camera.main.transform.localPosition.y >= -0.19f) {
			waveDirection *= -1;
		}
		
		if (Camera.main.transform.localPosition.y <= -0.20f) {
			waveDirection *= -1;
		}
		
		Camera.main.transform.Translate(waveDirection*.003f*Time.deltaTime);
	}
	
	public Camera MyCamera;
	
	void Control()
	{
		
		// The limit is checked before rotating, so yaw can pass 195 by up to one 0.3 degree step.
		if (Input.GetKey(KeyCode.RightArrow)&CameraStand.eulerAngles.y<=195) {
			CameraStand.Rotate(0,0.3f,0);
			RotationSound(true);
		}
		
		if (Input.GetKey(KeyCode.LeftArrow)&CameraStand.eulerAngles.y>=165) {
			CameraStand.Rotate(0,-0.3f,0);
			RotationSound(true);
		}
		
		if (Input.GetMouseButton(0)) {
			// The ray is cast from MyCamera, not from the rotated stand.
			Ray ray = MyCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				if (hit.collider.gameObject.name=="RotateRight"&CameraStand.eulerAngles.y<=195) {
					CameraStand.Rotate(0,0.3f,0);
					RotationSound(true);
				}
				
				if (hit.collider.gameObject.name=="RotateLeft"&CameraStand.eulerAngles.y>=165) {
					CameraStand.Rotate(0,-0.3f,0);
					RotationSound(true);
				}
			}
		}
		else if (!Input.GetKey(KeyCode.RightArrow)&!Input.GetKey(KeyCode.LeftArrow))
			RotationSound(false);
	}
	
	/// <summary>
	/// Starts playback only when not playing and stops only when playing, so calls repeated each
	/// step leave the clip running.
	/// </summary>
	private void RotationSound(bool play)
	{
		if (play&!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
		if (!play&GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop();
		}
	}
}
