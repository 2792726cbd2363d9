/*
 * Builds the mission scene: a camera stand carrying the torpedo gun, lights and play boxes, the
 * tower with its fire zones, and the game, pause, confirm and results menus. It also makes prefabs
 * for torpedoes, missiles, explosions, mines, icebergs, fog and five ships. Objects are created
 * first and held in locals. Each script's references are set in its With callback, which runs as
 * soon as the script is added, so only objects made earlier can be wired that way. Several
 * objects, among them the tower and the results menu, start inactive.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	internal static partial class Scenes
	{
		// The camera looks along +z at the ship lane (y -0.7, z 1, x -2..2). Buttons sit behind the
		// camera at z -6, out of the way of torpedoes and ships.
		static void Mission()
		{
			GameObject clc = Session.crossLevelControl;
			// The stand carries the camera and the gun. Its yaw of 180 and theirs add up to 360,
			// so both face +z from z -2.5 toward the lane.
			GameObject stand = Obj("CameraStand", null, 0, -0.9f, -2.5f).Turn(180).With<AudioSource>();
			Camera camera = MainCamera(stand, 0, 0, 0, 1.2f);
			GameObject gun = Obj("TorpedaGun", stand).Turn(180);
			stand.With<CameraControl>(c => c.MyCamera = camera);
			GameObject control = Obj("MissionControl").With<MissionControl>(m => { m.spawnTimeMin = 3; m.spawnTimeMax = 5; });

			GameObject masterLight = Obj("MasterLight", null, 0, 2, 0).With<Light>().With<MasterLightControl>(m => m.crossLevelControl = clc);
			GameObject greenLight = Obj("GreenLight", null, 0, 1.5f, 0).With<Light>(l => l.color = new Color(0.6f, 1, 0.6f));
			// The normal and ice boxes share one position, and only the normal one starts active.
			// Each has its own SpriteLight child, and the ice one is flagged with iceLevel.
			GameObject normalBox = Obj("NormalGameBox", null, 0, -0.5f, 3).Sprite();
			Obj("SpriteLight", normalBox, 0, 0.5f).With<Light>().With<SpriteLightControl>();
			GameObject iceBox = Obj("IceGameBox", null, 0, -0.5f, 3, false).Sprite();
			Obj("SpriteLight", iceBox, 0, 0.5f).With<Light>().With<SpriteLightControl>(s => s.iceLevel = true);

			// Starts inactive. At y -0.7 it sits at the lane's height, but one unit further along
			// z than the lane.
			GameObject tower = Obj("Tower", null, 0, -0.7f, 2, false).Tag("Tower").Box(0.6f, 1, 0.6f);
			Obj("TowerSprite", tower).Sprite();
			Obj("TowerDestroyed", tower, 0, 0, 0, false).Sprite();
			// Local z -1 on the tower at z 2 puts each fire zone on the lane at z 1, 0.95 to
			// either side of the tower's x.
			Obj("FireZone", tower, 0.95f, 0, -1).Box(0.1f);
			Obj("FireZone", tower, -0.95f, 0, -1).Box(0.1f);
			// Reaches 4 to each side of x 0 at z 2.8, past both the lane at z 1 and the tower at z
			// 2.
			Obj("MissCatcher", null, 0, -0.8f, 2.8f).Box(8, 2, 0.2f);
			Obj("ConvoyDestination", null, 1.8f, -0.7f, 1).Box(0.1f);

			GameObject smallExplosion = Prefab("smallExplosion").Sprite();
			GameObject torpeda = Prefab("Torpeda").Box(0.06f, 1, 0.1f).Sprite().With<Torpeda>(t => { t.crossLevelControl = clc; t.smallExplosion = smallExplosion; });
			// TorpedaStart holds the torpedo prefab and the transform of the gun, the stand's
			// child made above.
			Obj("TorpedaStart").With<TorpedaStart>(t => { t.Torpeda = torpeda; t.TorpedaGun = gun.transform; });
			// Placed at the tower's position (0, -0.7, 2). Missile holds this prefab as its
			// explosion.
			GameObject explosion = Prefab("Explosion", 0, -0.7f, 2).Sprite().With<explosion>();
			// Every ship below shares this missile prefab and the BlastSound prefab.
			GameObject missile = Prefab("Missile").Box(0.05f, 1, 0.05f).Sprite().With<Missile>(m => m.explosion = explosion);
			GameObject blastSound = Prefab("BlastSound").With<AudioSource>();
			GameObject mine = Prefab("Mine", 0, -1, -1).Box(0.15f, 1, 0.15f).Sprite().With<MineControl>();
			GameObject iceberg = Prefab("Iceberg", 0, -0.9f, 0).Box(0.3f, 1, 0.2f).Sprite().With<IcebergControl>(i => {
				i.icebergSprite_1 = Blank("Iceberg1");
				i.icebergSprite_2 = Blank("Iceberg2");
			});
			// Carries both a SpriteRenderer and a MeshRenderer. blink_torpeda is pointed at the
			// MeshRenderer on the next line, once both components exist.
			GameObject guiTorpeda = Prefab("GUI_Torpeda").Sprite().With<MeshRenderer>().With<blink_torpeda>();
			guiTorpeda.Get<blink_torpeda>().meshRenderer = guiTorpeda.Get<MeshRenderer>();

			// Holds the ship and tower icons and starts inactive, as does the tower icon. The
			// ships counter and platform health texts are made at top level, outside it.
			GameObject missionGui = Obj("MissionGUI", null, 0, 0, 0, false);
			GameObject shipIcon = Obj("ShipIcon", missionGui, 0.1f).Sprite();
			GameObject towerIcon = Obj("TowerIcon", missionGui, -0.1f, 0, 0, false).Sprite();
			GameObject shipsCounter = Obj("GUI_Ships_to_destroy").Text();
			GameObject platformHealth = Obj("GUI_platform_health", null, 0, 0, 0, false).Text();

			// Its buttons sit at local y -0.8, so at world y -1.7 and z -6.
			GameObject gameMenu = Obj("GameMenu", null, 0, -0.9f, -6);
			Obj("FireButton", gameMenu, 1.5f, -0.8f).Box(0.3f, 0.3f).Sprite();
			Obj("RotateLeft", gameMenu, -1.6f, -0.8f).Box(0.3f, 0.3f).Sprite();
			Obj("RotateRight", gameMenu, -1.2f, -0.8f).Box(0.3f, 0.3f).Sprite();
			// Shared with PauseMenu, which receives both as pauseSprite and playSprite. The button
			// starts with the pause one.
			Sprite pauseSprite = Blank("Pause");
			Sprite playSprite = Blank("Play");
			// Made at top level rather than under GameMenu, and active from the start.
			GameObject pauseButton = Obj("PauseButton", null, 1.6f, -0.2f, -6).Box(0.2f, 0.2f).With<SpriteRenderer>(s => s.sprite = pauseSprite);
			GameObject pauseMenu = Obj("PauseMenu", null, 0, -0.9f, -6, false);
			GameObject pauseTitle = Obj("PauseTitle", pauseMenu, 0, 0.5f).Text();
			GameObject restart = Obj("RestartButton", pauseMenu, 0, 0.1f).Box(0.6f, 0.2f).Text();
			GameObject exit = Obj("ExitButton", pauseMenu, 0, -0.2f).Box(0.6f, 0.2f).Text();
			GameObject pauseSprites = Obj("PauseMenuSprites", null, 0, -0.9f, -6, false).Sprite();
			GameObject confirmSprites = Obj("ConfirmMenuSprites", null, 0, -0.9f, -6, false).Sprite();
			GameObject loadingImage = Obj("LoadingImage", null, 0, -0.9f, -6, false).Sprite();

			// A prefab whose text children are made with it. The same prefab goes to both
			// MissionComplete and PauseMenu as confirmMenu.
			GameObject confirm = Prefab("ConfirmMenu", 0, -0.9f, -6);
			GameObject confirmHeader = Obj("ConfirmHeader", confirm, 0, 0.3f).Text();
			GameObject yes = Obj("YesButton", confirm, -0.4f, -0.2f).Box(0.4f, 0.2f).Text();
			GameObject no = Obj("NoButton", confirm, 0.4f, -0.2f).Box(0.4f, 0.2f).Text();
			confirm.With<ConfirmMenuText>(c => {
				c.confirmMenuHeaderText = confirmHeader.Get<GUIText>();
				c.acceptButtonText = yes.Get<GUIText>();
				c.exitButtonText = no.Get<GUIText>();
				c.pauseButton = pauseButton;
			});

			GameObject complete = Obj("MissionCompleteMenu", null, 0, -0.9f, -6, false);
			GameObject results = Obj("ResultsScreen", complete).Sprite();
			GameObject underline = Obj("Underline", complete, 0, -0.55f).Sprite();
			// The four result lines run down from y 0.5 to 0.1, and each starts with its AutoType
			// disabled.
			GameObject status = Result("MissionStatus", complete, 0.5f);
			GameObject shipsText = Result("ShipsDestroyed", complete, 0.3f);
			GameObject torpedoesText = Result("TorpedoesLaunched", complete, 0.2f);
			GameObject accuracyText = Result("Accuracy", complete, 0.1f);
			// The restart button's collider and its sprite are separate objects at the same spot,
			// both inactive. The finish button holds its collider and sprite together and starts
			// active.
			GameObject restartMission = Obj("RestartMissionButton", complete, -0.5f, -0.5f, 0, false).Box(0.4f, 0.2f);
			GameObject restartSprite = Obj("RestartMissionButtonSprite", complete, -0.5f, -0.5f, 0, false).Sprite();
			Obj("FinishMissionButton", complete, 0.5f, -0.5f).Box(0.4f, 0.2f).Sprite();
			// Each of these texts is passed to MissionComplete twice: as the object and as its
			// GUIText.
			GameObject repeatText = Obj("RepeatButtonText", complete, -0.5f, -0.65f).Text();
			GameObject leaveText = Obj("ExitButtonText", complete, 0.5f, -0.65f).Text();
			Obj("PauseButtonRemover", complete).With<removeSpriteToKill>(r => r.sprite = pauseButton);
			complete.With<MissionComplete>(m => {
				m.confirmMenu = confirm;
				m.confirmMenuSprites = confirmSprites;
				m.underline = underline;
				m.myMissionControl = control;
				m.myMissionGUI = missionGui;
				m.missionFinishMenu = results;
				m.missionPauseButton = pauseButton;
				m.missionPauseMenu = pauseMenu;
				m.missionPauseSprites = pauseSprites;
				m.missionGameMenu = gameMenu;
				m.restartButton = restartMission;
				m.restartButtonSprite = restartSprite;
				m.missionStatus = status;
				m.missionShipsDestroyedText = shipsText;
				m.missionTorpedaLaunchedText = torpedoesText;
				m.missionAccuracyText = accuracyText;
				m.missionRepeatButtonText = repeatText;
				m.missionLeaveButtonText = leaveText;
				m.repeatButtonText = repeatText.Get<GUIText>();
				m.exitButtonText = leaveText.Get<GUIText>();
				m.loadingImage = loadingImage;
			});

			// The AudioSource is added before PauseMenu so that the callback's Get finds it for
			// buttonSound.
			GameObject pauseControl = Obj("PauseControl").With<AudioSource>().With<SoundCheck>();
			pauseControl.With<PauseMenu>(p => {
				p.confirmMenu = confirm;
				p.confirmMenuSprites = confirmSprites;
				p.gameMenu = gameMenu;
				p.pauseMenu = pauseMenu;
				p.pauseMenuSprites = pauseSprites;
				p.pauseSprite = pauseSprite;
				p.playSprite = playSprite;
				p.pauseButton = pauseButton;
				p.pauseButtonCollider = pauseButton;
				p.header = pauseTitle;
				p.headerText = pauseTitle.Get<GUIText>();
				p.restartButton = restart;
				p.restartButtonText = restart.Get<GUIText>();
				p.exitButton = exit;
				p.exitButtonText = exit.Get<GUIText>();
				p.buttonSound = pauseControl.Get<AudioSource>();
				p.loadingImage = loadingImage;
				p.MissionCompleteMenu = complete;
			});

			missionGui.With<MissionGUIControl>(g => {
				g.missionControl = control;
				g.shipsDestroyedText = shipsCounter;
				g.platformHealthText = platformHealth;
				g.guiTower = towerIcon;
				g.guiTorpeda = guiTorpeda;
				g.Finished = complete;
			});
			// The counter sits outside MissionGUI, yet it shows the ship icon that lives inside
			// it.
			shipsCounter.With<GUIDestroyCounter>(c => { c.sprite = shipIcon; c.Finished = complete; });

			// Filled in here rather than in a With callback, because MissionControl was added near
			// the top, before any of these objects existed.
			MissionControl mission = control.Get<MissionControl>();
			mission.fogContainer = Prefab("Fog", 0, -0.6f, 0.5f).Sprite().With<FogControl>(f => { f.minX = -1; f.maxX = 1; });
			// The pirate ship is built with the medium type, the same as MediumShip.
			mission.pirateShip = Ship("PirateShip", ShipController.ShipType.medium, missile, blastSound);
			mission.lightShip = Ship("LightShip", ShipController.ShipType.light, missile, blastSound);
			mission.mediumShip = Ship("MediumShip", ShipController.ShipType.medium, missile, blastSound);
			mission.heavyShip = Ship("HeavyShip", ShipController.ShipType.heavy, missile, blastSound);
			mission.civilianShip = Ship("CivilianShip", ShipController.ShipType.civilian, missile, blastSound);
			mission.mineField = Prefab("MineField").With<MineFieldControl>(m => { m.mine = mine; m.minesAmoount = 3; });
			mission.icebergField = Prefab("IcebergField").With<IcebergFieldControl>(f => f.iceberg = iceberg);
			mission.gui = missionGui;
			mission.guiPlatformHealth = platformHealth;
			mission.crossLevelControl = clc;
			mission.tower = tower;
			mission.missionCompleteMenu = complete;
			mission.NormalGameBox = normalBox;
			mission.IceGameBox = iceBox;
			mission.GreenLight = greenLight;
		}

		// A result line, typed out once the results menu enables it.
		static GameObject Result(string name, GameObject menu, float y) =>
			Obj(name, menu, 0, y).Text().With<AutoType>(a => { a.letterPause = 0.05f; a.enabled = false; });

		// Children: 0 the shooting point, 1 the sprite container, 2 the blast.
		static GameObject Ship(string name, ShipController.ShipType type, GameObject missile, GameObject blastSound)
		{
			// Each ship prefab starts at x 2, the right end of the lane, at y -0.7 and z 1. Its
			// box is 0.4 wide, 1 tall and 0.3 deep.
			GameObject ship = Prefab(name, 2, -0.7f, 1).Box(0.4f);
			GameObject shootingPoint = Obj("ShootingPoint", ship, 0, 0.05f);
			// Named after the ship, so each ship gets its own sprite. The container also serves as
			// normalSprite.
			GameObject sprites = Obj("SpriteContainer", ship).Sprite(name);
			GameObject blast = Obj("blast", ship, 0, 0, 0, false).Sprite();
			return ship.With<ShipController>(s => {
				s.shipType = type;
				s.missile = missile;
				s.shootingPoint = shootingPoint;
				s.spriteContainer = sprites;
				s.normalSprite = sprites;
				s.blast = blast;
				s.BlastSound = blastSound;
				s.crossLevelControl = Session.crossLevelControl;
			});
		}
	}
}
