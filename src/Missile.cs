using UnityEngine;

public class Missile : MonoBehaviour {
	GameObject missionControl; 
	public GameObject explosion; //explosion prefab
	float rockeSpeed = 0.015f; //speed of missiles
	float zDist; //distance travelled
	float yRot; //rotation step around Y axis
	/// <summary>
	/// A missile at exactly x = 0 matches neither branch, keeps rModifier 0 and gets no initial
	/// turn.
	/// </summary>
	int rModifier; //side of the launching platform: 1 left, 0 right

	void Start () {
		missionControl = GameObject.Find("MissionControl");
		if (transform.position.x < 0) { //this platform is on the left
			rModifier = 1;
			transform.Rotate(new Vector3(0, 10, 0));
		}
		if (transform.position.x > 0) { //this platform is on the right
			rModifier = 0;
			transform.Rotate(new Vector3(0, -10, 0));
		}
	}

	void FixedUpdate () {
		transform.Translate(0, 0, rockeSpeed);
		zDist += rockeSpeed;
		TargetCheck();
		RandomRotation();
	}

	void TargetCheck() {
		if (rModifier == 0) {
			// rotation.y here is the quaternion component, not degrees; about 0.7 is roughly a 90
			// degree turn, after which steering stops.
			if (transform.rotation.y < -0.7f) {
				yRot = 0;
			}
			else {
				yRot = -2.5f;
			}
		}
		else {
			if (transform.rotation.y > 0.7f) {
				yRot = 0;
			}
			else {
				yRot = 2.5f;
			}
		}
	}

	void RandomRotation() {
		// Steering starts only after 0.7 units of travel, about 47 fixed steps at 0.015 per step.
		if (zDist > 0.7f) {
			transform.Rotate(new Vector3(0, yRot, 0));
		}
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Tower") {
			// Each hit on a Tower-tagged collider lowers platform health by one; the explosion
			// spawns at the prefab's own position, not at the missile.
			missionControl.GetComponent<MissionControl>().platformHealth--;
			Instantiate(explosion, explosion.transform.position, explosion.transform.rotation);
			Destroy(gameObject);
		}

	}
}
