/*
 * Checks that a fresh run shows the policy's OK button, then reaches the main menu with its button
 * texts.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void PolicyThenSplashThenTheFirstMenuWithItsTexts()
		{
			// Disposal deletes the preferences file and asserts that no player exceptions
			// occurred.
			using var play = new Play();
			Assert.Contains("PP/OkButton", play.Show());
			play.ToMainMenu();
			Assert.Equal("MainMenu", play.Scene);
			Assert.Equal("Classic", play.Text("MainMenu/ClassicGameButton"));
			Assert.Equal("Career", play.Text("MainMenu/CareerButton"));
			Assert.Equal("Instructions", play.Text("MainMenu/InstructionButton"));
		}
	}
}
