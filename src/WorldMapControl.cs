/*
 * Builds the career world map from digit strings kept in PlayerPrefs. worldMapInfo holds one pair
 * per mission: a type digit from 1 to 5, or 0 for empty, followed by a rank digit.
 * worldMapPositions gives each map slot the mission number plus one, or 0 when the slot is free.
 * The daytime and obstacle strings hold one digit per mission. Start refills the empty pairs up to
 * playerRank and then instantiates those missions.
 */
using UnityEngine;

public class WorldMapControl : MonoBehaviour {
	int missionsToShow = 1;
	public GameObject crossLevelControl;
        public bool allowCombatMissions = true;
        public bool allowSniperMissions;
        public bool allowConvoyMissions;
        public bool allowProtectMissions;
        public bool allowPirateMissions;
        /// <summary>
        /// SaveAllowedMissions fills this in the fixed order Combat, Sniper, Convoy, Protect,
        /// Pirate. ManageWorldMapMissionsData draws mission kinds from it, so it must be filled
        /// first.
        /// </summary>
        public string[] allowedMissions;
	/// <summary>
	/// Seconds left until the next scan pulse. Starting at 1 makes the first pulse appear about a
	/// second after load; later pulses come every pulseRateMax (5) seconds.
	/// </summary>
	float pulseRateCurrent = 1;	
	float pulseRateMax = 5;
	public GameObject rankUpMenu;
	public GameObject pulse;
	/// <summary>
	/// Map positions indexed by the slot numbers in worldMapPositions; they are added to this
	/// object's position when missions are placed. There are ten entries, one for each slot of the
	/// default string.
	/// </summary>
	Vector3[] missionsLocations = new Vector3[] {
        new Vector3(0.8853678f, 0.1828519f, 0f),
        new Vector3(-1.347257f, 0.1168875f, 0f),
        new Vector3(-0.9008069f, -0.163386f, 0f),
        new Vector3(-0.6005448f, -0.4560366f, 0f),
        new Vector3(0.3156397f, -0.4399297f, 0f),
        new Vector3(-1.066984f, 0.4555515f, 0f),
        new Vector3(0.5204162f, -0.177279f, 0f),
        new Vector3(-0.2237755f, 0.01369184f, 0f),
        new Vector3(0.00767839f, 0.7066045f, 0f),
        new Vector3(0.1777561f, 0.3742162f, 0f)	};
		bool setMissionRankToCurrent;
	public GameObject worldMission;
	//UI Labels 
	public GameObject shipsDestroyedText;
	public GameObject missionsCompletedText;
	public GameObject currentRankText;
	int playerRankID;
	string playerRank;
	public GameObject shoulderStraps;
	
	public Sprite cptLow;
	public Sprite cptMid;
	public Sprite cptHigh;
	public Sprite admrlLow;
	public Sprite admrlMid;
	public Sprite admrlHigh;
	public Sprite admrlTop;
	                           
	void Start () {
        // Defaults are written only when a key is absent, so saved progress is kept.
        if (!PlayerPrefs.HasKey("worldMapInfo"))
            {PlayerPrefs.SetString ("worldMapInfo", "1111223344550000");}
        if (!PlayerPrefs.HasKey("worldMapPositions"))
            {PlayerPrefs.SetString ("worldMapPositions", "1234567800");}
        if (!PlayerPrefs.HasKey("worldMapMissionDaytime"))
            {PlayerPrefs.SetString ("worldMapMissionDaytime", "111101001");}
        if (!PlayerPrefs.HasKey("worldMapMissionObstacles"))
            {PlayerPrefs.SetString ("worldMapMissionObstacles", "000011002");}
		
		// Each rank threshold switches one more mission kind on; nothing here switches a kind off.
		if (PlayerPrefs.GetInt("playerRank") >= 1) {
            allowCombatMissions = true;
        }
        if (PlayerPrefs.GetInt("playerRank") >= 2) {
            allowSniperMissions = true;
        }
        if (PlayerPrefs.GetInt("playerRank") >= 3) {
            allowConvoyMissions = true;
        }
        if (PlayerPrefs.GetInt("playerRank") >= 4) {
            allowProtectMissions = true;
        }
        if (PlayerPrefs.GetInt("playerRank") >= 5) {
            allowPirateMissions = true;
        }

        // One more mission than the rank, but from rank 7 up just the rank: rank 3 gives 4, rank 7
        // gives 7.
        missionsToShow = PlayerPrefs.GetInt("playerRank") + 1;
        if (PlayerPrefs.GetInt("playerRank") >= 7){
			missionsToShow = PlayerPrefs.GetInt("playerRank");
		}
        // Order matters. allowedMissions must exist before empty pairs are refilled, and the
        // refill must be saved before ReadWorldMapMissionsData reads worldMapInfo back.
        ShowPlayerInformation();
        SaveAllowedMissions();
        ManageWorldMapMissionsData();
        ReadWorldMapMissionsData();
		ScanPulse();
	}

