/*
 * Launches a torpedo from the TorpedaGun transform on Space or on a left click on the object named
 * FireButton. It fires only while no Torpeda(Clone) exists and MissionGUI reports ammunition above
 * 0, so one torpedo flies at a time.
 */
using UnityEngine;

public class TorpedaStart : MonoBehaviour {
	public GameObject Torpeda; 
	public Transform TorpedaGun;
        
	void Start(){
	}

    void Update()    {
        if ((Input.GetKeyDown(KeyCode.Space)) && (!GameObject.Find("Torpeda(Clone)")) && GameObject.Find("MissionGUI") && GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount > 0){
            LaunchTorpeda();
        }
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.gameObject.name == "FireButton"){
                   if (!GameObject.Find("Torpeda(Clone)")) {
                	   if (GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount > 0){
                            LaunchTorpeda();
                       }
                   }
                }
            }
        }
    }     

	void LaunchTorpeda (){        
        // Ammunition is not spent here; the new torpedo's own Start decrements the count.
        Instantiate(Torpeda, TorpedaGun.position, TorpedaGun.rotation);
	}
} 
