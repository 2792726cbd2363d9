/*
 * Pins the mission HUD near the top of the camera view and shows the kills still needed, the tower
 * health in protect missions and a row of torpedo icons. Start copies the torpedo count from
 * MissionControl, so that data must already be loaded, and spawns one icon per torpedo, or a
 * single icon above 20. When torpedaAmmount drops, Update starts animating the current icon. The
 * public TerminateTorpeda ends that animation and destroys the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionGUIControl : MonoBehaviour 
{
	public GameObject missionControl;
	public int torpedaAmmount = 1;
	private int torpedaIndex = 0;
	public int launchedTorpedasCount = 0;
	private GameObject[] torpedasArray;
	/// <summary>
	/// Last torpedo count seen; a lower torpedaAmmount means a launch happened.
	/// </summary>
	private int launchedTorpedasAmmount;
	private bool startTorpeda = false;
	private Vector3 offset = new Vector3(0.2f,-0.02f,-0.5f);
	/// <summary>
	/// Threshold for sliding waiting icons left; it starts at the first icon's x of 0.2 and drops
	/// 0.01 per icon, matching the spacing the icons are spawned with.
	/// </summary>
	private float xPos = 0.2f;

	public int shipsToDestroy;
	public int shipsDestroyed;
	public GameObject shipsDestroyedText;
	public GameObject platformHealthText;
	public GameObject guiTower;
	private bool searchForTower = true;
	public GameObject guiTorpeda;

	private bool protectMission = false;

	public GameObject Finished;

	void Start () 
	{
		torpedaAmmount = missionControl.GetComponent<MissionControl>().torpedaAmmount;
		launchedTorpedasAmmount = torpedaAmmount;
		TorpedaGUISpawn ();
	}

	void Update () 
	{
		// Hides the whole HUD once the Finished object is shown.
		if (Finished.activeSelf){
			this.gameObject.SetActive(false);
		}
		transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.38f, 1.01f, 0.6f));
		// search for tower only once
		if (searchForTower && GameObject.Find("Tower")){
			platformHealthText.SetActive(true);
			guiTower.SetActive(true);
			protectMission = true;
			searchForTower = false;
		}
		// if protectMission is running show platform health (current tower health)
		if (protectMission)
		{
			int towerHealth = missionControl.GetComponent<MissionControl>().platformHealth;
			// Negative health is shown as 0.
			if (towerHealth >= 0){
				platformHealthText.GetComponent<GUIText>().text = towerHealth . ToString ();
			}
			else platformHealthText.GetComponent<GUIText>().text = "0";
		}

		// new torpeda found
		if (torpedaAmmount < launchedTorpedasAmmount)
		{
	
			// start new GUItorpeda
			launchedTorpedasCount ++;
			// Only the count is compared, so launches made in the same frame start a single
			// animation.
			startTorpeda = true;
		
			launchedTorpedasAmmount = torpedaAmmount;
		}
		// show GUITorpeda
		LaunchGUITorpeda ();
	}
	void FixedUpdate ()
	{
		ShipsToKill ();
	}
	void LaunchGUITorpeda ()
	{
		if (startTorpeda)
		{
			try{
				
				// The current icon rises while the following icons slide left toward the launch
				// position.
				torpedasArray [torpedaIndex].transform.Translate(Vector3.up * Time.deltaTime / 5);
				// move the remaining torpedas left towards the launch position
				for(int i = torpedaIndex; i < torpedasArray.Length ; i++){			
					if (i != torpedaIndex){
						
						// if on same x position if it belongs to other torpeda
						if (torpedasArray[i].transform.localPosition.x <= xPos){
							
							torpedasArray[i].transform.Translate(Vector3.left * Time.deltaTime / 15);
						}
					
						if (i != torpedasArray.Length - 1)
						{
						xPos -= 0.01f;
						}
						if (i == torpedasArray.Length - 1)
						{
						xPos = 0.2f;
						}
					}
				}
			}
			catch{
				// Reached when torpedaIndex is past the end of the array, for example once every
				// icon has been used.
				Debug.LogError("GUI torpeda index is out of range ");

			}
		}
	}
	void ShipsToKill ()
	{
		shipsDestroyedText.GetComponent<GUIText>().text = (missionControl.GetComponent<MissionControl>().shipsToDestroy - missionControl.GetComponent<MissionControl>().shipsDestroyed) . ToString ();
	}

	public void TerminateTorpeda ()
	{	
		// terminate current
		// protect from unlimited torpeda spawn
		if (torpedaAmmount <= 20){
			// With 20 or fewer torpedoes each launch moves to the next icon; above 20 the single
			// icon at index 0 is reused.
			torpedaIndex ++;
		}
		startTorpeda = false;
		// Destroys the launched icon; with 20 or fewer torpedoes the advanced index then points to
		// the next icon.
		Destroy (torpedasArray [torpedaAmmount <= 20 ? torpedaIndex - 1 : 0]);
		// re-spawn new torpeda gui array
		if (torpedaAmmount > 20)
		{
		TorpedaGUISpawn ();
		}
	}

	void TorpedaGUISpawn ()
	{
		// Above 20 torpedoes only one icon is kept and it is rebuilt after each launch. Otherwise
		// one icon per torpedo is placed 0.01 further left each time.
		if (torpedaAmmount > 20)
		{
			torpedasArray = new GameObject[1];
			GameObject torpeda = Instantiate(guiTorpeda , offset , guiTorpeda.transform.rotation);
			torpeda.transform.parent = transform;	
			torpeda.transform.localPosition = offset;
			torpedasArray [0] = torpeda;
		}
		if (torpedaAmmount <= 20)
		{
			torpedasArray = new GameObject[torpedaAmmount];
			for (int i = 1; i <= torpedaAmmount; i ++)
			{	
				GameObject torpeda = Instantiate(guiTorpeda , offset , guiTorpeda.transform.rotation);
				torpeda.transform.parent = transform;
				torpeda.transform.localPosition = offset;
				torpedasArray [i -1] = torpeda;
				offset -= new Vector3(0.01f,0,0);
			}
		}
	}
}