	void Update() {
		// Clearing the flag right away shows the menu once per request rather than once per frame.
		if (crossLevelControl.GetComponent<CrossLevelControl>().showRankUpMenu) {
		Instantiate(rankUpMenu, rankUpMenu.transform.position, rankUpMenu.transform.rotation);
		crossLevelControl.GetComponent<CrossLevelControl>().showRankUpMenu = false;}
		
		ScanPulse();
	}

    /// <summary>
    /// Ranks 1 to 7 choose a localized title and a shoulder-strap sprite. For any other rank,
    /// playerRank stays null, which string concatenation treats as empty, and the sprite is left
    /// unchanged.
    /// </summary>
    void ShowPlayerInformation(){
		missionsCompletedText.GetComponent<GUIText>().text = Syladex.Localization.GetString("careerGameFrameMissionsCompleted") + PlayerPrefs.GetInt("playerMissionsCompleted");
        shipsDestroyedText.GetComponent<GUIText>().text = Syladex.Localization.GetString("careerGameFrameShipsDestroyed") + PlayerPrefs.GetInt("playerEnemyShipsDestroyed");
        playerRankID = PlayerPrefs.GetInt("playerRank"); 
		if (playerRankID == 1) { 
			playerRank = Syladex.Localization.GetString("cptLow"); 
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptLow;
		}
		if (playerRankID == 2) { 
			playerRank = Syladex.Localization.GetString("cptMid");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptMid;
		}
		if (playerRankID == 3) { 
			playerRank = Syladex.Localization.GetString("cptHigh");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptHigh;
		}
		if (playerRankID == 4) { 
			playerRank = Syladex.Localization.GetString("admrlLow");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlLow;
		}
		if (playerRankID == 5) { 
			playerRank = Syladex.Localization.GetString("admrlMid");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlMid;
		}
		if (playerRankID == 6) { 
			playerRank = Syladex.Localization.GetString("admrlHigh");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlHigh;
		}
		if (playerRankID == 7) { 
			playerRank = Syladex.Localization.GetString("admrlTop");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlTop;
		}
        currentRankText.GetComponent<GUIText>().text = Syladex.Localization.GetString("careerGameFrameCurrentRank") + playerRank;   
    }

	
	/// <summary>
	/// Returns the digit at missionIndex in worldMapMissionObstacles, or 0 when the index is past
	/// the end. Every character must be a digit, or int.Parse throws.
	/// </summary>
	int GetMissionObstacles(int missionIndex){
	
               int i = 0; 
               string instring = PlayerPrefs.GetString("worldMapMissionObstacles");
               int val = 0;
               foreach (char s in instring.ToCharArray()) {
                  int digValue = int.Parse(s.ToString());
                  if (i == missionIndex){
                          val = digValue;
                  }
         
                  if(i == instring.ToCharArray().Length){
                      print ("NOTHING FOUND, RETURNING 0");
                      }
                  i++; 
               }
         return val; 
    	}
	
