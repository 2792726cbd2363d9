using UnityEngine;

public class MasterLightControl : MonoBehaviour {
	public GameObject crossLevelControl; //control over variables from start menu
	bool isNight; // is it day or night?
	public bool coroutineWorking;

	void Start () {
		// Daytime is read once at start, so later changes to CrossLevelControl have no effect in
		// this scene.
		isNight = crossLevelControl.GetComponent<CrossLevelControl>().isNight; //get control of daytime
	}

	void FixedUpdate () { //controll over lighting of the scene

		// Lighting is left alone while coroutineWorking is set, so whoever moves the camera owns
		// the light until it clears the flag.
		if (coroutineWorking == false) { //if no camera movement, so player view blockage
			if ((GameObject.Find("smallExplosion(Clone)") == null) &&
				(crossLevelControl.GetComponent<CrossLevelControl>().missionType == CrossLevelControl.MissionType.classic)) {
				//if player doesn't see a big explosion(smallExplosion(Clone) is a a fire around ship burning after being destroyed) and active gamemode is classic mode(ships are destroyed from acion)
				if (isNight == true) { //control light in classic mode
					GetComponent<Light>().intensity = 0.55f;
					GetComponent<Light>().color = new Color(1, 1, 1, 1);
				}
				else {
					GetComponent<Light>().intensity = 0.7f;
					GetComponent<Light>().color = new Color(1, 1, 1, 1);
				}
			}
			else if ((GameObject.Find("smallExplosion(Clone)") == null) &&
					(crossLevelControl.GetComponent<CrossLevelControl>().missionType != CrossLevelControl.MissionType.classic)) {
				// if player doesn't see a big explosion and active gamemode is career mode(need to identify ships, if they torpedoed the platform, so arrows are enough)
				if (isNight == true) { //control light
					GetComponent<Light>().intensity = 0.4f;
					GetComponent<Light>().color = new Color(1, 1, 1, 1);
				}
				else {
					GetComponent<Light>().intensity = 1.2f;
					GetComponent<Light>().color = new Color(1, 1, 1, 1);
				}
			}
			else {
				if (isNight == false) { //control of light with explosion effect
					GetComponent<Light>().intensity = 0.7f;
					GetComponent<Light>().color = new Color(0.5f, 0.5f, 0.5f, 1);
				}
				else {
					GetComponent<Light>().intensity = 0.7f;
					GetComponent<Light>().color = new Color(1, 1, 1, 1);
				}
			}
		}
	}
}
