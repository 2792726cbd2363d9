/*
 * Represents one mission marker on the world map. Start writes the marker's wrapped, localized
 * name into missionNameText, and FixedUpdate keeps that label beside the marker in viewport space.
 * SendMissionData builds the mission: it picks the ship and torpedo counts from the mission type
 * and rank, rolls for night, adds environment details to a localized briefing and copies
 * everything into the shared CrossLevelControl. The wrap state fields serve FormatMissionName.
 */
using UnityEngine;

public class GenericMissionControl : MonoBehaviour 
{
	public GameObject crossLevelControl;
	
	/// <summary>
	/// Uses the same names as CrossLevelControl.MissionType without classic; SendMissionData maps
	/// each value to its counterpart by name.
	/// </summary>
	public enum MissionType
	{
		combat,
		sniper,
		convoy,
		protect,
		pirate
	}
	
	public MissionType missionType;
	public bool allowLight;
	public bool allowHeavy;
	public bool isNight;
	public bool hasMines;
	public bool hasIcebergs;
	
	public GameObject missionNameText;
	
	public string description;
	
	public int missionIndex;
	
	/// <summary>
	/// Word-wrap state for FormatMissionName. tempString starts null, which concatenation treats as
	/// empty.
	/// </summary>
	private string tempString;
	private int count;
	
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;
	
	public int shipsToDestroy=1;
	public bool allowMedium = true;
	public int torpedaAmmount=1;
	
	/// <summary>
	/// Rank used for the combat counts and the environment rolls; the convoy, protect and pirate
	/// counts read the rank from PlayerPrefs instead.
	/// </summary>
	public int playerRank = 1;
	
	void Start ()
	{
		ShowMissionName();
	}
	
	// Update is called once per frame
	void Update () {	
	}	
	
	void FixedUpdate()
	{
		
		Vector3 missionNamePosition;
		
		missionNamePosition = gameObject.transform.position;
		
		// Shifts the label a little right and up from the marker before converting world to
		// viewport coordinates.
		missionNamePosition.x += .1f;
		missionNamePosition.y += 0.0098f;
		
		missionNameText.transform.position = Camera.main.WorldToViewportPoint(missionNamePosition);
	}
	
	public void SendMissionData()
	{
		
		crossLevelControl.GetComponent<CrossLevelControl>().missionIndex = missionIndex;
		
		int rnd;
/*
 * 				
 * SET MISSION TYPE PART:
 * 
 */
		description = Syladex.Localization.GetString("briefingGameFrameTitle");
		description += "\n\n";
		description += Syladex.Localization.GetString("briefingGameFrameMissionType");
		description += " ";
		if (missionType == MissionType.combat) {
			
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.combat;
			
			// Uses integer division: at rank 3, ships = 10 + 3/2 = 11 and torpedoes = 11 + 4/2 =
			// 13.
			shipsToDestroy = 10 + Mathf.Abs(playerRank/2);
			torpedaAmmount = shipsToDestroy+Mathf.Abs((playerRank+1)/2);
					
			description += Syladex.Localization.GetString("briefingGameFrameCombatMissionName");
			description += "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameCombatMissionDescription");
			description += "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmount") + torpedaAmmount + "\n\n" ;
		}
		
		if (missionType == MissionType.sniper) {
			
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.sniper;
			
			shipsToDestroy = 1;
			torpedaAmmount = 1;
			
			description += Syladex.Localization.GetString("briefingGameFrameSniperMissionName");
			description += "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameSniperMissionDescription");
			description += "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmount") + torpedaAmmount + "\n\n";
			
		}
		
		if (missionType == MissionType.convoy) {
			
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.convoy;
			// Ranks up to 2 give 1 ship, 3 to 4 give 2, 5 to 6 give 3 and 7 gives 4; a rank above
			// 7 keeps the current value.
			if (PlayerPrefs.GetInt("playerRank")<=2) {
				shipsToDestroy = 1;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")>2&PlayerPrefs.GetInt("playerRank")<=4) {
				shipsToDestroy = 2;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")>4&PlayerPrefs.GetInt("playerRank")<=6) {
				shipsToDestroy = 3;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==7) {
				shipsToDestroy = 4;	
			}
			
			// The torpedo count is fixed at 10000, and the briefing uses the infinite-ammo text
			// instead of a number.
			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFrameConvoyMissionName");
			description += "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameConvoyMissionDescription");
			description += "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
			
		}
		
		if (missionType == MissionType.protect) {
			
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.protect;
			
			// Ranks 4 to 7 set the ship count equal to the rank; lower ranks keep the current
			// value, whose field default is 1.
			if (PlayerPrefs.GetInt("playerRank")==4) {
				shipsToDestroy = 4;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==5) {
				shipsToDestroy = 5;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==6) {
				shipsToDestroy = 6;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==7) {
				shipsToDestroy = 7;	
			}
			
			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFrameProtectMissionName");
			description += "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameProtectMissionDescription");
			description += "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
			
		}
		
		if (missionType == MissionType.pirate) {
			
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.pirate;
			
			// Ranks 5 to 7 give one ship fewer than the rank; lower ranks keep the current value.
			if (PlayerPrefs.GetInt("playerRank")==5) {
				shipsToDestroy = 4;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==6) {
				shipsToDestroy = 5;	
			}
			
			if (PlayerPrefs.GetInt("playerRank")==7) {
				shipsToDestroy = 6;	
			}
			

			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFramePirateMissionName");
			description += "\n\n";
			description += Syladex.Localization.GetString("briefingGameFramePirateMissionDescription");
			description += "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
			
		}
	
