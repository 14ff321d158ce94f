using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsTheRunnerSceneWithMenuMusic()
	{
		var output = Game.Start();
		Assert.Equal("Runner", UnityEngine.Host.CurrentScene);
		Assert.Contains("music menuMusic", output);
		Assert.Empty(UnityEngine.Host.Exceptions);
	}
}
