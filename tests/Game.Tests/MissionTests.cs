/*
 * Starts each mission type with Play.Start, passing a type, a ship target, a torpedo count and an
 * optional tweak to the settings. The tests then follow ships, torpedoes, mines, icebergs, fog and
 * lights through object names and MissionControl fields. Count returns how many live objects carry
 * a name, and Warships is the current ships without civilians. Both are recomputed on every call,
 * so each reading is fresh. Most checks rest on timing windows, so each wait and WaitFor limit
 * sets how long a behavior may take before the test fails.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = CrossLevelControl.MissionType;

namespace Game.Tests
{
	public class MissionTests
	{
		static int Count(string name) => Play.Named(name).Length;

		static ShipController[] Warships => Play.Ships.Where(s => s.shipType != ShipController.ShipType.civilian).ToArray();

		[Fact]
		public void TorpedoesTurnWithThePeriscopeAndHitsSinkAndCountShips()
		{
			using var play = new Play();
			play.Start(Type.combat, 2, 3);
			Assert.Equal(3, Count("GUI_Torpeda(Clone)"));
			Assert.Equal("2", play.Text("GUI_Ships_to_destroy"));
			Assert.True(play.WaitFor(() => Play.Ships.Length == 1, 6));
			play.Do("wait 0.1");
			// Shortly after it appears, the only ship sits 1.8 to 1.9 units from the centre, on
			// either side.
			Assert.InRange(Math.Abs(Play.Ships[0].transform.position.x), 1.8f, 1.9f);

			Transform gun = GameObject.Find("TorpedaGun").transform;
			// The gun turns about 15 degrees in one second of RotateRight. One second of LeftArrow
			// brings it back near 0, which is read on both sides of the 0/360 wrap.
			play.Do("hold RotateRight 1");
			Assert.InRange(gun.eulerAngles.y, 14.9f, 15.6f);
			play.Do("key LeftArrow 1");
			Assert.True(gun.eulerAngles.y < 0.5f || gun.eulerAngles.y > 359.5f);

			ShipController first = Play.Ships[0];
			Assert.True(play.FireAtShip("tap FireButton"));
			play.Do("wait 0.2");
			Assert.Equal(2, Count("GUI_Torpeda(Clone)"));
			Assert.True(play.WaitFor(() => Play.Mission.shipsDestroyed == 1, 4));
			Assert.Equal(1, PlayerPrefs.GetInt("playerEnemyShipsDestroyed"));
			Light master = Play.Find<Light>("MasterLight");
			play.Do("wait 0.4");
			// Shortly after a sinking, the master light has its green lowered and its coroutine
			// running. About a second later it is back to white at intensity 1.2.
			Assert.True(master.color.g <= 0.3f && master.GetComponent<MasterLightControl>().coroutineWorking);
			play.Do("wait 0.6");
			Assert.Equal("1", play.Text("GUI_Ships_to_destroy"));
			Assert.True(master.color == Color.white && master.intensity == 1.2f);
			// The sunk ship's height is sampled and compared a second later to show that it keeps
			// going down.
			float y = first.transform.position.y;
			play.Do("wait 1");
			Assert.True(first.transform.position.y < y);
		}

		[Fact]
		public void NoTorpedoesLeftWithShipsRemainingFailsAndTheLightFlashesRedThenReturns()
		{
			using var play = new Play();
			// One torpedo against two ships: once it is spent with ships left, the mission must
			// fail within 6 seconds.
			play.Start(Type.combat, 2, 1).Do("wait 0.1", "key Space");
			Assert.True(play.WaitFor(() => Play.Over, 6));
			Assert.Equal(MissionControl.MissionStatus.failed, Play.Mission.missionStatus);
			// A Space press after the failure must not launch another torpedo.
			play.Do("key Space", "wait 0.1");
			Assert.Null(GameObject.Find("Torpeda(Clone)"));
			Light master = Play.Find<Light>("MasterLight");
			play.Do("wait 0.5");
			Assert.True(master.color.g < 0.2f);
			play.Do("wait 1.2");
			Assert.True(master.color == Color.white);
		}

		[Fact]
		public void SniperSendsOneShipAndStoresItsClass()
		{
			using var play = new Play(3);
			play.Start(Type.sniper, 1, 1, s => s.allowLight = s.allowHeavy = true);
			play.Do("wait 8");
			Assert.Single(Play.Ships);
			CrossLevelControl settings = Play.Settings;
			// The expected prefab name is taken from whichever single class the settings hold
			// after the start, so it follows the class that was actually stored.
			string stored = settings.allowLight ? "LightShip" : settings.allowHeavy ? "HeavyShip" : "MediumShip";
			Assert.Equal(1, new[] { settings.allowLight, settings.allowMedium, settings.allowHeavy }.Count(allowed => allowed));
			Assert.Equal(stored + "(Clone)", Play.Ships[0].name);
			Assert.True(play.FireAtShip());
			Assert.True(play.WaitFor(() => Play.Over, 5));
			Assert.Equal(MissionControl.MissionStatus.completed, Play.Mission.missionStatus);
		}

		[Fact]
		public void ClassicHitsSpinShipsRoundWithoutCountingThemInTheCareer()
		{
			using var play = new Play();
			play.Start(Type.classic, 10, 10);
			Assert.NotNull(GameObject.Find("GreenLight"));
			Assert.Equal(10, Play.Mission.shipsToDestroy);
			Assert.True(play.FireAtShip());
			// Each ship's x is sampled before and 0.1 seconds after firing to get its heading
			// sign. Two seconds after the hit, the struck ship must move with the opposite sign.
			var before = Play.Ships.ToDictionary(s => s, s => s.transform.position.x);
			play.Do("wait 0.1");
			var heading = before.Keys.ToDictionary(s => s, s => Math.Sign(s.transform.position.x - before[s]));
			Assert.True(play.WaitFor(() => Play.Mission.shipsDestroyed == 1, 4));
			play.Do("wait 2");
			ShipController ship = Play.Ships.Single(s => s.hitted);
			float x = ship.transform.position.x;
			play.Do("wait 0.1");
			Assert.Equal(-heading[ship], Math.Sign(ship.transform.position.x - x));
			// Classic hits leave the career count at 0, and the master light keeps the classic
			// intensity of 0.7.
			Assert.Equal(0, PlayerPrefs.GetInt("playerEnemyShipsDestroyed"));
			Assert.Equal(0.7f, Play.Find<Light>("MasterLight").intensity);
		}

		[Fact]
		public void ConvoyEntersFromTheLeftWithACivilianAndAWarshipReachingTheDestinationFails()
		{
			using var play = new Play();
			play.Start(Type.convoy, 2, 10000);
			Assert.Equal(1, Count("GUI_Torpeda(Clone)"));
			Assert.True(play.WaitFor(() => Play.Ships.Length == 3, 15));
			play.Do("wait 0.1");
			Assert.Single(Play.Ships, s => s.shipType == ShipController.ShipType.civilian);
			Assert.All(Play.Ships, s => Assert.True(s.lookRight));
			Assert.False(Play.Over);
			// A torpedo still running when the mission fails ends after the mission GUI has gone.
			Assert.True(play.WaitFor(() => Warships.Any(s => s.transform.position.x > 1.3f), 30));
			play.Do("key Space");
			Assert.True(play.WaitFor(() => Play.Mission.convoyLeft, 30));
			Assert.Contains(Warships, s => s.transform.position.x > 1.4f);
			play.Do("wait 0.1");
			Assert.True(Play.Over);
			Assert.Equal(MissionControl.MissionStatus.failed, Play.Mission.missionStatus);
			Assert.Null(GameObject.Find("MissionGUI"));
			Assert.True(play.WaitFor(() => GameObject.Find("Torpeda(Clone)") == null, 5));
		}

		[Fact]
		public void HittingTheCivilianFails()
		{
			using var play = new Play();
			play.Start(Type.convoy, 1, 10000);
			Assert.True(play.FireAtShip(which: s => s.shipType == ShipController.ShipType.civilian));
			Assert.True(play.WaitFor(() => Play.Over, 5));
			Assert.True(Play.Mission.civilianHit);
			Assert.Equal(MissionControl.MissionStatus.failed, Play.Mission.missionStatus);
		}

		[Fact]
		public void ProtectShipsFireSalvosAtTheTowerUntilItIsDestroyed()
		{
			using var play = new Play();
			play.Start(Type.protect, 4, 10000);
			Assert.NotNull(GameObject.Find("Tower"));
			play.Do("wait 0.1");
			Assert.NotNull(GameObject.Find("TowerIcon"));
			Assert.Equal("14", play.Text("GUI_platform_health"));
			Assert.True(play.WaitFor(() => Count("Missile(Clone)") > 0, 20));
			// The first damage drops health from 14 to 12, and the GUI label shows the new value.
			Assert.True(play.WaitFor(() => Play.Mission.platformHealth == 12, 5));
			Assert.Equal("12", play.Text("GUI_platform_health"));
			Assert.True(play.WaitFor(() => Play.Over, 120));
			Assert.True(Play.Mission.platformHealth <= 0);
			Assert.NotNull(GameObject.Find("TowerDestroyed"));
			Assert.Equal(MissionControl.MissionStatus.failed, Play.Mission.missionStatus);
		}

		[Fact]
		public void APirateReachingTheWaitingCivilianHijacksItAndFails()
		{
			using var play = new Play();
			play.Start(Type.pirate, 1, 10000).Do("wait 1");
			ShipController civilian = Play.Ships.Single(s => s.shipType == ShipController.ShipType.civilian);
			Assert.Equal("PirateShip(Clone)", Warships.Single().name);
			Assert.True(play.WaitFor(() => Play.Mission.civilianHijacked, 20));
			// The hijack happens with the civilian at exactly x 0, and the pirate is gone a little
			// over a second later.
			Assert.Equal(0, civilian.transform.position.x);
			play.Do("wait 1.1");
			Assert.Empty(Warships);
			Assert.Equal(MissionControl.MissionStatus.failed, Play.Mission.missionStatus);
		}

		[Fact]
		public void SinkingThePiratesWins()
		{
			using var play = new Play();
			play.Start(Type.pirate, 1, 10000).Do("wait 1");
			// Aims 0.7 units from the centre on the pirate's side at depth 1 before firing.
			play.Aim(0.7f * Math.Sign(Warships.Single().transform.position.x), 1);
			Assert.True(play.FireAtShip(which: s => s.shipType != ShipController.ShipType.civilian));
			Assert.True(play.WaitFor(() => Play.Over, 5));
			Assert.Equal(MissionControl.MissionStatus.completed, Play.Mission.missionStatus);
		}

		// At most this many warships at once, and that many are reached.
		[Theory]
		[InlineData(Type.combat, 5, 1, 3)]
		[InlineData(Type.combat, 2, 1, 2)]
		[InlineData(Type.convoy, 2, 1, 3)]
		[InlineData(Type.protect, 6, 4, 2)]
		[InlineData(Type.pirate, 4, 4, 1)]
		[InlineData(Type.pirate, 4, 5, 2)]
		public void SpawnsKeepToTheTypesLimitsAndShips(Type type, int ships, int rank, int most)
		{
			using var play = new Play();
			// Set before Start, because the pirate rows show that the rank changes the limit.
			PlayerPrefs.SetInt("playerRank", rank);
			play.Start(type, ships, 10000, s => s.allowLight = true);
			// seen keeps the largest number of ships present at once. Convoys count civilians too,
			// and the other types count warships only. The predicate always returns false, so
			// WaitFor watches for the whole 25 seconds. Example: combat with 5 ships at rank 1
			// must peak at exactly 3, while pirates peak at 1 at rank 4 and at 2 at rank 5.
			int seen = 0;
			play.WaitFor(() => {
				seen = Math.Max(seen, type == Type.convoy ? Play.Ships.Length : Warships.Length);
				return false;
			}, 25);
			Assert.Equal(most, seen);
			string[] allowed = type == Type.pirate ? new[] { "PirateShip(Clone)" } : new[] { "LightShip(Clone)", "MediumShip(Clone)" };
			Assert.All(Warships, s => Assert.Contains(s.name, allowed));
		}

		[Fact]
		public void MinesBobBelowTheLaneAndATorpedoHittingOneDestroysIt()
		{
			using var play = new Play();
			play.Start(Type.combat, 5, 5, s => s.hasMines = true);
			GameObject[] mines = Play.Named("Mine(Clone)");
			Assert.Equal(3, mines.Length);
			Assert.All(mines, m => Assert.InRange(m.transform.position.y, -1.11f, -0.99f));
			// Ranks the mines by |x / (z + 2.5)|, a bearing from a point at z -2.5, and picks the
			// one closest to straight ahead.
			GameObject target = mines.OrderBy(m => Math.Abs(m.transform.position.x / (m.transform.position.z + 2.5f))).First();
			play.Aim(target.transform.position.x, target.transform.position.z).Do("key Space");
			Assert.True(play.WaitFor(() => GameObject.Find("smallExplosion(Clone)") != null, 3));
			// After the explosion appears, the hit mine and the torpedo are both gone, and the
			// explosion itself is gone within a second.
			play.Do("wait 0.02");
			Assert.Equal(2, Count("Mine(Clone)"));
			Assert.Null(GameObject.Find("Torpeda(Clone)"));
			play.Do("wait 1");
			Assert.Null(GameObject.Find("smallExplosion(Clone)"));
		}

		[Fact]
		public void TheIceEnvironmentHasDriftingIcebergsThatStopTorpedoes()
		{
			using var play = new Play();
			play.Start(Type.combat, 5, 5, s => { s.environment = 1; s.hasIcebergs = true; });
			Assert.Null(GameObject.Find("NormalGameBox"));
			Assert.NotNull(GameObject.Find("IceGameBox"));
			GameObject[] icebergs = Play.Named("Iceberg(Clone)");
			Assert.Equal(2, icebergs.Length);
			GameObject target = icebergs.OrderBy(i => Math.Abs(i.transform.position.x / (i.transform.position.z + 2.5f))).First();
			float x = target.transform.position.x;
			play.Do("wait 0.5");
			// Drift in units per second, taken from half a second of movement; it is expected to
			// be about 0.05 in either direction.
			float drift = (target.transform.position.x - x) / 0.5f;
			Assert.Equal(0.05f, Math.Abs(drift), 0.01f);
			Vector3 at = target.transform.position;
			// Leads the shot by drift × (z + 3) / 1.5 on x. For example, drift 0.05 at z 1.5 gives
			// a lead of 0.15.
			play.Aim(at.x + drift * (at.z + 3f) / 1.5f, at.z).Do("key Space");
			Assert.True(play.WaitFor(() => GameObject.Find("smallExplosion(Clone)") != null, 3));
			// A Unity object converts to false once destroyed, so this shows the iceberg survives
			// while the torpedo is gone.
			Assert.True(target);
			Assert.Null(GameObject.Find("Torpeda(Clone)"));
		}

		[Fact]
		public void FogComesInAboutOneMissionInFourAndDrifts()
		{
			using var play = new Play();
			int fogs = 0;
			// Twenty starts must give between 2 and 9 fogs, a loose band around one in four. The
			// loop after it keeps restarting until a fog exists, so that its drift can be
			// measured.
			for (int i = 0; i < 20; i++) {
				play.Start(Type.combat, 5, 5);
				fogs += Count("Fog(Clone)");
			}
			Assert.InRange(fogs, 2, 9);
			Transform fog = GameObject.Find("Fog(Clone)")?.transform;
			while (fog == null) {
				play.Start(Type.combat, 5, 5);
				fog = GameObject.Find("Fog(Clone)")?.transform;
			}
			float x = fog.position.x;
			play.Do("wait 1");
			// The fog moves 0.05 units in one second, within 0.005.
			Assert.Equal(0.05f, Math.Abs(fog.position.x - x), 0.005f);
		}

		[Theory]
		[InlineData(Type.combat, 0, true, 0.4f, 1.2f)]
		[InlineData(Type.combat, 0, false, 1.2f, 3.6f)]
		[InlineData(Type.combat, 1, true, 0.4f, 1f)]
		[InlineData(Type.combat, 1, false, 1.2f, 4.92f)]
		[InlineData(Type.classic, 0, true, 0.7f, 2.1f)]
		public void NightIsDarkerAndTheSpriteLightsFollow(Type type, int environment, bool night, float master, float sprite)
		{
			// Each row gives the expected master and sprite intensities. For example, environment
			// 1 gives 0.4 and 1 at night, and 1.2 and 4.92 by day.
			using var play = new Play();
			play.Start(type, 5, 5, s => { s.environment = environment; s.isNight = night; }).Do("wait 0.1");
			Assert.Equal(master, Play.Find<Light>("MasterLight").intensity, 0.001f);
			Assert.Equal(sprite, Play.Find<Light>("SpriteLight").intensity, 0.001f);
		}

		// Up to 20 torpedoes each has an icon that leaves on launch; past 20 one icon is renewed.
		[Fact]
		public void TorpedoIconsLeaveOneByOne()
		{
			using var play = new Play();
			// One launch out of four leaves three icons, and the second launch waits until the
			// first torpedo is gone.
			play.Start(Type.combat, 5, 4).Do("wait 0.1", "key Space", "wait 0.2");
			Assert.Equal(3, Count("GUI_Torpeda(Clone)"));
			Assert.True(play.WaitFor(() => GameObject.Find("Torpeda(Clone)") == null, 5));
			play.Do("key Space", "wait 0.2");
			Assert.Equal(2, Count("GUI_Torpeda(Clone)"));
			Assert.Equal(2, Play.Find<MissionGUIControl>("MissionGUI").torpedaAmmount);
			Assert.True(play.WaitFor(() => GameObject.Find("Torpeda(Clone)") == null, 5));
			// Counts icons among the MissionGUI's direct children only, showing that the count
			// stays at two after the torpedo ends.
			Assert.Equal(2, GameObject.Find("MissionGUI").transform.Cast<Transform>().Count(icon => icon.name == "GUI_Torpeda(Clone)"));
		}
	}
}
