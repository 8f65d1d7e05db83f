/*
 * Checks the title and ending scenes through shared Game.God values: a start press resets run
 * values and loads play, an idle title enters demo mode, and the ending shows scores then returns
 * to the title.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void FireAfterTheGuardStartsTheRunAndLoadsPlay()
	{
		Game.Start("1_title");
		ud_god god = Game.God;
		god.gametype = 2; god.weapontype = 1; god.firstlife = 7;
		god.imascore = 500; god.nowtime = 9f; god.nowstage = 2;
		// Fifteen frames of z leave gametype at 2. The sixteenth starts the run.
		Game.Run(15, "z");
		Assert.Equal(2, god.gametype);
		Game.Run(1, "z");
		Assert.Equal((0, 0, 100), (god.gametype, god.weapontype, god.firstlife));
		Assert.Contains("sound se_start", Game.Said);
		Assert.Contains("spawn cur", Game.Said);
		Assert.True(Game.Get<ds_title>("title").msc.fadeout);
		// Play loads on the 46th frame after the start, not before. imascore is kept until then
		// and then cleared with time and stage.
		Game.Run(45);
		Assert.DoesNotContain("load 2_play", Game.Said);
		Assert.Equal(500, god.imascore);
		Game.Run(1);
		Assert.Contains("load 2_play", Game.Said);
		Assert.Equal((0, 0f, 0), (god.imascore, god.nowtime, god.nowstage));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void IdleTitleStartsTheDemo()
	{
		Game.Start("1_title");
		// After 899 idle frames firstlife is still 100. The 900th sets gametype 1 and firstlife
		// 200, with no start sound.
		Game.Run(899);
		Assert.Equal(100, Game.God.firstlife);
		Game.Run(1);
		Assert.Equal((1, 200), (Game.God.gametype, Game.God.firstlife));
		Assert.DoesNotContain("sound se_start", Game.Said);
		Game.Run(46);
		Assert.Contains("load 2_play", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndingShowsTheScoresAndReturnsToTheTitle()
	{
		Game.Start("3_ed");
		Game.God.imascore = 10203;
		Game.God.takaiscore = 40;
		Game.Run(16, "z");
		ds_title ed = Game.Get<ds_title>("title");
		string shown = "";
		// Prepending makes the first renderer the rightmost digit. Hidden digits read "-", so
		// 10203 on seven renderers gives "--10203".
		foreach (SpriteRenderer r in ed.scoresuuji.sprren) { shown = (r.enabled ? r.sprite.name.Substring(5) : "-") + shown; }
		Assert.Equal("--10203", shown);
		Assert.Equal(40, ed.highsuuji.suuji_all);
		// 40 has two digits, so the third renderer stays hidden.
		Assert.False(ed.highsuuji.sprren[2].enabled);
		Game.Run(46);
		Assert.Contains("load 1_title", Game.Said);
		Assert.Equal(0, Game.God.imascore);
		Assert.Empty(Host.Errors);
	}
}
