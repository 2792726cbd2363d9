/*
 * Runs one mission scene. On start it picks the environment box and copies settings from the
 * CrossLevelControl object. It then builds the list of ship prefabs that may spawn and sets spawn
 * limits for the mission type. Each frame it tracks ships on screen, checks win and loss
 * conditions and tries to spawn ships on a random timer. Start must run GetMissionData before
 * SaveAllowedShips, because the allow flags that SaveAllowedShips reads are loaded there. This
 * class only reads shipsDestroyed, civilianHit, convoyLeft and civilianHijacked, which are public
 * fields, and it reads the torpedo count from the MissionGUIControl on the gui object.
 */
using UnityEngine;
using System.Collections;

public class MissionControl : MonoBehaviour
{
	/// <summary>
	/// Found by name in Start; used for the night intensity and for the red fade on failure.
	/// </summary>
	private GameObject MasterLight;

	public enum MissionType { combat , sniper , convoy , protect ,pirate , classic};
	public enum MissionStatus { inProgress , completed , failed};
	public MissionType missionType;
	public MissionStatus missionStatus;

	public int shipsDestroyed = 0;
	public int shipsToDestroy = 1;

	public bool civilianHit = false;
	public bool convoyLeft = false;
	public bool civilianHijacked = false;
	/// <summary>
	/// Holds the value of shipsDestroyed at the last handled change, so the difference in Update is
	/// the number of kills since then.
	/// </summary>
	private int shipsDestroyedCheck = 0;

	// def ammount 
	public int platformHealth = 50;
	// ship type control
	public bool allowPirates;
	public bool allowLight;
	public bool allowMedium;
	public bool allowHeavy;
	// torpeda ammount control
	public int torpedaAmmount;
	// fog
	public int spawnFog;
	public GameObject fogContainer;
	// is level at night
	public bool isNight;
	// does level have mines
	public bool hasMines;
	public bool hasIcebergs;
	// level time control
	public  float levelTimer = 120;
	// maxShipsOnScreen control
	private int maxShipsOnScreen = 1;
	// spawn time control
	private float spawnTimer;
	/// <summary>
	/// Bounds for the random delay between spawn attempts. Start sets them to 3 and 5 only for
	/// combat and classic; other mission types keep the inspector values.
	/// </summary>
	public float spawnTimeMin;
	public float spawnTimeMax;
	// allowed ship to spawn
	private GameObject[] allowedShips;
	// ship types
	public GameObject pirateShip;
	public GameObject lightShip;
	public GameObject mediumShip;
	public GameObject heavyShip;
	public GameObject civilianShip;
	// mine field
	public GameObject mineField;
	// iceberg field
	public GameObject icebergField;
	// ships on screen
	private int shipsOnScreen;
	// gui components
	public GameObject gui;
	public GameObject guiPlatformHealth;
	// cross level control
	public GameObject crossLevelControl;
	// tower
	public GameObject tower;
	// mission complete menu gameObject
	public GameObject missionCompleteMenu;
	public GameObject NormalGameBox ;
	public GameObject IceGameBox ;
	private GameObject sprite;
	public GameObject GreenLight;

	void Start ()
	{
		// zoom gui a little bit
		gui.transform.localScale = new Vector3(0.87f, 0.87f, 0);
		// Environment 0 selects the normal box and 1 the ice box; any other value leaves both
		// boxes in their scene state.
		if (crossLevelControl.GetComponent <CrossLevelControl>().environment == 0 )
		{
			NormalGameBox.SetActive(true);
			IceGameBox.SetActive(false);
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().environment == 1 )
		{
			NormalGameBox.SetActive(false);
			IceGameBox.SetActive(true);
		}
		// set isNight to false for classic button
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.classic)
		{
			crossLevelControl.GetComponent <CrossLevelControl>().isNight = false;
		}

		// spawn fog
		spawnFog = Random.Range(0 , 4);
		if (spawnFog ==3)
			{
				Instantiate(fogContainer , fogContainer.transform.position , fogContainer.transform.rotation);
			}

