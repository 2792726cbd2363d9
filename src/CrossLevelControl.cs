/*
 * Holds mission settings and flags that survive scene loads, because Awake marks the object
 * DontDestroyOnLoad. Menus write into it, and CheckRank promotes the player through PlayerPrefs.
 */
using UnityEngine;

/*
 * CLASS CrossLevelControl
 * 
 * DESCRIPTION:
 * 
 * Used to control all global variables through
 * entire game. Persistent between different levels.
 * 
 */

public class CrossLevelControl : MonoBehaviour 
{
	public enum MissionType
	{
		combat,
		sniper,
		convoy,
		protect,
		pirate,
		classic
	}
	
	public MissionType missionType;
	public bool allowLight;
	public bool allowMedium;
	public bool allowHeavy;
	public bool isNight;
	public bool hasMines;
	public bool hasIcebergs;
	
	public bool showRankUpMenu;
	
	public int missionIndex;
	public bool startBackToWorldMapAnimation;
	public bool startBackToClassicAnimation;
	
	public int environment;
	public int shipsToDestroy=1;
	public int torpedaAmmount=1;
	public string missionDescription = string.Empty;
	
	private void Start ()
	{
		// Start replaces the empty default with null.
		missionDescription = null;
	}
	
	private void OnApplicationQuit()
	{
		startBackToWorldMapAnimation = false;
		startBackToClassicAnimation = false;
	}
	
	public void CheckRank()
	{
		int rank;
		rank = PlayerPrefs.GetInt("playerRank");
		
		// Only ranks 1 to 6 can rise, so rank never passes 7 here. For example, rank 6 with 4 of 4
		// missions completed becomes 7 and raises showRankUpMenu.
		if (PlayerPrefs.GetInt("playerRank") < 7 && PlayerPrefs.GetInt("playerRank") >= 1) {
			if (PlayerPrefs.GetInt("playerMissionsCompleted") >= PlayerPrefs.GetInt("MissionsToComplete")) {
				rank++;
				PlayerPrefs.SetInt("playerRank",rank);
				showRankUpMenu = true;
			}
		}
	}
	
	private void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
