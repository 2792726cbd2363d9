/*
 * Covers the pause menu during a mission, leaving and restarting a mission, and the results screen
 * for failed, won and career missions. Paused is the shared test for the paused state. It requires
 * a time scale of zero, the pause button showing its Play sprite, the pause menu present and the
 * game menu absent. The tests check MissionControl, PlayerPrefs and results text after scripted
 * taps and waits.
 */
using UnityEngine;
using Xunit;
using Type = CrossLevelControl.MissionType;

namespace Game.Tests
{
	public class PauseResultsTests
	{
		static bool Paused(Play play) =>
			Time.timeScale == 0 && Play.Find<SpriteRenderer>("PauseButton").sprite.name == "Play" && GameObject.Find("PauseMenu") != null && GameObject.Find("GameMenu") == null;

		[Fact]
		public void PauseStopsTheGameAndTheConfirmMenuLeadsBackOrOut()
		{
			using var play = new Play();
			play.Start(Type.combat, 5, 5);
			Assert.True(play.WaitFor(() => Play.Ships.Length == 1, 6));
			play.Do("tap PauseButton");
			Assert.True(Paused(play));
			Assert.Equal("Paused", play.Text("PauseMenu/PauseTitle"));
			Vector3 ship = Play.Ships[0].transform.position;
			// Six seconds of waiting while paused must leave the ship where it was and spawn no
			// second ship.
			play.Do("wait 6");
			Assert.Equal(ship, Play.Ships[0].transform.position);
			Assert.Single(Play.Ships);
			play.Do("tap PauseButton");
			Assert.Equal(1, Time.timeScale);
			Assert.NotNull(GameObject.Find("GameMenu"));
			play.Do("key Escape");
			Assert.True(Paused(play));
			// Once paused, neither Escape nor regained focus resumes the game.
			play.Do("key Escape", "focus on");
			Assert.True(Paused(play));
			play.Do("focus on");
			Assert.True(Paused(play));

			play.Do("tap ExitButton", "wait 0.02");
			Assert.Equal("Leave the mission?", play.Text("ConfirmMenu(Clone)/ConfirmHeader"));
			Assert.Equal("Yes", play.Text("ConfirmMenu(Clone)/YesButton"));
			// After Escape and No, the confirm menu is gone and the pause remains. A later Yes
			// goes to MainMenu with time running again.
			play.Do("key Escape", "tap NoButton");
			Assert.Null(GameObject.Find("ConfirmMenu(Clone)"));
			Assert.True(Paused(play));
			play.Do("tap ExitButton", "tap YesButton");
			Assert.Equal("MainMenu", play.Scene);
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void RestartReloadsTheMissionWithItsSettings()
		{
			using var play = new Play();
			play.Start(Type.combat, 4, 7).Do("key Space", "wait 0.1");
			MissionControl before = Play.Mission;
			// Restarting yields a new MissionControl with the same 4 ships and 7 torpedoes, and
			// the GUI is back to 7 even though one torpedo had already been launched.
			play.Do("tap PauseButton", "tap RestartButton", "wait 0.04");
			Assert.NotSame(before, Play.Mission);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal((4, 7), (Play.Mission.shipsToDestroy, Play.Mission.torpedaAmmount));
			Assert.Equal(7, Play.Find<MissionGUIControl>("MissionGUI").torpedaAmmount);
		}

		[Fact]
		public void AFailedMissionTypesItsResultsAndOffersARestart()
		{
			using var play = new Play();
			play.Start(Type.combat, 2, 1).Do("wait 0.1", "key Space");
			Assert.True(play.WaitFor(() => Play.Over, 6));
			play.Do("wait 0.5");
			Assert.Null(GameObject.Find("GameMenu"));
			Assert.Null(GameObject.Find("PauseButton"));
			Assert.Null(GameObject.Find("MissionGUI"));
			// Half a second in, the status is still being typed: some of "Mission failed" shows,
			// but not all of it.
			string typing = play.Text("MissionCompleteMenu/MissionStatus");
			Assert.True(typing.Length > 0 && typing.Length < "Mission failed".Length);
			play.Do("wait 2");
			Assert.Equal("Mission failed", play.Text("MissionCompleteMenu/MissionStatus"));
			Assert.Equal("Ships destroyed: 0", play.Text("MissionCompleteMenu/ShipsDestroyed"));
			Assert.Equal("Torpedoes launched: 1", play.Text("MissionCompleteMenu/TorpedoesLaunched"));
			Assert.Equal("Accuracy: 0%", play.Text("MissionCompleteMenu/Accuracy"));
			play.Do("key Escape");
			Assert.Equal("MainMenu", play.Scene);

			// With zero torpedoes the results are up within 3 seconds and still show 0% accuracy.
			// Restart then shows the loading image and loads a new mission.
			play.Start(Type.combat, 2, 0).Do("wait 3");
			MissionControl before = Play.Mission;
			Assert.Equal("Accuracy: 0%", play.Text("MissionCompleteMenu/Accuracy"));
			Assert.Equal("Torpedoes launched: 0", play.Text("MissionCompleteMenu/TorpedoesLaunched"));
			play.Do("tap RestartMissionButton", "wait 0.1");
			Assert.NotNull(GameObject.Find("LoadingImage"));
			Assert.Null(GameObject.Find("FinishMissionButton"));
			play.Do("wait 2");
			Assert.Equal("Mission", play.Scene);
			Assert.NotSame(before, Play.Mission);
		}

		[Fact]
		public void AWonMissionTruncatesTheAccuracyAndOffersOnlyFinish()
		{
			using var play = new Play();
			play.Start(Type.combat, 2, 3).Do("wait 0.1", "key Space");
			Assert.True(play.WaitFor(() => GameObject.Find("Torpeda(Clone)") == null, 4));
			Assert.True(play.FireAtShip());
			Assert.True(play.WaitFor(() => Play.Mission.shipsDestroyed == 1, 4));
			// Targets a ship that has not been hit and is still at y -0.7.
			Assert.True(play.FireAtShip(which: s => s.hitted == false && s.transform.position.y == -0.7f));
			Assert.True(play.WaitFor(() => Play.Over, 5));
			play.Do("wait 3");
			Assert.Equal("Mission completed", play.Text("MissionCompleteMenu/MissionStatus"));
			Assert.Equal("Torpedoes launched: 3", play.Text("MissionCompleteMenu/TorpedoesLaunched"));
			// Two hits from three launches is 66.6…, which the results show truncated to 66%.
			Assert.Equal("Accuracy: 66%", play.Text("MissionCompleteMenu/Accuracy"));
			Assert.Null(GameObject.Find("RestartMissionButton"));
		}

		// The won row (two digits a mission) is marked done, counted, and renewed on the map.
		[Fact]
		public void AWonCareerMissionIsSavedAndReplacedOnTheMap()
		{
			using var play = new Play();
			PlayerPrefs.SetString("worldMapInfo", "1121223344551111");
			play.ToMainMenu().Do("tap CareerButton", "wait 0.4", "tap GenericWorldMission(Clone) 1", "wait 0.4", "tap StartMission", "wait 2.1");
			Assert.True(play.FireAtShip());
			Assert.True(play.WaitFor(() => Play.Over, 5));
			// Winning changes the stored map string only at its third character, from 2 to 0,
			// before the map is shown again.
			Assert.Equal("1101223344551111", PlayerPrefs.GetString("worldMapInfo"));
			Assert.Equal(1, PlayerPrefs.GetInt("playerMissionsCompleted"));
			play.Do("wait 0.1", "tap FinishMissionButton", "wait 2.1", "wait 0.4");
			Assert.NotNull(GameObject.Find("WorldMap"));
			Assert.Null(GameObject.Find("RankUp(Clone)"));
			// Back on the map, the fourth character is 1 and the third is no longer 0.
			Assert.Equal("1", PlayerPrefs.GetString("worldMapInfo").Substring(3, 1));
			Assert.NotEqual('0', PlayerPrefs.GetString("worldMapInfo")[2]);
			Assert.Equal("Missions completed: 1", play.Text("WorldMap/playerInfo/MissionsCompleted"));
		}
	}
}