	void SetMissionObstacles(int missionIndex){ 
		int i = 0;
		string instring = PlayerPrefs.GetString("worldMapMissionObstacles");
		foreach (char s in instring.ToCharArray()) {
			{
				int DigValue = int.Parse(s.ToString());
				if (i == missionIndex) {
					int val = 1; 
                    if (PlayerPrefs.GetInt("playerRank") > 4) {
					    val = Random.Range(0, 2);
                    }
					// Net result by rank: up to rank 4 always 0, rank 5 gives 0 or 1, and rank 6
					// and above gives 0, 1 or 2.
					if (PlayerPrefs.GetInt("playerRank") >= 6)
					    {val = Random.Range(0,3);} else if (PlayerPrefs.GetInt("playerRank") <= 4) {val = 0;}
					char[] destTmp = instring.ToCharArray();
					destTmp[i] = char.Parse(val.ToString());
					instring = new string(destTmp);
					PlayerPrefs.SetString("worldMapMissionObstacles", instring); 
					return;
				}
				i++;
			}
		} 
	return;
    }	

	/// <summary>
	/// Same lookup on worldMapMissionDaytime; an index past the end yields 0, which is read as
	/// night.
	/// </summary>
	int GetMissionDaytime(int missionIndex){
	
               int i = 0; 
               string instring = PlayerPrefs.GetString("worldMapMissionDaytime");
               int val = 0;
               foreach (char s in instring.ToCharArray()) {
                  int digValue = int.Parse(s.ToString());
                  if (i == missionIndex){
                          val = digValue;
                  }
         
                  if(i == instring.ToCharArray().Length){
                      print ("NOTHING FOUND, RETURNING 0");
                      }
                  i++; 
               }
         return val; 
    	}
	
	void SetMissionDaytime(int missionIndex){ 
		int i = 0;
		string instring = PlayerPrefs.GetString("worldMapMissionDaytime");
		foreach (char s in instring.ToCharArray()) {
			{
				int DigValue = int.Parse(s.ToString());
				if (i == missionIndex) {
                    int val = 1;
					// Up to rank 3 a mission is always daytime (1); from rank 4 it is day or night
					// with equal chance.
					if (PlayerPrefs.GetInt("playerRank") > 3) {
					     val = Random.Range(0, 2);
                    }
                    else {val = 1;}
					char[] destTmp = instring.ToCharArray();
					destTmp[i] = char.Parse(val.ToString());
					instring = new string(destTmp);
					PlayerPrefs.SetString("worldMapMissionDaytime", instring);
					return;
				}
				i++;
			}
		} 
	return;
    }


    /// <summary>
    /// Moves a mission to a different free slot in three passes. First it marks the mission's
    /// current slot 9 while counting the free 0 slots, then it claims one free slot, and finally it
    /// turns the 9 back into 0 so the old slot is freed.
    /// </summary>
    void SetMissionPosition(int missionIndex) {
		missionIndex += 1;
        int i = 0;
        int i2 = 0;
        bool found = false;
        string instring = PlayerPrefs.GetString("worldMapPositions");
        foreach (char s in instring.ToCharArray()) {
            {
                int DigValue = int.Parse(s.ToString());
                if (DigValue == missionIndex) {
                    DigValue = 9;
					char[] destTmp = instring.ToCharArray();
					destTmp[i2] = char.Parse(DigValue.ToString()); 
					instring = new string(destTmp);
                }
                // The old slot was set to 9 just above, so it is not counted as free and cannot be
                // picked again.
                if (DigValue == 0){i++;}
                i2++;
            }
        }
		i2 = 0;
		foreach (char s in instring.ToCharArray()) {
            {
                int DigValue = int.Parse(s.ToString());
				if (DigValue == 0 && !found){
					int index = Random.Range(0, 5);
					// Random.Range(0, 5) yields 0 to 4, so each free slot is taken with a chance
					// of 1 in 5, and the last remaining one (i == 1) is always taken. With the
					// default 1234567800 and mission 0, the first pass gives 9234567800. If slot 8
					// is skipped, slot 9 is taken, giving 9234567801, and the last pass gives
					// 0234567801.
					if (index == 4 || i == 1) {
                        found = true;
						char[] destTmp = instring.ToCharArray();
						destTmp[i2] = char.Parse(missionIndex.ToString());
						instring = new string(destTmp);
                    }
					i--;
				}
				i2++;
			}

		}
		i2 = 0;

		foreach (char s in instring.ToCharArray()) {
            {
                int DigValue = int.Parse(s.ToString());
                if (DigValue == 9) {
                    DigValue = 0;
					char[] destTmp = instring.ToCharArray();
					destTmp[i2] = char.Parse(DigValue.ToString());
					instring = new string(destTmp); 
                }
                i2++;
            }
        }

        PlayerPrefs.SetString("worldMapPositions", instring); 
    }
	
