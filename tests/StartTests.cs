using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void RunStarts()
	{
		var play = new Play().Run();
		play.Wait(2);
		Assert.True(play.Game.points > 0);
		Assert.Equal(0, Engine.Errors);
	}
}