		// get mission data
		MasterLight = GameObject.Find("MasterLight");
		// set default values
		missionStatus = MissionStatus.inProgress;
		// This branch is chosen by the serialized missionType. GetMissionData then overwrites
		// missionType from CrossLevelControl, so the per-type checks below use the loaded type.
		if (missionType != MissionType.classic){
			GreenLight.SetActive(false);
			crossLevelControl.GetComponent <CrossLevelControl>().startBackToWorldMapAnimation = true;
			crossLevelControl.GetComponent <CrossLevelControl>().startBackToClassicAnimation = false;	
			GetMissionData();
			// save allowed ships to spawn after loading data
			SaveAllowedShips();

			// set default mission values

			// combat mission
			if (missionType == MissionType.combat)
			{	
				// Never allows more ships at once than remain to be destroyed: with shipsToDestroy
				// 2 the cap is 2, and with 7 it stays 3.
				maxShipsOnScreen = 3 ;
				if (shipsToDestroy <= 3){
					maxShipsOnScreen = shipsToDestroy;
				}
				// spawn time control
				spawnTimeMin = 3;
				spawnTimeMax = 5;
				// spawnTimer starts at 0, so this gives the first spawn a 3 to 5 second delay.
				ResetSpawnTime(); 
			}
			// sniper mission
			if (missionType == MissionType.sniper){
				// Update never lowers shipsOnScreen for sniper missions, so this cap also limits
				// the whole mission to one spawned ship.
				maxShipsOnScreen = 1 ;
			}
			// convoy mission
			if (missionType == MissionType.convoy){
				// The extra slot is for the civilian ship that SpawnShip places mid-convoy. As
				// with sniper, shipsOnScreen is never lowered for convoy, so this also caps the
				// total number of convoy spawns.
				maxShipsOnScreen = shipsToDestroy + 1;

			}
			// protect mission
			if (missionType == MissionType.protect){
				tower.SetActive(true);
				maxShipsOnScreen = 2;
				platformHealth = 14;

			}
			// pirate mission
			if (missionType == MissionType.pirate){
				maxShipsOnScreen = 1;
				// At rank 5 or higher, two pirate ships may be on screen at once.
				if (PlayerPrefs.GetInt("playerRank") >= 5){
					maxShipsOnScreen = 2;
				}
				// spawn hijackable ship
				GameObject tempShip = Instantiate(civilianShip , new Vector3(0,-0.7f,1) , transform.rotation);
				tempShip.GetComponent<ShipController>().currentMission = ShipController.MissionType.pirate;
				tempShip.GetComponent<ShipController>().shipType = ShipController.ShipType.civilian;
				
			}
			// spawn mine field if needed
			if (hasMines)
			{
				Instantiate(mineField , transform.position , transform.rotation);
			}
			// spawn iceberg field if needed && environment is iceLevel
			if (hasIcebergs && crossLevelControl.GetComponent <CrossLevelControl>().environment == 1){
				Instantiate(icebergField , transform.position , transform.rotation);
			}
			// make mission at night if needed
			if (isNight)
			{
				MasterLight.GetComponent<Light>().intensity = 0.7f;
				
			}
		}
		// When GetMissionData loads a classic mission, shipsToDestroy is 10, so the check below
		// leaves maxShipsOnScreen at the 3 set there.
		if (missionType == MissionType.classic){
			GreenLight.SetActive(true);
			NormalGameBox.SetActive(true);
			IceGameBox.SetActive(false);
			crossLevelControl.GetComponent <CrossLevelControl>().startBackToWorldMapAnimation = false;
			crossLevelControl.GetComponent <CrossLevelControl>().startBackToClassicAnimation = false;	
			crossLevelControl.GetComponent <CrossLevelControl>().isNight = false;
			if (shipsToDestroy <= 3){
				maxShipsOnScreen = shipsToDestroy;
			}
			// spawn time control
			spawnTimeMin = 3;
			spawnTimeMax = 5;
			ResetSpawnTime(); 
		}
	}

	// load data from cross level control
	void GetMissionData()
	{
		// load mission type
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.combat)
		{
			// Maps each CrossLevelControl mission type to the matching local type; an unmatched
			// value keeps the current missionType.
			missionType = MissionControl.MissionType.combat;
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.sniper)
		{
			missionType = MissionControl.MissionType.sniper;
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.convoy)
		{
			missionType = MissionControl.MissionType.convoy;
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.protect)
		{	
			missionType = MissionControl.MissionType.protect;
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.pirate)
		{
			missionType = MissionControl.MissionType.pirate;
			// Enables pirate ships only; SaveAllowedShips then clears the light, medium and heavy
			// flags.
			allowPirates = true;
		}
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionType == CrossLevelControl.MissionType.classic)
		{
			missionType = MissionControl.MissionType.classic;
		}
		// Classic missions ignore the stored level data and use fixed values: medium ships only,
		// 10 kills and 10 torpedoes.
		if(missionType == MissionControl.MissionType.classic){
			allowMedium = true;
			allowHeavy = false;
			allowLight = false;
			allowPirates = false;
			maxShipsOnScreen = 3;
			shipsToDestroy = 10;
			
			torpedaAmmount = 10;
			isNight = false;
			hasMines = false;
			hasIcebergs = false;
		}
		// Every other type copies its targets, torpedo count, ship types and hazards from
		// CrossLevelControl.
		if(missionType != MissionControl.MissionType.classic){
		// load all other data
			shipsToDestroy = crossLevelControl.GetComponent <CrossLevelControl>().shipsToDestroy;
			
			torpedaAmmount = crossLevelControl.GetComponent <CrossLevelControl>().torpedaAmmount;
			allowLight = crossLevelControl.GetComponent <CrossLevelControl>().allowLight;
			allowMedium = crossLevelControl.GetComponent <CrossLevelControl>().allowMedium;
			allowHeavy = crossLevelControl.GetComponent <CrossLevelControl>().allowHeavy;
			isNight = crossLevelControl.GetComponent <CrossLevelControl>().isNight;
			hasMines = crossLevelControl.GetComponent <CrossLevelControl>().hasMines;
			hasIcebergs = crossLevelControl.GetComponent <CrossLevelControl>().hasIcebergs;
		}
		// show gui
		gui.SetActive(true);
	}

	void Update ()
	{
		// ships on screen control
		if (missionType == MissionControl.MissionType.classic){
			// In classic mode the count is rebuilt each frame from every ShipController in the
			// scene before the kill difference below is subtracted.
			shipsOnScreen = FindObjectsOfType (typeof(ShipController)).Length;
		}
		// Sniper and convoy are left out, so their shipsOnScreen never decreases.
		if (missionType == MissionType.combat || missionType == MissionType.pirate || missionType == MissionType.protect || missionType == MissionControl.MissionType.classic)
		{
			// If shipsDestroyed is 4 and the check value is 2, two ships are removed from the
			// count and the check value becomes 4.
			if (shipsDestroyed - shipsDestroyedCheck != 0){
				shipsOnScreen = shipsOnScreen - (shipsDestroyed - shipsDestroyedCheck);
				shipsDestroyedCheck = shipsDestroyed;
			}
		}
		// mission status control
		if (missionStatus == MissionStatus.inProgress)
		{
			// Once the status leaves inProgress, the checks stop and MissionComplete is not called
			// again in later frames.
			CheckMissionTask();
		}
		// spawn timer
		SpawnTimer();
	}

	/// <summary>
	/// Each failure branch calls MissionComplete, but later branches can still run in the same
	/// frame; the win is checked only while no failure has been set.
	/// </summary>
	void CheckMissionTask()
	{	
		// if mission failed
		if (civilianHit)
		{		
			print ("civilian hit");
			missionStatus = MissionStatus.failed;
			MissionComplete();
			
		}
		if (convoyLeft && missionType == MissionType.convoy)
		{
			print ("convoy left");
			missionStatus = MissionStatus.failed;
			MissionComplete();
		}
		if (civilianHijacked && missionType == MissionType.pirate)
		{
			print ("ship hijacked");
			missionStatus = MissionStatus.failed;
			MissionComplete();
		}
		if (platformHealth <= 0 && missionType == MissionType.protect){
			// Activates the second child of the scene object named Tower when the platform is
			// lost.
			GameObject.Find("Tower").transform.GetChild(1).gameObject.SetActive(true);
			print ("platform destroyed");
			missionStatus = MissionStatus.failed;
			MissionComplete();

		}
		if (missionType == MissionType.combat || missionType == MissionType.sniper || missionType == MissionControl.MissionType.classic )
		{
			// Fails only when the GUI shows no torpedoes left, none is still in flight and targets
			// remain, so a last torpedo can still win.
			if (gui.GetComponent<MissionGUIControl>().torpedaAmmount == 0 && GameObject.Find("Torpeda(Clone)") == null && shipsDestroyed < shipsToDestroy )
			{
				missionStatus = MissionStatus.failed;
				MissionComplete();
			}
		}
		// if mission completed
		if (missionStatus == MissionStatus.inProgress && GameObject.Find("Torpeda(Clone)") == null && shipsDestroyed >= shipsToDestroy )
		{	
			// save data
			if (missionType != MissionControl.MissionType.classic){
				// Progress is a string in PlayerPrefs in which each mission owns the character at
				// twice its index. For mission 3 the character at position 6 is set to '0'. If the
				// string is too short, nothing is written.
				int levelIndex = crossLevelControl.GetComponent <CrossLevelControl>().missionIndex ;
				string worldMapInfo = PlayerPrefs.GetString("worldMapInfo");
				char[] charArray = worldMapInfo.ToCharArray();
				int i = 0;
				foreach(char c in worldMapInfo.ToCharArray()){
					if (i == levelIndex * 2){
						charArray[i] = '0';
						worldMapInfo = new string(charArray);
						PlayerPrefs.SetString("worldMapInfo" , worldMapInfo);
					}
					
					i++;
				}
				// increase current completed missions
				int completedMissions = PlayerPrefs.GetInt("playerMissionsCompleted");
				completedMissions ++;
				PlayerPrefs.SetInt("playerMissionsCompleted" , completedMissions);
				// The completed-mission count is saved before CheckRank runs.
				crossLevelControl.GetComponent <CrossLevelControl>().CheckRank();
			}
			// set level status
			missionStatus = MissionStatus.completed;
			MissionComplete();
		}

	}

	void MissionComplete ()
	{
		// Only a failure starts the red light fade.
		if(missionStatus == MissionStatus.failed){
			StartCoroutine (LightRed());
		}
		// In classic mode the best kill count is kept whether the mission was won or lost.
		if (missionType == MissionType.classic && shipsDestroyed > PlayerPrefs.GetInt("ClassicRecords")){
			PlayerPrefs.SetInt("ClassicRecords" , shipsDestroyed);
		}
		// hide platformHealth gui
		guiPlatformHealth.SetActive(false);
		// pull up mission complete menu
		missionCompleteMenu.SetActive(true);
	}

	void SpawnTimer()
	{
		// spawn timer control
		if (spawnTimer > 0){
			// Update calls this every frame whatever the mission status, so spawn attempts
			// continue after the mission ends.
			spawnTimer -= Time.deltaTime;
		}
		// An attempt is made each time the timer runs out, even if SpawnShip then spawns nothing;
		// the timer is reset first either way.
		if (spawnTimer <= 0){
			// reset spawnTimer
			ResetSpawnTime(); 

			// spawn ship
			SpawnShip();	
		}
	}

	void SpawnShip()
	{
		// Spawns only below the on-screen cap and below the number of targets; convoy allows one
		// extra for its civilian.
		if ((shipsOnScreen < maxShipsOnScreen && shipsOnScreen < shipsToDestroy && missionType != MissionType.convoy) || (shipsOnScreen < maxShipsOnScreen && shipsOnScreen < shipsToDestroy + 1 && missionType == MissionType.convoy))
		{
			// The count is raised before the checks below, so it also stays raised when the inner
			// check skips spawning.
			shipsOnScreen ++ ;
			// who we are spawning ?
			int shipChance = Random.Range(0 , allowedShips.Length  - 1);	
			
			// With the count already raised, subtracting 1 gives the ships on screen before this
			// spawn. With 5 targets and 3 destroyed, a spawn happens when 1 ship was present
			// (3+2-1=4), but not when 2 were (3+3-1=5).
			if(missionType != MissionType.convoy && shipsDestroyed + shipsOnScreen - 1 < shipsToDestroy && shipsOnScreen <= 3)
			{	
					GameObject temp = Instantiate(allowedShips[shipChance] , new Vector3(2,-0.7f,1) , transform.rotation);
				if (missionType == MissionType.combat)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.combat;
				}
				
				if (missionType == MissionControl.MissionType.classic)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.classic;
				}
				if (missionType == MissionType.sniper)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.sniper;
					// save spawned ship type for boss battle
					if (allowedShips[shipChance].name == "LightShip"){
						crossLevelControl.GetComponent <CrossLevelControl>().allowLight = true;
						crossLevelControl.GetComponent <CrossLevelControl>().allowMedium = false;
						crossLevelControl.GetComponent <CrossLevelControl>().allowHeavy = false;
					}
					if (allowedShips[shipChance].name == "MediumShip"){
						crossLevelControl.GetComponent <CrossLevelControl>().allowLight = false;
						crossLevelControl.GetComponent <CrossLevelControl>().allowMedium = true;
						crossLevelControl.GetComponent <CrossLevelControl>().allowHeavy = false;
					}
					if (allowedShips[shipChance].name == "HeavyShip"){
						crossLevelControl.GetComponent <CrossLevelControl>().allowLight = false;
						crossLevelControl.GetComponent <CrossLevelControl>().allowMedium = false;
						crossLevelControl.GetComponent <CrossLevelControl>().allowHeavy = true;
					}
					
				}
				if (missionType == MissionType.protect)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.protect;
				}
				if (missionType == MissionType.pirate)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.pirate;
				}
			}

				
			if (missionType == MissionType.convoy)
			{	
				// Integer division picks the civilian slot for one position in the convoy. For
				// shipsToDestroy 4, the cap is 5 and 5/2 is 2, so the second ship spawned is the
				// civilian.
				if (Mathf.Abs(maxShipsOnScreen / 2) == shipsOnScreen)
				{
					shipChance = allowedShips.Length - 1 ;
				}			
				GameObject temp = Instantiate(allowedShips[shipChance] , new Vector3(2,-0.7f,1) , transform.rotation);
				if (missionType == MissionType.convoy)
				{
					temp.GetComponent<ShipController>().currentMission = ShipController.MissionType.convoy;
				}

			}
		}
	}

	void ResetSpawnTime()
	{
		// The float Random.Range can return any value between the two bounds, both included.
		spawnTimer = Random.Range(spawnTimeMin , spawnTimeMax);
	}

	void SaveAllowedShips()
	{
		// count allowed ships
		int temp = 0;
		// Pirate ships exclude the three navy types, so a pirate list is [pirate, civilian].
		if (allowPirates){
			allowLight = false;
			allowMedium = false;
			allowHeavy = false;
			temp++;
		}
		if (allowLight){
			temp++;
		}
		if (allowMedium){
			temp++;
		}
		if (allowHeavy){
			temp++;
		}
		// initialize new array
		allowedShips = new GameObject[temp + 1];
		// reset temp
		temp = 0;
		// save allowed ships
		if (allowPirates){
			allowedShips[temp] = pirateShip;
			temp++;
		}
		if (allowLight){
			allowedShips[temp] = lightShip;
			temp++;
		}
		if (allowMedium){
			allowedShips[temp] = mediumShip;
			temp++;
		}
		if (allowHeavy){
			allowedShips[temp] = heavyShip;
			temp++;
		}
		// The civilian ship always takes the last slot. SpawnShip never picks it at random; it is
		// used only for the convoy's middle ship and the pirate hijack target. Light plus heavy
		// gives [light, heavy, civilian].
		allowedShips[temp] = civilianShip;
		temp++;
	}

	IEnumerator LightRed()
	{
		// The flag on MasterLightControl is set for the whole fade and cleared at the end.
		MasterLight.GetComponent <MasterLightControl>().coroutineWorking = true;
				MasterLight.GetComponent<Light> ().intensity = 1f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.90f, 0.90f, 1.0f);
				// Eight 0.05 s steps lower the intensity from 1 to 0.5 and shift the colour toward
				// red.
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.9f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.80f, 0.80f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.8f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.70f, 0.70f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.7f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.60f, 0.60f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.6f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.50f, 0.50f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.5f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.40f, 0.40f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.50f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.30f, 0.30f, 1.0f);
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.50f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.20f, 0.20f, 1.0f);	
				yield return new WaitForSeconds (0.05f);
				MasterLight.GetComponent<Light> ().intensity = 0.50f;
				MasterLight.GetComponent<Light> ().color = new Color (1.00f, 0.10f, 0.10f, 1.0f);
				// The final red is held for one second before the flag is cleared.
				yield return new WaitForSeconds (1.0f);
				MasterLight.GetComponent <MasterLightControl>().coroutineWorking = false;
	}
}
