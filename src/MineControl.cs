using UnityEngine;

public class MineControl : MonoBehaviour {
	Vector3 waveDirection = Vector3.up; //up/down vector

	void Start () {
	
	}

	void Update () { //control of mine position to oscillate

		// The mine turns around between local y -1 and -1.1, moving 0.05 units per second, so one
		// pass takes about 2 seconds.
		if (transform.localPosition.y >= -1f) {
			waveDirection = Vector3.up * -1;
		}
		if (transform.localPosition.y <= -1.1f) {
			waveDirection = Vector3.up;
		}
		transform.Translate(waveDirection * 0.05f * Time.deltaTime);
	}
}