	/// <summary>
	/// Returns the slot holding missionIndex + 1, or 0 when no slot holds it. With the default
	/// string, mission 2 is in slot 2.
	/// </summary>
	int GetMissionPosition(int missionIndex) {
		missionIndex += 1;
		int i = 0;
		string instring = PlayerPrefs.GetString("worldMapPositions");
		int val = 0;
		foreach (char s in instring.ToCharArray()) {
			{
				int DigValue = int.Parse(s.ToString());
				if (DigValue == missionIndex) {
					val = i;
				}
				
				if(i == instring.ToCharArray().Length){
					print ("NOTHING FOUND, RETURNING 0");
                }
				i++;
			}
		}
		return val;
	}
	
	// Managing data (Populate data rows)
    void ManageWorldMapMissionsData() {
        // Walks worldMapInfo as pairs: i is the character index, i2 the place within the pair (0
        // for type, 1 for rank), and i3 the mission number.
        int i = 0;
        int i2 = 0;
        int i3 = 0;
        string instring = PlayerPrefs.GetString("worldMapInfo");
        foreach (char s in instring.ToCharArray()) {
            int DigValue = int.Parse(s.ToString());
			if (i2 == 0) {
				// A type digit of 0 marks an empty mission. It gets a new slot, daytime and
				// obstacles, plus a random kind from allowedMissions written as a digit from 1 to
				// 5.
				if (DigValue == 0) {
					SetMissionPosition (i3); 
					SetMissionDaytime (i3); 
					SetMissionObstacles (i3);
					setMissionRankToCurrent = true;
					int dif = Random.Range (0, allowedMissions.Length);
					if (allowedMissions [dif] == "CombatMission")
						{DigValue = 1;}
					if (allowedMissions [dif] == "SniperMission")
						{DigValue = 2;}
					if (allowedMissions [dif] == "ConvoyMission")
						{DigValue = 3;}
					if (allowedMissions [dif] == "ProtectMission")
						{DigValue = 4;}
					if (allowedMissions [dif] == "PirateMission")
						{ DigValue = 5; }
						char[] destTmp = instring.ToCharArray();
						destTmp[i] = char.Parse(DigValue.ToString());
						instring = new string(destTmp);
					
				}
			}
				if (i2 == 1) {
					if (setMissionRankToCurrent) {
						setMissionRankToCurrent = false;
						char[] destTmp = instring.ToCharArray();
						// char.Parse takes a single character, so this needs playerRank to be
						// between 0 and 9.
						destTmp[i] = char.Parse(PlayerPrefs.GetInt("playerRank").ToString());
						instring = new string(destTmp);
					}
				}

            if (i2 == 1) {
                i2 = 0;
                i3++;
            }
            else {
                i2++;
            }
            i++;
            // Stops after the pair of mission playerRank and saves only then. For example, rank 6
            // on the default string refills pair 6 from 00 to 36 if the convoy kind is drawn. If
            // the string has no pair for that mission, nothing is saved.
            if (i3 > PlayerPrefs.GetInt("playerRank")) {
                PlayerPrefs.SetString ("worldMapInfo", instring);
				return;
            }
        }
		return;
    }
	
	
	// Reading data from data rows and creating missions from reading
    void ReadWorldMapMissionsData() {
        // Uses the same pair walk but only reads. Missions above playerRank are skipped, though
        // the loop still runs to the end.
        int i = 0;
        int i2 = 0;
        int i3 = 0;
        GameObject gm;
        string instring = PlayerPrefs.GetString("worldMapInfo");
        foreach (char s in instring.ToCharArray()) {
            int DigValue = int.Parse(s.ToString());
            if (i2 == 0) {
                if (i3 <= PlayerPrefs.GetInt("playerRank")) {
                    // Each mission is placed at the position of its slot, offset by this object,
                    // and parented to it.
                    gm = Instantiate(worldMission, missionsLocations[GetMissionPosition(i3)] + transform.position, transform.rotation);
					char[] destTmp = instring.ToCharArray();
					gm.GetComponent<GenericMissionControl>().playerRank = int.Parse(destTmp[i + 1].ToString());
					gm.GetComponent<GenericMissionControl>().missionIndex = i3;
                    gm.transform.parent = transform;
                    if (DigValue == 1) {gm.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.combat;}
                    if (DigValue == 2) {gm.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.sniper;}
                    if (DigValue == 3) {gm.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.convoy;}
                    if (DigValue == 4) {gm.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.protect;}
                    if (DigValue == 5) {gm.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.pirate;}
				
	                // A daytime digit of 1 means day and 0 means night. An obstacle digit of 0
	                // means none, 1 mines only and 2 icebergs only.
	                if (GetMissionDaytime(i3) == 1) {gm.GetComponent<GenericMissionControl>().isNight = false;}
	                if (GetMissionDaytime(i3) == 0) {gm.GetComponent<GenericMissionControl>().isNight = true;}
	                if (GetMissionObstacles(i3) == 0) {gm.GetComponent<GenericMissionControl>().hasMines = false; gm.GetComponent<GenericMissionControl>().hasIcebergs = false;}
	                if (GetMissionObstacles(i3) == 1) {gm.GetComponent<GenericMissionControl>().hasMines = true; gm.GetComponent<GenericMissionControl>().hasIcebergs =false;}
	                if (GetMissionObstacles(i3) == 2) {gm.GetComponent<GenericMissionControl>().hasMines = false; gm.GetComponent<GenericMissionControl>().hasIcebergs = true;}
                }
            }
            if (i2 == 1) {
                i2 = 0;
                i3++;
            }
            else {
                i2++;
            }
            i++;
        }
    }
	
