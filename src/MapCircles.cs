using UnityEngine;

public class MapCircles : MonoBehaviour {
	public GameObject border; //border on the map
	public GameObject sonar; //sonar logo
	bool startExpand; //should the scanpulse continue to expand to white
	float opacity = 0.2f; //opacity of border sprite

	void Start () {
	
	}

	void Update () {

		gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opacity); //set border color to normal
		// Opacity fades by 0.01 per frame from 1 back down to about 0.2, roughly 80 frames, which
		// also sets how long the expanding border lasts.
		if (opacity >= 0.2f) { //reducing opacity to original size
			opacity = gameObject.GetComponent<SpriteRenderer>().color.a - 0.01f;
		}
		StartExpanding();
	}

	/// <summary>
	/// Only the spawned scan pulse prefab triggers the effect; the match relies on its "(Clone)"
	/// name.
	/// </summary>
	void OnTriggerEnter(Collider collider) { //logic of border activiation
		if (collider.name == "ScanPulse(Clone)") { //if scanpulse hit the border, change visual effects of the border to imitate scanning
			sonar.SetActive(true);
			opacity = 1f;
			gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opacity);
			startExpand = true;
		}
	}

	void StartExpanding() { //expanding visual effect after charscter passed the border
		if (startExpand) {
			border.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opacity);
			border.GetComponent<Transform>().localScale += new Vector3(0.02f, 0.02f, 0f);
			// Once the fade reaches 0.2 the sonar icon is hidden and the border scale is reset;
			// the z scale is reset to 0, not 1.
			if (opacity <= 0.2f) {
				sonar.SetActive(false);
				startExpand = false;
				border.GetComponent<Transform>().localScale = new Vector3(1, 1, 0); //return border to original position
			}
		}
	}
}
