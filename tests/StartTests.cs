using UnityEngine.SceneManagement;
using Xunit;

// Job 1 and the game's start: the splash leads to the menu after 6 s, and the menu to the first level
public class StartTests
{
	[Fact]
	public void SplashTimesOutToTheMenuWhoseLevelSelectOpensTheFirstDialog()
	{
		Play.Load(0);
		Assert.Null(Program.Command(new[] { "wait", "295" }));
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Program.Command(new[] { "wait", "15" });
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

		Assert.Null(Program.Command(new[] { "click", "LoadLevel1" }));
		Assert.StartsWith("scene 2 | player (0.00, 0.50, -1.00)", Program.Status());
		Assert.Contains("dialog \"Welcome to your first mission on Earth, Cadet.", Program.Status());
	}
}