/*
 * 				
 * SET MISSION ENVIRONMENT PART:
 * 
 */
		
		if (playerRank > 2) {
			// These flags are only ever set true here, so a true from an earlier call or from the
			// inspector stays.
			allowLight = true;	
		}
		
		if (playerRank >= 3) {
			
			// The int overload excludes the upper bound, so this is 0 or 1, a half chance of night
			// from rank 3 on.
			rnd = Random.Range(0,2);
			if (rnd==1) {
				isNight = true;
			}
		}
		
		if (playerRank > 5) {
			allowHeavy = true;	
		}
		
		// The two tests are opposite, so exactly one day or night line is added.
		if (isNight) {
			description += Syladex.Localization.GetString("briefingGameFrameNight") + "\n";
		}
		
		if (!isNight) {
			description += Syladex.Localization.GetString("briefingGameFrameDay") + "\n";	
		}
		
		if (hasMines) {
			description += Syladex.Localization.GetString("briefingGameFrameIsMines") + "\n";
		}
		
		// Markers at y of 0.6 or more, or -0.55 or less, get environment 1, with icebergs only if
		// hasIcebergs is set. The band between gets environment 0 without icebergs. The two tests
		// together cover every ordinary y, so one branch runs.
		if (transform.position.y >= .6f|transform.position.y <= -.55f) {
			crossLevelControl.GetComponent<CrossLevelControl>().environment = 1;
			crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
			if (hasIcebergs) {
				description += Syladex.Localization.GetString("briefingGameFrameIsIcebergs") + "\n";
				crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = true;
			}
		}
		
		if (transform.position.y > -.55f) {
			if (transform.position.y < .6f) {
				crossLevelControl.GetComponent<CrossLevelControl>().environment = 0;
				crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
			}
		}
	
		
		// Copies the computed values into the persistent object; environment and hasIcebergs were
		// already written above.
		crossLevelControl.GetComponent<CrossLevelControl>().shipsToDestroy = shipsToDestroy;
		crossLevelControl.GetComponent<CrossLevelControl>().torpedaAmmount = torpedaAmmount;
		crossLevelControl.GetComponent<CrossLevelControl>().allowLight = allowLight;
		crossLevelControl.GetComponent<CrossLevelControl>().allowMedium = allowMedium;
		crossLevelControl.GetComponent<CrossLevelControl>().allowHeavy = allowHeavy;
		crossLevelControl.GetComponent<CrossLevelControl>().isNight = isNight;
		crossLevelControl.GetComponent<CrossLevelControl>().hasMines = hasMines;
		crossLevelControl.GetComponent<CrossLevelControl>().missionDescription = description;
	}
	
	/// <summary>
	/// Only the branch that matches missionType formats a name, so FormatMissionName runs once per
	/// Start.
	/// </summary>
	private void ShowMissionName()
	{
		if (missionType == MissionType.combat) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameCombatMissionName"));
		}
		
		if (missionType == MissionType.sniper) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameSniperMissionName"));
		}
		
		if (missionType == MissionType.convoy) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameConvoyMissionName"));
		}
		
		if (missionType == MissionType.protect) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameProtectMissionName"));
		}
		
		if (missionType == MissionType.pirate) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFramePirateMissionName"));
		}
	}
	
	/// <summary>
	/// Builds the label in tempString one character at a time, breaking lines at 17 characters,
	/// then writes the result to missionNameText.
	/// </summary>
	private void FormatMissionName(string missionDescription)
	{
		foreach (char ch in missionDescription) {
			tempString += ch;
			count++;
			
			lineLength++;
			wordLength++;
			
			if (char.IsWhiteSpace(ch)&!ch.Equals('\n')) {
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}
			
			if (ch.Equals('\n'))
				lineLength = 0;
			
			
			
			// At 17 characters, if the current word is shorter than a line, a newline goes after
			// the last space and the line length restarts at that word's length; otherwise a
			// newline is appended here. Example: "Escort the convoy" reaches 17 at the final y,
			// the last space ends at 11, so the text becomes "Escort the " plus a newline plus
			// "convoy", and lineLength becomes 6.
			if (lineLength == 17) {
				if (whitespacePosition != tempString.Length && wordLength < lineLength) {
					tempString = tempString.Insert(whitespacePosition,"\n");
					lineLength = wordLength;
				}
				else
				{
					tempString += "\n";
					lineLength = 0;
				}
			}
			
			if (tempString.Length == count) {
				count = 0;
			}
		}
		missionNameText.GetComponent<GUIText>().text = tempString;
	}
}
