/*
 * A launched torpedo. When it is created it takes one from MissionGUI's torpedo count, then moves
 * 0.03 units along its local z each physics step. Its first trigger contact destroys it and calls
 * TerminateTorpeda. A mine it touches is destroyed with a short explosion; an iceberg only gets
 * the explosion.
 */
using UnityEngine;

public class Torpeda : MonoBehaviour{     
    GameObject MasterLight;
	public GameObject crossLevelControl;
    bool isNight;
	public GameObject smallExplosion;
    /// <summary>
    /// Keeps AllowNextTorpeda from running again for further contacts before the deferred Destroy
    /// takes effect.
    /// </summary>
    bool allowToDestroyGUITorpeda = true;

	void Start () {
		isNight = crossLevelControl.GetComponent<CrossLevelControl>().isNight;     
        try {
            GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount --;
        } catch {
            print ("gui not found");
        }
	}
	
	void Update (){
    }

    void FixedUpdate(){
		transform.Translate(0, 0, 0.03f);
        // Hides the GUI_Torpeda clone once its local y rises above 0.
        if (GameObject.Find("GUI_Torpeda(Clone)")){
            if (GameObject.Find("GUI_Torpeda(Clone)").transform.localPosition.y > 0){
                GameObject.Find("GUI_Torpeda(Clone)").SetActive(false);
            }
        }
    }

    void AllowNextTorpeda() {
        // Destroy takes effect at the end of the frame, so the GUI call and the collision checks
        // below still run.
        Destroy(gameObject);
        try {
            GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().TerminateTorpeda();
        } catch {
            print ("gui not found");
        }
    }

    void OnTriggerEnter(Collider collision){
        if (allowToDestroyGUITorpeda) {
            AllowNextTorpeda();
            allowToDestroyGUITorpeda = false;
        }        

        //   ОСОБЕННОСТИ
        if (collision.gameObject.name == "MissCatcher"){
                        
        }
        if (collision.gameObject.name == "Mine(Clone)"){
           GameObject explosion = Instantiate(smallExplosion, transform.position, transform.rotation);
           Destroy(explosion, 1f);
           Destroy(collision.gameObject);
        }
		if (collision.gameObject.name == "Iceberg(Clone)"){
           GameObject explosion = Instantiate(smallExplosion, transform.localPosition + new Vector3(0f, 0.05f, 0f), transform.rotation);
           Destroy(explosion, 1f);
        }
    }

} 
