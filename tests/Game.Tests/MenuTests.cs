/*
 * Exercises the start-up and main-menu scenes: policy acceptance, first-run defaults in
 * PlayerPrefs, frame switching by buttons and function keys, the exit menu, text wrapping, the
 * sound toggle and the camera stand. Each test builds its own Play and drives it with scripted
 * taps, keys and waits. It then reads the scene name, found objects, UI text and stored prefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void FirstStartAcceptsThePolicyAndLaterStartsSkipIt()
		{
			using var play = new Play();
			play.Do("tap OkButton");
			Assert.Equal(1, PlayerPrefs.GetInt("Accepted"));
			Assert.False(Play.Find<Button>("OkButton").interactable);
			// The opened address can only be seen as a line written to the console, so the console
			// is redirected around the tap, and the finally block puts back the original writer
			// even if the tap throws.
			TextWriter console = Console.Out;
			var opened = new StringWriter();
			Console.SetOut(opened);
			try {
				play.Do("tap PPLink");
			} finally {
				Console.SetOut(console);
			}
			Assert.Equal("OpenURL http://www.gamestudio.example/privacypolicy.php", opened.ToString().Trim());
			play.Do("wait 0.9");
			Assert.Equal("PrivacyPolicy", play.Scene);
			play.Do("wait 0.2");
			Assert.Equal("Preview", play.Scene);

			// The Accepted flag stored above stays across the restart, so the game reaches Preview
			// within 0.1 seconds.
			play.Restart();
			play.Do("wait 0.1");
			Assert.Equal("Preview", play.Scene);
		}

		[Fact]
		public void SplashStoresFirstRunDefaultsKeepsStoredValuesThenLoadsTheMenu()
		{
			using var play = new Play();
			// Written before the splash runs, so the test can show that an existing rank is kept
			// while the missing keys get their defaults.
			PlayerPrefs.SetInt("playerRank", 3);
			play.Do("wait 0.1", "tap OkButton", "wait 1.1");
			Assert.Contains("Preview (0.00, 0.00, 0.00) sprite=PreviewEnglish", play.Show());
			Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
			Assert.Equal(3, PlayerPrefs.GetInt("playerRank"));
			Assert.True(PlayerPrefs.HasKey("playerEnemyShipsDestroyed") && PlayerPrefs.HasKey("playerMissionsCompleted"));
			Assert.Equal(4, PlayerPrefs.GetInt("MissionsToComplete"));
			play.Do("wait 3.2");
			Assert.Equal("Preview", play.Scene);
			play.Do("wait 0.5");
			Assert.Equal("MainMenu", play.Scene);
		}

		[Fact]
		public void MenuFramesOpenAndEscapeGoesBackThenToTheExitMenu()
		{
			using var play = new Play();
			play.ToMainMenu().Do("tap InstructionButton", "wait 0.4");
			Assert.Equal("How to play", play.Text("Instruction/InstructionTitle"));
			play.Do("tap BackToMainMenu", "wait 0.4", "tap CareerButton", "wait 0.4");
			Assert.NotNull(GameObject.Find("WorldMap"));
			play.Do("key Escape", "wait 0.4", "key F2", "wait 0.4");
			Assert.Equal("Classic game", play.Text("ClassicMenu/ClassicGameTitle"));
			play.Do("key F3", "wait 0.4", "key F1", "wait 0.4");
			Assert.Equal("Career", play.Text("MainMenu/CareerButton"));

			play.Do("key Escape", "wait 0.1");
			Assert.Null(GameObject.Find("MainMenu"));
			Assert.Equal("Quit the game?", play.Text("ExitMenu/ExitMenuTitle"));
			play.Do("tap ExitMenuNo", "wait 0.1");
			Assert.NotNull(GameObject.Find("MainMenu"));
			// Two Escapes in a row open the exit menu and then close it again, which leaves the
			// main menu shown.
			play.Do("key Escape", "wait 0.1", "key Escape", "wait 0.1");
			Assert.NotNull(GameObject.Find("MainMenu"));
			play.Do("key Escape", "wait 0.1", "tap ExitMenuYes");
			Assert.True(play.Ended);
		}

		// Each line holds at most the width, words are never split, and only breaks are added.
		[Theory]
		[InlineData("ClassicGameButton", "ClassicMenu/ClassicGameDescription", "classicGameDescription", 43)]
		[InlineData("InstructionButton", "Instruction/InstructionText", "Instruction", 43)]
		public void DescriptionsWrapAtTheirWidthBetweenWords(string button, string path, string key, int width)
		{
			using var play = new Play();
			play.ToMainMenu().Do("tap " + button, "wait 0.4");
			string text = play.Text(path);
			// The trailing-space check on every line but the last shows that breaks fall only
			// after spaces, and rejoining the lines without the newlines must give back the
			// localized string exactly. Every line must be 43 characters or fewer.
			string[] lines = text.Split('\n');
			Assert.True(lines.Length > 2);
			Assert.All(lines, line => Assert.True(line.Length <= width, line));
			Assert.All(lines.Take(lines.Length - 1), line => Assert.EndsWith(" ", line));
			Assert.Equal(Syladex.Localization.GetString(key), text.Replace("\n", ""));
		}

		[Fact]
		public void SoundButtonFlipsTheStoredSettingTheSpritesAndTheListener()
		{
			using var play = new Play();
			play.ToMainMenu().Do("tap SoundButton", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
			Assert.True(AudioListener.pause);
			Assert.Null(GameObject.Find("SoundOn"));
			Assert.NotNull(GameObject.Find("SoundOff"));
			play.Do("tap SoundButton", "wait 0.1");
			Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
			Assert.False(AudioListener.pause);
			Assert.NotNull(GameObject.Find("SoundOn"));
		}

		[Fact]
		public void TheCameraStandTurnsWithinItsLimitsWithItsSound()
		{
			using var play = new Play();
			play.ToMainMenu();
			Transform stand = GameObject.Find("CameraStand").transform;
			Assert.Equal(180, stand.eulerAngles.y, 1);
			// Holding for 3 seconds takes the stand from 180 to about 195 degrees, and 6 seconds
			// the other way takes it to about 165. The turning sound plays while the stand moves
			// and has stopped 0.1 seconds after.
			play.Do("hold RotateRight 3");
			Assert.InRange(stand.eulerAngles.y, 195f, 195.7f);
			Assert.True(stand.GetComponent<AudioSource>().isPlaying);
			play.Do("wait 0.1");
			Assert.False(stand.GetComponent<AudioSource>().isPlaying);
			play.Do("hold RotateLeft 6");
			Assert.InRange(stand.eulerAngles.y, 164.3f, 165f);
			play.Do("key RightArrow 1");
			Assert.InRange(stand.eulerAngles.y, 179f, 180.5f);
			Assert.Contains("CameraStand/Main Camera (0.00, 0.00, -10.00) rotation=(0.0, 359.", play.Show());
		}
	}
}