	//Scan mission lines pulse
	void ScanPulse() {
		if (pulseRateCurrent > 0)
		{
			pulseRateCurrent -= Time.deltaTime;			
		}
		
		if (pulseRateCurrent <= 0)
		{
			pulseRateCurrent = pulseRateMax;
			// Screen point (0, Screen.height) is the top-left corner; the pulse spawns there, 9.8
			// units in front of the main camera.
			Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 9.8f));
			Instantiate(pulse, screenPos, pulse.transform.rotation);
		}
	}

    /// <summary>
    /// Counts the enabled kinds, allocates exactly that many entries, then fills them in the same
    /// order. For example, rank 3 gives CombatMission, SniperMission and ConvoyMission.
    /// </summary>
    void SaveAllowedMissions() {
        int i = 0;
        
        if (allowCombatMissions) {
            i++;
        }
        if (allowSniperMissions) {
            i++;
        }
        if (allowConvoyMissions) {
            i++;
        }
        if (allowProtectMissions) {
            i++;
        }
        if (allowPirateMissions) {
            i++;
        }

        allowedMissions = new string[i];
        i = 0;

        if(allowCombatMissions)
        {
            allowedMissions[i] = "CombatMission";
            i++;
        }
        if (allowSniperMissions) {
            allowedMissions[i] = "SniperMission";
            i++;
        }
        if (allowConvoyMissions) {
            allowedMissions[i] = "ConvoyMission";
            i++;
        }
        if (allowProtectMissions) {
            allowedMissions[i] = "ProtectMission";
            i++;
        }
        if (allowPirateMissions) {
            allowedMissions[i] = "PirateMission";
            i = 0;
        }
    }
} 
