/*
 * Sets this object's Light every physics step from the Light on the object named MasterLight and
 * from its MasterLightControl.coroutineWorking flag. Outside ice levels it copies the master color
 * at three times its intensity.
 */
using UnityEngine;

public class SpriteLightControl : MonoBehaviour {
	GameObject masterLight; 
	float light;
	public bool iceLevel;
	
	// Use this for initialization
	void Start () {
        masterLight = GameObject.Find("MasterLight");
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (iceLevel){
			if (!masterLight.GetComponent<MasterLightControl>().coroutineWorking){
				// While no coroutine runs, the light is white. Its intensity is 1 when the master
				// is below 0.55, otherwise the master times 4.1, so 0.6 gives 2.46.
				if (masterLight.GetComponent<Light>().intensity < 0.55f){
					gameObject.GetComponent<Light>().intensity = 1f;
					gameObject.GetComponent<Light>().color = new Color(1, 1, 1);
				} else {
					gameObject.GetComponent<Light>().color = new Color(1, 1, 1);
					gameObject.GetComponent<Light>().intensity = masterLight.GetComponent<Light>().intensity  * 4.1f;
				}
			}
			// While the coroutine runs and the master color is not white, the color follows the
			// master. Below a master intensity of 0.25 the intensity is 1; otherwise the color is
			// lightened by (0.2, 0.6, 0.6) and the intensity is the master's times 2.3.
			if (masterLight.GetComponent<MasterLightControl>().coroutineWorking && masterLight.GetComponent<Light>().color != Color.white){
				if (masterLight.GetComponent<Light>().intensity < 0.25f){
					gameObject.GetComponent<Light>().intensity = 1f;	
					gameObject.GetComponent<Light>().color = masterLight.GetComponent<Light>().color;
				} else {
					gameObject.GetComponent<Light>().intensity = masterLight.GetComponent<Light>().intensity  * 2.3f;	
					gameObject.GetComponent<Light>().color = masterLight.GetComponent<Light>().color + new Color(0.2f, 0.6f, 0.6f);
				}
			}
		}
		if (!iceLevel){
			gameObject.GetComponent<Light>().color = masterLight.GetComponent<Light>().color;
			gameObject.GetComponent<Light>().intensity = masterLight.GetComponent<Light>().intensity  * 3f;

		}
	}
} 
