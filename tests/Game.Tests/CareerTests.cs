/*
 * Drives the career world map through a scripted Play session and checks what it stores in
 * PlayerPrefs and shows on screen. Each test seeds PlayerPrefs first, because the map reads its
 * missions, slot positions and rank from there when it opens. It then taps through the menus and
 * asserts on the stored strings, the marker objects, the briefing text and the CrossLevelControl
 * and MissionControl settings. The regeneration test reads each two-character entry of
 * worldMapInfo as a type digit followed by a rank digit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CareerTests
	{
		static GameObject[] Markers => GameObject.FindGameObjectsWithTag("GenericWorldMission");

		/// <summary>
		/// Numbers go in as ints except under worldMap keys: "1234567800" would parse and be stored
		/// as an int, and GetString would then read it back as an empty string.
		/// </summary>
		static Play ToMap(params (string key, string value)[] rows)
		{
			var play = new Play();
			foreach (var (key, value) in rows) {
				if (int.TryParse(value, out int number) && !key.StartsWith("worldMap")) {
					PlayerPrefs.SetInt(key, number);
				} else {
					PlayerPrefs.SetString(key, value);
				}
			}
			play.ToMainMenu().Do("tap CareerButton", "wait 0.4");
			return play;
		}

		[Fact]
		public void MapShowsTheStoredMissionsThePlayerAndTheSweepingPulse()
		{
			using Play play = ToMap();
			// With nothing seeded, these are the strings stored once the map is open.
			Assert.Equal("1111223344550000", PlayerPrefs.GetString("worldMapInfo"));
			Assert.Equal("1234567800", PlayerPrefs.GetString("worldMapPositions"));
			Assert.Equal("111101001", PlayerPrefs.GetString("worldMapMissionDaytime"));
			Assert.Equal("000011002", PlayerPrefs.GetString("worldMapMissionObstacles"));
			Assert.Equal(2, Markers.Length);
			// Compared through ToString, so only the digits it prints must agree, and float noise
			// below them is ignored.
			Assert.Equal(new Vector3(0.8853678f, 0.1828519f, 0f).ToString(), Markers[0].transform.position.ToString());
			Assert.Equal(new Vector3(-1.347257f, 0.1168875f, 0f).ToString(), Markers[1].transform.position.ToString());
			Assert.Equal("Combat patrol \nmission", play.Text("WorldMap/GenericWorldMission(Clone)/MissionName"));
			Assert.Equal("Missions completed: 0", play.Text("WorldMap/playerInfo/MissionsCompleted"));
			Assert.Equal("Ships destroyed: 0", play.Text("WorldMap/playerInfo/ShipsDestroyed"));
			Assert.Equal("Rank: Captain 3rd rank", play.Text("WorldMap/playerInfo/CurrentRank"));
			Assert.Equal("cptLow", Play.Find<SpriteRenderer>("ShoulderStraps").sprite.name);

			// The sweep, in order: a pulse appears at the upper left, the left marker's sonar
			// child turns on and its sibling grows past scale 1, the sonar turns off, the pulse is
			// removed, a new one appears, and leaving the map removes the current pulse.
			Assert.True(play.WaitFor(() => GameObject.Find("ScanPulse(Clone)") != null, 1.5f));
			Transform pulse = GameObject.Find("ScanPulse(Clone)").transform;
			Assert.True(pulse.position.x < -1.7f && pulse.position.y > 0.9f);
			GameObject leftSonar = Markers[1].transform.GetChild(1).GetChild(1).gameObject;
			Assert.True(play.WaitFor(() => leftSonar.activeSelf, 1));
			play.Do("wait 0.3");
			Assert.True(Markers[1].transform.GetChild(1).GetChild(0).localScale.x > 1);
			Assert.True(play.WaitFor(() => !leftSonar.activeSelf, 3));
			// The pulse variable keeps its reference after destruction; the overloaded == makes it
			// equal null once destroyed.
			Assert.True(play.WaitFor(() => pulse == null, 5));
			Assert.True(play.WaitFor(() => GameObject.Find("ScanPulse(Clone)") != null, 5));
			play.Do("tap BackToMainMenu", "wait 0.4");
			Assert.Null(GameObject.Find("ScanPulse(Clone)"));
		}

		// A done mission (type 0) gets a type allowed at the rank, the rank, a new free slot, a
		// daytime and obstacles by the rank rules.
		[Theory]
		[InlineData(2, "12", "1", "0")]
		[InlineData(4, "1234", "01", "0")]
		[InlineData(5, "12345", "01", "01")]
		[InlineData(6, "12345", "01", "012")]
		public void ADoneMissionIsRegeneratedByTheRankRules(int rank, string types, string daytimes, string obstacles)
		{
			using Play play = ToMap(("playerRank", rank.ToString()), ("worldMapInfo", "1101223344551111"), ("worldMapPositions", "1234567800"));
			string info = PlayerPrefs.GetString("worldMapInfo");
			Assert.Contains(info[2], types);
			Assert.Equal(rank.ToString()[0], info[3]);
			Assert.Equal("11", info.Substring(0, 2));
			string positions = PlayerPrefs.GetString("worldMapPositions");
			// The done mission's index 2 leaves slot 1, which becomes 0, and lands on one of the
			// two free slots at the end, so either order of the last two digits is accepted.
			Assert.True(positions == "1034567820" || positions == "1034567802", positions);
			Assert.Contains(PlayerPrefs.GetString("worldMapMissionDaytime")[1], daytimes);
			Assert.Contains(PlayerPrefs.GetString("worldMapMissionObstacles")[1], obstacles);
			Assert.Equal(rank + 1, Markers.Length);
		}

		[Fact]
		public void BriefingDescribesTheMarkerAndTheMissionStartsWithItsSettings()
		{
			using Play play = ToMap(("playerRank", "4"), ("worldMapInfo", "1411223344550000"), ("worldMapPositions", "0234567810"));
			play.Do("tap GenericWorldMission(Clone) 0", "wait 0.4");
			string text = play.Text("MissionBriefing");
			Assert.StartsWith("Mission briefing\n\nMission type: Combat patrol mission\n\n", text);
			Assert.Contains("Ships to destroy: 12\nTorpedoes: 14\n", text);
			Assert.All(text.Split('\n'), line => Assert.True(line.Length <= 40, line));
			// A text with no spaces, as in Japanese, breaks at 40 characters, each time afresh.
			string japanese = "敵の艦隊がこの海域に接近している。魚雷で全ての軍艦を撃沈せよ。民間船には決して当ててはならない。";
			for (int i = 0; i < 2; i++) {
				Play.Settings.missionDescription = japanese;
				play.Do("wait 0.02");
				Assert.Equal(japanese.Insert(40, "\n"), play.Text("MissionBriefing"));
			}
			CrossLevelControl settings = Play.Settings;
			Assert.Equal(CrossLevelControl.MissionType.combat, settings.missionType);
			Assert.Equal((0, 12, 14), (settings.missionIndex, settings.shipsToDestroy, settings.torpedaAmmount));
			Assert.Equal((true, true, false), (settings.allowLight, settings.allowMedium, settings.allowHeavy));
			Assert.Equal(1, settings.environment);

			// Escape leaves the briefing and the map comes back; the second tap then starts the
			// mission through the loading screen.
			play.Do("key Escape", "wait 0.4");
			Assert.NotNull(GameObject.Find("WorldMap"));
			play.Do("tap GenericWorldMission(Clone) 0", "wait 0.4", "tap StartMission");
			Assert.NotNull(GameObject.Find("LoadingScreen"));
			play.Do("wait 2.1");
			Assert.Equal("Mission", play.Scene);
			MissionControl mission = Play.Mission;
			Assert.Equal((MissionControl.MissionType.combat, 12, 14), (mission.missionType, mission.shipsToDestroy, mission.torpedaAmmount));
			Assert.NotNull(GameObject.Find("IceGameBox"));
			Assert.Null(GameObject.Find("NormalGameBox"));
		}

		// Counts by type and rank: combat from the marker's rank digit, the others from the stored rank.
		[Theory]
		[InlineData("11", 1, 10, 11, false, false)]
		[InlineData("17", 7, 13, 17, true, true)]
		[InlineData("21", 1, 1, 1, false, false)]
		[InlineData("33", 3, 2, 10000, true, false)]
		[InlineData("37", 7, 4, 10000, true, true)]
		[InlineData("45", 5, 5, 10000, true, false)]
		[InlineData("56", 6, 5, 10000, true, true)]
		public void MissionRulesFollowTypeAndRank(string row, int rank, int ships, int torpedoes, bool light, bool heavy)
		{
			using Play play = ToMap(("playerRank", rank.ToString()), ("worldMapInfo", row + "11223344550000"));
			play.Do("tap GenericWorldMission(Clone) 0", "wait 0.4");
			CrossLevelControl settings = Play.Settings;
			Assert.Equal((ships, torpedoes, light, heavy), (settings.shipsToDestroy, settings.torpedaAmmount, settings.allowLight, settings.allowHeavy));
			// A torpedo count of 10000 is how unlimited is stored, and the briefing says unlimited
			// only in that case.
			Assert.Equal(torpedoes == 10000, play.Text("MissionBriefing").Contains("Torpedoes: unlimited"));
		}

		[Fact]
		public void AWonMissionThatReachesTheTargetPromotesAndTheMapShowsTheRankUp()
		{
			using Play play = ToMap(("playerMissionsCompleted", "3"), ("worldMapInfo", "2111223344550000"));
			// Three completed missions plus this win make four, the count at which rank 1 is
			// promoted in the CheckRank row (1, 4, 4, 2), so the promotion is stored before the
			// complete menu appears.
			play.Do("tap GenericWorldMission(Clone) 0", "wait 0.4", "tap StartMission", "wait 2.1");
			Assert.True(play.FireAtShip());
			Assert.True(play.WaitFor(() => GameObject.Find("MissionCompleteMenu") != null, 5));
			Assert.Equal(2, PlayerPrefs.GetInt("playerRank"));
			Assert.Equal(4, PlayerPrefs.GetInt("playerMissionsCompleted"));
			play.Do("wait 0.1", "tap FinishMissionButton", "wait 2.1", "wait 0.5");
			Assert.Equal("Captain 2nd rank", play.Text("RankUp(Clone)/RankName"));
			Assert.Equal("cptMid", Play.Find<SpriteRenderer>("RankSprite").sprite.name);
			Assert.Equal(Syladex.Localization.GetString("rnkUpText"), play.Text("RankUp(Clone)/gratsText"));
			Assert.All(play.Text("RankUp(Clone)/RankDescription").Split('\n'), line => Assert.True(line.Length <= 35, line));
			Assert.Equal(12, PlayerPrefs.GetInt("MissionsToComplete"));
			// While the rank-up screen is up, the markers, the player info and the back button are
			// hidden; OK brings back three markers, one more than the new rank.
			Assert.Empty(Markers);
			Assert.Null(GameObject.Find("playerInfo"));
			Assert.Null(GameObject.Find("BackToMainMenu"));
			play.Do("tap OkRankUpButton", "wait 0.1");
			Assert.Equal(3, Markers.Length);
			Assert.NotNull(GameObject.Find("playerInfo"));
			Assert.Null(GameObject.Find("RankUp(Clone)"));
		}

		/// <summary>
		/// Ranks 2 to 6 give targets ten apart, from 12 at rank 2 (checked in the promotion test)
		/// up to 52, and rank 7 jumps to 127.
		/// </summary>
		[Theory]
		[InlineData(3, 22)]
		[InlineData(4, 32)]
		[InlineData(5, 42)]
		[InlineData(6, 52)]
		[InlineData(7, 127)]
		public void TheRankUpScreenSetsTheNextTarget(int rank, int target)
		{
			using var play = new Play();
			PlayerPrefs.SetInt("playerRank", rank);
			// Forcing showRankUpMenu makes the map show the rank-up screen, and that screen writes
			// MissionsToComplete.
			Play.Settings.showRankUpMenu = true;
			play.ToMainMenu().Do("tap CareerButton", "wait 0.5");
			Assert.Equal(target, PlayerPrefs.GetInt("MissionsToComplete"));
		}

		/// <summary>
		/// A rank is promoted only once completed missions reach the target, and only for ranks 1
		/// to 6: rank 7 with 200 of 127 stays at 7. showRankUpMenu is set only on a promotion.
		/// </summary>
		[Theory]
		[InlineData(1, 3, 4, 1)]
		[InlineData(1, 4, 4, 2)]
		[InlineData(6, 52, 52, 7)]
		[InlineData(7, 200, 127, 7)]
		public void CheckRankPromotesRanksOneToSixAtTheTarget(int rank, int completed, int target, int expected)
		{
			using var play = new Play();
			PlayerPrefs.SetInt("playerRank", rank);
			PlayerPrefs.SetInt("playerMissionsCompleted", completed);
			PlayerPrefs.SetInt("MissionsToComplete", target);
			Play.Settings.CheckRank();
			Assert.Equal(expected, PlayerPrefs.GetInt("playerRank"));
			Assert.Equal(expected != rank, Play.Settings.showRankUpMenu);
		}
	}
}
