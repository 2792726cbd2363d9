/*
 * Builds scenes in code. Register hands Player one builder per scene name. Each builder creates
 * its objects, keeps the ones scripts need in locals, and then adds the scripts, wiring references
 * in their With callbacks. The privacy-policy scene hooks its UI Buttons to script methods, and
 * the preview scene sets up its previews and localisation. The main menu builds its submenus,
 * world map and a rank-up prefab before handing them to the MainMenu script on the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	// The four scenes of the build, in build order, built in code.
	internal static partial class Scenes
	{
		/// <summary>
		/// Names of public fields that RankSprites fills on RankUp and WorldMapControl.
		/// </summary>
		static readonly string[] ranks = { "cptLow", "cptMid", "cptHigh", "admrlLow", "admrlMid", "admrlHigh", "admrlTop" };

		internal static void Register()
		{
			// Session creates the CrossLevelControl object after this method and before calling
			// Player.LoadScene(0), so the builders can read Session.crossLevelControl.
			Player.RegisterScene("PrivacyPolicy", PrivacyPolicy);
			Player.RegisterScene("Preview", Preview);
			Player.RegisterScene("MainMenu", MainMenu);
			Player.RegisterScene("Mission", Mission);
		}

		static void RankSprites(object script)
		{
			foreach (string rank in ranks) {
				// GetField finds only a public field with the given name. A script without such a
				// field gets null here, so SetValue throws. Each call makes a new blank sprite for
				// each rank.
				script.GetType().GetField(rank).SetValue(script, Blank(rank));
			}
		}

		static void PrivacyPolicy()
		{
			MainCamera(null, 0, 0, -10, 1);
			GameObject pp = Obj("PP").Sprite("PrivacyPolicy");
			// Both buttons sit at z -1 under the policy sprite, nearer the camera at z -10. Each
			// carries a UI Button whose onClick is wired below, and Session's tap marks that
			// Button as clicked.
			GameObject ok = Obj("OkButton", pp, 0, -0.6f, -1).Box(0.6f, 0.2f).Sprite().With<Button>();
			GameObject link = Obj("PPLink", pp, 0, -0.3f, -1).Box(0.6f, 0.2f).Sprite().With<Button>();
			GameObject control = Obj("PrivacyPolicy")
				.With<LoadGameAfterPP>(l => l.ppB = ok.Get<Button>())
				.With<OpenURLPPScript>()
				.With<isPrivacyPolicyAccepted>(p => p.PP = pp);
			// Set outside the chain because control is not yet assigned while the callbacks run,
			// and LoadGameAfterPP has to exist first.
			control.Get<isPrivacyPolicyAccepted>().loadGameAfterPP = control.Get<LoadGameAfterPP>();
			ok.Get<Button>().onClick.AddListener(control.Get<LoadGameAfterPP>().Okay);
			link.Get<Button>().onClick.AddListener(control.Get<OpenURLPPScript>().OpenURL);
		}

		static void Preview()
		{
			MainCamera(null, 0, 0, -10, 1);
			Obj("Preview").Sprite("Blank").With<ImagePreview>(p => {
				p.enPreview = Blank("PreviewEnglish");
				p.ruPreview = Blank("PreviewRussian");
				p.crossLevelControl = Session.crossLevelControl;
			});
			Obj("Localisation").With<Localisation>();
		}

		static void MainMenu()
		{
			GameObject clc = Session.crossLevelControl;
			// Turned 180, and MainCamera adds its own 180, so the camera at z -10 looks along +z
			// at the menus.
			GameObject stand = Obj("CameraStand", null, 0, 0, -10).Turn(180).With<AudioSource>();
			Camera camera = MainCamera(stand, 0, 0, 0, 1);
			stand.With<CameraControl>(c => c.MyCamera = camera);
			Obj("RotateLeft", null, -1.6f, -0.85f, -1).Box(0.3f, 0.3f).Sprite();
			Obj("RotateRight", null, 1.6f, -0.85f, -1).Box(0.3f, 0.3f).Sprite();
			// Layering by z from the camera at -10: loading screen at -2, menus at -1.5, frame at
			// -1, world map at 0, ground at 1.
			GameObject menuGround = Obj("MenuGround", null, 0, 0, 1).Sprite().With<ResolutionManager>();
			GameObject frameGround = Obj("FrameGround", null, 0.25f, 0, -1).Sprite().With<Animator>();
			GameObject slideSound = Obj("SlideSound").With<AudioSource>();
			GameObject loadingScreen = Obj("LoadingScreen", null, 0, 0, -2, false).Sprite();
			Obj("PhysicalButtonsControl").With<PhysicalButtonsControl>();

			// This menu and each menu after it start inactive, including the classic, instruction,
			// world map, briefing and exit menus.
			GameObject first = Obj("MainMenu", null, 0, 0, -1.5f, false);
			GameObject classicButton = Obj("ClassicGameButton", first, 0, 0.3f).Box(0.8f, 0.2f).Text();
			GameObject careerButton = Obj("CareerButton", first, 0, 0.05f).Box(0.8f, 0.2f).Text();
			GameObject instructionButton = Obj("InstructionButton", first, 0, -0.2f).Box(0.8f, 0.2f).Text();
			GameObject soundButton = Obj("SoundButton", first, 1.5f, -0.8f).Box(0.2f, 0.2f);
			GameObject soundOn = Obj("SoundOn", soundButton).Sprite();
			GameObject soundOff = Obj("SoundOff", soundButton).Sprite();
			soundButton.With<SoundButton>(s => { s.soundSpriteOn = soundOn; s.soundSpriteOff = soundOff; });
			Obj("PlayMarketButton", first, -1.5f, -0.8f).Sprite().With<PlayMarketButton>().With<SpriteButton>(s => s.defaultSprite = menuGround);

			GameObject classic = Obj("ClassicMenu", null, 0, 0, -1.5f, false);
			GameObject classicTitle = Obj("ClassicGameTitle", classic, 0, 0.7f).Text();
			GameObject classicDescription = Obj("ClassicGameDescription", classic, 0, 0.4f).Text();
			GameObject classicRecord = Obj("ClassicGameRecord", classic, 0, -0.3f).Text();
			GameObject startClassic = Obj("StartClassicGameButton", classic, 0, -0.7f).Box(0.8f, 0.2f).Text();
			Obj("BackToMainMenu", classic, -1.5f, 0.8f).Box(0.2f, 0.2f).Sprite();
			// Ten ship sprites sit in a row at x -0.9 + 0.2i, from -0.9 to 0.9, all inactive. They
			// live under ClassicMenu, but the array goes to MainMenu.
			var shipsFighted = new GameObject[10];
			for (int i = 0; i < shipsFighted.Length; i++) {
				shipsFighted[i] = Obj("ShipsFighted", classic, -0.9f + 0.2f * i, -0.5f, 0, false).Sprite();
			}
			classic.With<ClassicMenu>(c => {
				c.crossLevelControl = clc;
				c.classicGameTitle = classicTitle.Get<GUIText>();
				c.classicGameDescription = classicDescription.Get<GUIText>();
				c.classicGameRecord = classicRecord.Get<GUIText>();
				c.classicGameButtonText = startClassic.Get<GUIText>();
			});

			GameObject instruction = Obj("Instruction", null, 0, 0, -1.5f, false);
			GameObject instructionTitle = Obj("InstructionTitle", instruction, 0, 0.7f).Text();
			GameObject instructionText = Obj("InstructionText", instruction, 0, 0.4f).Text();
			Obj("BackToMainMenu", instruction, -1.5f, 0.8f).Box(0.2f, 0.2f).Sprite();
			instruction.With<InstructionText>(t => { t.titleText = instructionTitle.Get<GUIText>(); t.instructionText = instructionText.Get<GUIText>(); });

			GameObject worldMap = Obj("WorldMap", null, 0, 0, 0, false).Sprite();
			GameObject playerInfo = Obj("playerInfo", worldMap, -1.2f, -0.75f, -0.5f);
			GameObject missionsCompleted = Obj("MissionsCompleted", playerInfo).Text();
			GameObject shipsDestroyed = Obj("ShipsDestroyed", playerInfo, 0, -0.07f).Text();
			GameObject currentRank = Obj("CurrentRank", playerInfo, 0, -0.14f).Text();
			GameObject straps = Obj("ShoulderStraps", worldMap).Sprite().With<ShoulderStrapsControl>(s => s.viewportPosition = new Vector3(0.9f, 0.85f, 9.5f));
			Obj("BackToMainMenu", worldMap, -1.5f, 0.8f, -0.5f).Box(0.2f, 0.2f).Sprite();

			// Tagged GenericWorldMission. WorldMapControl receives it as worldMission.
			GameObject marker = Prefab("GenericWorldMission").Tag("GenericWorldMission").Box(0.1f, 0.1f, 0.1f);
			GameObject markerName = Obj("MissionName", marker).Text();
			GameObject circle = Obj("MapCircle", marker).Box(0.1f, 0.1f, 0.1f).Sprite();
			GameObject border = Obj("Border", circle).Sprite();
			GameObject sonar = Obj("Sonar", circle, 0, 0, 0, false).Sprite();
			circle.With<MapCircles>(m => { m.border = border; m.sonar = sonar; });
			marker.With<GenericMissionControl>(g => { g.crossLevelControl = clc; g.missionNameText = markerName; });

			// Turned so that its local left is world right: it sweeps the map from the left edge.
			GameObject pulse = Prefab("ScanPulse").Turn(180).Box(0.2f, 4, 2).Sprite().With<PulseControl>();

			// The RankUp prefab at z -1 holds its rank sprite, name and description. The gratsText
			// and OK button are not handed to the script.
			GameObject rankUp = Prefab("RankUp", 0, 0, -1);
			GameObject rankSprite = Obj("RankSprite", rankUp, 0, 0.4f).Sprite();
			GameObject rankName = Obj("RankName", rankUp, 0, 0.15f).Text();
			GameObject rankDescription = Obj("RankDescription", rankUp).Text();
			Obj("gratsText", rankUp, 0, 0.7f).Text();
			Obj("OkRankUpButton", rankUp, 0, -0.7f).Box(0.4f, 0.2f).Sprite();
			rankUp.With<RankUp>(r => {
				r.currentRankSprite = rankSprite;
				r.rankName = rankName;
				r.rankDescription = rankDescription;
				// Runs inside the callback, after the three references above, to fill the seven
				// rank sprite fields.
				RankSprites(r);
			});

			worldMap.With<WorldMapControl>(w => {
				w.crossLevelControl = clc;
				w.rankUpMenu = rankUp;
				w.pulse = pulse;
				w.worldMission = marker;
				w.shipsDestroyedText = shipsDestroyed;
				w.missionsCompletedText = missionsCompleted;
				w.currentRankText = currentRank;
				w.shoulderStraps = straps;
				// WorldMapControl gets its own set of rank sprites, separate from RankUp's,
				// because Blank makes a new sprite on each call.
				RankSprites(w);
			});

			// The briefing's text and MissionDescription sit on one object. Its StartMission text
			// is handed to MenuTexts further down.
			GameObject briefing = Obj("MissionBriefing", null, 0, 0.2f, -1.5f, false).Text().With<MissionDescription>(m => m.crossLevelControl = clc);
			GameObject startMission = Obj("StartMission", briefing, 0.9f, -0.8f).Box(0.6f, 0.2f).Text();
			Obj("BackToWorldMap", briefing, -1.5f, 0.8f).Box(0.2f, 0.2f).Sprite();

			GameObject exit = Obj("ExitMenu", null, 0, 0, -1.5f, false);
			GameObject exitTitle = Obj("ExitMenuTitle", exit, 0, 0.3f).Text();
			GameObject exitYes = Obj("ExitMenuYes", exit, -0.4f, -0.2f).Box(0.4f, 0.2f).Text();
			GameObject exitNo = Obj("ExitMenuNo", exit, 0.4f, -0.2f).Box(0.4f, 0.2f).Text();
			GameObject exitSprite = Obj("ExitSprite", exit, 0, 0.6f).Sprite();
			exit.With<ExitMenu>(e => {
				e.header = exitTitle.Get<GUIText>();
				e.yes = exitYes.Get<GUIText>();
				e.no = exitNo.Get<GUIText>();
				e.rusExit = Blank("ExitRussian");
				e.enExit = Blank("ExitEnglish");
				e.gameObjectExitSprite = exitSprite;
			});

			// Added after the briefing so that the StartMission text exists when the callback
			// runs.
			menuGround.With<MenuTexts>(t => {
				t.classicButton = classicButton.Get<GUIText>();
				t.careerButton = careerButton.Get<GUIText>();
				t.instructionButton = instructionButton.Get<GUIText>();
				t.startMissionButtonText = startMission.Get<GUIText>();
			});

			// MainMenu goes on the camera's own object, a child of the stand, not on the stand
			// that holds CameraControl.
			camera.gameObject.With<MainMenu>(m => {
				m.MenuGround = menuGround;
				m.FrameGround = frameGround;
				m.FirstMenu = first;
				m.ClassicMenu = classic;
				m.ShipsFighted = shipsFighted;
				m.Instruction = instruction;
				m.SlideSound = slideSound;
				m.WorldMap = worldMap;
				m.MissionBriefing = briefing;
				m.ExitMenu = exit;
				m.crossLevelControl = clc;
				m.loadingScreen = loadingScreen;
			});
		}
	}
}
