/*
 * Drives a whole classic game through one Play instance, which the using declaration disposes at
 * the end. It opens the classic menu, checks the settings the start button stores, and sinks ships
 * until the complete menu shows. Back on the menu, the number of ShipsFighted entries must equal
 * the stored record.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ClassicTests
	{
		[Fact]
		public void ClassicGameStartsWithItsSettingsAndItsRecordShowsOnTheMenu()
		{
			using var play = new Play();
			play.ToMainMenu().Do("tap ClassicGameButton", "wait 0.4");
			Assert.Equal("Your record:", play.Text("ClassicMenu/ClassicGameRecord"));
			Assert.Equal("Start", play.Text("ClassicMenu/StartClassicGameButton"));
			Assert.Empty(Play.Named("ShipsFighted"));
			play.Do("tap StartClassicGameButton");
			CrossLevelControl settings = Play.Settings;
			Assert.Equal(CrossLevelControl.MissionType.classic, settings.missionType);
			Assert.Equal((10, 10), (settings.shipsToDestroy, settings.torpedaAmmount));
			Assert.Equal((false, true, false), (settings.allowLight, settings.allowMedium, settings.allowHeavy));
			Assert.False(settings.isNight || settings.hasMines || settings.hasIcebergs);
			Assert.NotNull(GameObject.Find("LoadingScreen"));
			// The loading screen keeps MainMenu for about two seconds before Mission loads, so the
			// waits of 1.9 and then 0.2 fall on either side of that switch.
			play.Do("wait 1.9");
			Assert.Equal("MainMenu", play.Scene);
			play.Do("wait 0.2");
			Assert.Equal("Mission", play.Scene);

			Assert.True(play.FireAtShip());
			Assert.True(play.WaitFor(() => Play.Mission.shipsDestroyed == 1, 5));
			// Space is pressed only while no torpedo is in flight, so the loop keeps firing one
			// shot at a time until the complete menu appears or 120 seconds pass.
			Assert.True(play.WaitFor(() => {
				if (GameObject.Find("Torpeda(Clone)") == null) {
					play.Do("key Space");
				}
				return GameObject.Find("MissionCompleteMenu") != null;
			}, 120));
			int record = PlayerPrefs.GetInt("ClassicRecords");
			Assert.InRange(record, 1, 10);
			play.Do("wait 0.1", "tap FinishMissionButton", "wait 2.1", "wait 0.4", "tap ClassicGameButton", "wait 0.4");
			Assert.Equal(record, Play.Named("ShipsFighted").Length);
		}
	}
}
