/*
 * Drives the title scene with z input and checks that the play scene and stage 0 load without
 * errors.
 */
using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void TitleStartsThePlayScene()
	{
		Game.Start("1_title");
		Game.Run(30);
		Game.Run(3, "z");
		Game.Run(60);
		Assert.Contains("load 2_play", Game.Said);
		Assert.Contains("load stage_0", Game.Said);
		Assert.Empty(Host.Errors);
	}
}
