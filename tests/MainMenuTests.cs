using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuOffersItsButtonsAndTheAdAndBackQuits()
	{
		using (Play play = new Play())
		{
			string screen = play.run("screen");
			Assert.Contains("\"New Game\"", screen);
			Assert.Contains("\"Highscores\"", screen);
			Assert.Contains("\"Upgrade\"", screen);
			Assert.DoesNotContain("Resume Game", screen);
			Assert.Contains("texture Help", screen);
			Assert.Contains("texture Options", screen);
			Assert.Contains("texture More Games", screen);
			Assert.Contains("ad banner", screen);
			Assert.Contains("quit", play.run("key escape"));
			Assert.True(play.shell.finished);
		}
	}
}
