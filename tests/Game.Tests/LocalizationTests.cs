/*
 * Checks that localization lookups by key return the English text used by the menu and the
 * briefing.
 */
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void GetStringReturnsTheEnglishTextOfTheKey()
		{
			Assert.Equal("Classic", Syladex.Localization.GetString("classicGameButton"));
			Assert.Equal("Ships to destroy: ", Syladex.Localization.GetString("briefingGameFrameShipsToDestroy"));
		}
	}
}
