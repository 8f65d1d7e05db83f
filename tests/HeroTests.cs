/*
 * Checks de_hero, the "hero" object in "2_play": stage loading, movement and look, firing cadence,
 * HUD numbers, damage, death and reload, stage clears, the demo mode and kill voices. Play
 * restarts the scene with stage, gametype and weapontype set on Game.God, steps two frames, and
 * keeps the first enemy's gam_tr[1] as the enemy bullet prefab, so Play must run before Hit. Calm
 * clears the enemies so only bullets placed by Hit can hurt the hero. Voice and TrailSound read
 * the number of the one matching sound in Game.Said.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hero de_hero in "2_play", with the stage loaded on its first frame.</summary>
public class HeroTests
{
	/// <summary>
	/// Static and shared between Play and Hit, which works because Game's assembly attribute turns
	/// off parallel test runs.
	/// </summary>
	static GameObject enemybullet;

	static de_hero Play(int stage = 0, int gametype = 0, int weapon = 0)
	{
		Game.Start("2_play");
		Game.God.nowstage = stage;
		Game.God.gametype = gametype;
		Game.God.weapontype = weapon;
		Game.Run(2);
		// Index 0 of Game.All, so the stage must hold at least one enemy when Play runs.
		enemybullet = Game.All<ds_enemy>()[0].gam_tr[1];
		return Game.Get<de_hero>("hero");
	}

	/// <summary>Removes the stage's enemies so their fire can't touch the hero's life.</summary>
	static void Calm()
	{
		foreach (ds_enemy e in Game.All<ds_enemy>()) { Object.Destroy(e.gameObject); }
	}

	/// <summary>An enemy bullet put on the hero, and the frame in which it touches.</summary>
	static void Hit(de_hero h)
	{
		Object.Instantiate(enemybullet, h.transform.position, Quaternion.identity);
		Game.Run(1);
	}

	static int Count(string said) { return Game.Said.Count(s => s == said); }

	/// <summary>
	/// "sound voice" is 11 characters, so "sound voice6" gives 6; Assert.Single fails when no voice
	/// or several voices played.
	/// </summary>
	static int Voice() { return int.Parse(Assert.Single(Game.Said, s => s.StartsWith("sound voice")).Substring(11)); }

	/// <summary>The trailing sound of a burst: the one se35-37 played.</summary>
	static int TrailSound() { return int.Parse(Assert.Single(Game.Said, s => s is "sound se35" or "sound se36" or "sound se37").Substring(8)); }

	[Fact]
	public void StartLoadsTheStageAndSetsUpDemoAndCarriedWeapon()
	{
		de_hero h = Play(1, 1, 1);
		Assert.Equal(1, Count("load stage_1"));
		Assert.Equal(200, h.godde.firstlife);
		Assert.InRange(h.transform.position.z, -5.2f, -4.8f);
		Assert.Equal(6500, h.sct);
		Assert.Contains("anim getter machineget", Game.Said);
		Assert.Contains("sound se21", Game.Said);
		Assert.Equal(59, h.mutekitime);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MovesLooksWithClampedPitchJumpsAndTogglesTheCursor()
	{
		de_hero h = Play();
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Game.Run(30, "up");
		Vector3 p = h.transform.position;
		// 29 × 5 × 0.016 = 2.32 in z: only 29 of the 30 held frames move the hero.
		Assert.Equal(29 * 5 * 0.016f, p.z, 3);
		Assert.Equal(0f, p.y);
		Input.axes["Mouse X"] = 10f;
		Input.axes["Mouse Y"] = -100f;
		Game.Run(2);
		Input.axes.Clear();
		// Mouse Y of -100 for two frames would tilt past the limit, so pitch stops at 80; Mouse X
		// 10 for two frames gives 9.6 degrees of yaw.
		Assert.Equal(80f, h.pos_tr[1].rotation.eulerAngles.x, 2);
		Assert.Equal(9.6f, h.pos_tr[1].rotation.eulerAngles.y, 2);
		Game.Run(10, "space");
		Assert.True(h.transform.position.y > 2f);
		Game.Run(60);
		Assert.Equal(0f, h.transform.position.y);
		Game.Run(1, "escape");
		Game.Run(1);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeldFireShootsEveryThirdStepAndWeaponOneAddsTheSecondGun()
	{
		de_hero h = Play();
		Game.Run(30);
		Game.Said.Clear();
		Game.Run(7, "z");
		// Seven held frames give two shots, one every third step, each with its muzzle flash and
		// se30.
		Assert.Equal(2, Count("spawn herobullet"));
		Assert.Equal(2, Count("spawn muzzle"));
		Assert.Equal(2, Count("sound se30"));
		Assert.True(h.par[0].emitting);
		Assert.All(Game.All<ds_bullet>(), b => Assert.True(b.transform.position.x > 0.1f && b.tag == "bullet_hero"));
		Game.Run(2);
		// Two frames after release a single se35–se37 trail sound plays and par[0] stops emitting.
		Assert.InRange(TrailSound(), 35, 37);
		Assert.False(h.par[0].emitting);
		h.godde.weapontype = 1;
		Game.Said.Clear();
		Game.Run(2, "z");
		// With weapontype 1 the second gun fires bullets at negative x and drives par[1].
		Assert.Equal(2, Count("spawn herobullet"));
		Assert.True(h.par[1].emitting);
		Assert.Contains(Game.All<ds_bullet>(), b => b.transform.position.x < -0.1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NoShotInTheFirstHalfSecond()
	{
		Play();
		// No shot in 26 held frames but one within 30; at 0.016 s a frame, 30 frames are 0.48 s.
		Game.Run(26, "z");
		Assert.DoesNotContain("spawn herobullet", Game.Said);
		Game.Run(4, "z");
		Assert.Contains("spawn herobullet", Game.Said);
	}

	[Fact]
	public void HudShowsFlooredLifeScoreAndThePushPrompt()
	{
		de_hero h = Play();
		h.godde.imascore = 1234;
		h.transform.position = GameObject.Find("switch_push").transform.position;
		Game.Run(3);
		Assert.True(h.anim[5].GetBool("ose"));
		Assert.Equal(1234, h.scoresuuji.suuji_all);
		Assert.Equal(100, h.lifesuuji.suuji_all);
		h.transform.position = Vector3.zero;
		// A negative life is shown as 0 on the HUD.
		h.godde.firstlife = -5;
		Game.Run(5);
		Assert.False(h.anim[5].GetBool("ose"));
		Assert.Equal(0, h.lifesuuji.suuji_all);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEnemyBulletCostsLifeAndPlaysTheDamageSection()
	{
		de_hero h = Play();
		Calm();
		Hit(h);
		// One hit costs 10 life and sets sct to 5000 in the same frame; sct stays 5000 for 180
		// frames counting the hit's own, then returns to 0.
		Assert.Equal(90, h.godde.firstlife);
		Assert.Equal(5000, h.sct);
		Assert.Contains("sound se3", Game.Said);
		Game.Run(1);
		Assert.Contains("anim body damaged", Game.Said);
		Assert.InRange(Voice(), 5, 7);
		Game.Run(178);
		Assert.Equal(5000, h.sct);
		Game.Run(1);
		Assert.Equal(0, h.sct);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondBulletInsideTheTwentyStepWindowCostsNothing()
	{
		de_hero h = Play();
		Calm();
		Hit(h);
		Game.Run(18);
		// This hit lands 19 steps after the first and costs nothing; the next, 20 steps after,
		// costs another 10.
		Hit(h);
		Assert.Equal(90, h.godde.firstlife);
		Hit(h);
		Assert.Equal(80, h.godde.firstlife);
	}

	[Fact]
	public void DeathPlaysItsSectionThenFireAfterTheWaitReloadsThePlayScene()
	{
		de_hero h = Play();
		Calm();
		h.godde.firstlife = -1;
		Game.Run(2);
		Assert.Equal(9000, h.sct);
		Assert.False(h.col.enabled);
		Assert.False(h.par[0].emitting);
		Assert.Contains("anim death1 death", Game.Said);
		Assert.Contains("anim death3 death", Game.Said);
		Assert.Equal(3, Voice());
		Game.Run(58);
		// Fire 61–62 steps after life goes negative is ignored; fire at 77–78 below moves sct to
		// 9001.
		Game.Run(2, "z");
		Assert.Equal(9000, h.sct);
		Game.Run(14);
		Game.Run(2, "z");
		Assert.Equal(9001, h.sct);
		Assert.True(h.gam_tr[12].activeSelf);
		Assert.True(h.sndmgr.aud[25].fadeout);
		Game.Said.Clear();
		Game.Run(60);
		Assert.Contains("load 2_play", Game.Said);
		// The reload restores firstlife to 100.
		Assert.Equal(100, Game.God.firstlife);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0, 15000, 0)]
	[InlineData(1, 15000, 5000)]
	[InlineData(1, 3000, 0)]
	public void ReloadAfterDeathAppliesTheStageScoreRule(int stage, int score, int left)
	{
		de_hero h = Play(stage);
		h.godde.imascore = score;
		h.movesct(9001);
		Game.Run(60);
		Assert.Equal(2, Count("load 2_play"));
		// Two loads are the first one and the reload; stage 0 brings 15000 back as 0, while stage
		// 1 brings 15000 back as 5000 and 3000 as 0.
		Assert.Equal(left, Game.God.imascore);
	}

	[Fact]
	public void ClearWithBonusAdvancesTheStageAndTheLastStageLoadsTheEnding()
	{
		de_hero h = Play();
		h.setclear(1);
		Game.Run(1);
		// setclear(1) pays 30000 on the next frame.
		Assert.Equal(30000, h.godde.imascore);
		Game.Run(60);
		Assert.Contains("sound se41", Game.Said);
		Game.Run(90);
		Assert.True(h.gam_tr[13].activeSelf);
		Game.Said.Clear();
		Game.Run(209);
		Assert.Contains("load 2_play", Game.Said);
		Assert.Equal(1, Game.God.nowstage);
		// The reload builds a new hero, so it is looked up again.
		h = Game.Get<de_hero>("hero");
		h.setclear(0);
		Game.Run(150);
		Assert.True(h.gam_tr[12].activeSelf);
		Game.Run(90);
		Assert.Contains("load 3_ed", Game.Said);
		// setclear(0) pays no bonus, so 30000 is carried into 3_ed, and clearing stage 1 loads
		// 3_ed rather than another 2_play.
		Assert.Equal(30000, Game.God.imascore);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0, 12000)]
	[InlineData(1, 13000)]
	public void ClearIsIgnoredOnceDyingAndLevelsAPitchedView(int type, int section)
	{
		de_hero h = Play();
		h.sct = 9000;
		h.setclear(type);
		// Once sct is 9000 setclear changes nothing.
		Assert.Equal(9000, h.sct);
		h.sct = 0;
		Input.axes["Mouse Y"] = -20f;
		Game.Run(2);
		Input.axes.Clear();
		Assert.True(h.pos_tr[1].rotation.eulerAngles.x > 10f);
		h.setclear(type);
		Game.Run(1);
		Assert.Equal(section, h.sct);
		// DeltaAngle maps 360 to 0, so a level view passes either way.
		Assert.Equal(0f, Mathf.DeltaAngle(0f, h.pos_tr[1].rotation.eulerAngles.x), 3);
		Assert.False(h.col.enabled);
	}

	[Fact]
	public void DemoMovesTurnsAndFiresByItselfAndEndsOnFire()
	{
		de_hero h = Play(0, 1);
		Vector3 start = h.transform.position;
		Game.Run(150);
		Assert.True((h.transform.position - start).magnitude > 1f);
		Assert.NotEqual(0f, h.pos_tr[1].rotation.eulerAngles.y);
		Assert.Contains("spawn herobullet", Game.Said);
		Assert.True(h.sct < 9000);
		Game.Run(2, "z");
		Assert.Equal(9001, h.sct);
		Game.Run(60);
		// Fire during the demo moves sct to 9001, and 60 frames later the title loads rather than
		// another 2_play.
		Assert.Equal((1, 1), (Count("load 2_play"), Count("load 1_title")));
		Assert.Equal("1_title", Assert.Single(Host.Loaded));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DemoEndsAfterTwentySecondsButPlayDoesNot()
	{
		de_hero h = Play();
		h.godde.nowtime = 20.1f;
		Game.Run(1);
		// nowtime past 20 leaves gametype 0 alone but ends gametype 1 on its next step.
		Assert.Equal(0, h.sct);
		h.godde.gametype = 1;
		Game.Run(1);
		Assert.Equal(9001, h.sct);
		Game.Run(60);
		Assert.Equal("1_title", Assert.Single(Host.Loaded));
	}

	[Fact]
	public void KillsScoreRaiseTheHighScoreAndCallAKillVoice()
	{
		de_hero h = Play();
		// takaiscore starts at 50 so kills must push it up; no voice plays while kills keep
		// coming.
		h.godde.takaiscore = 50;
		Game.Run(110, "z");
		Assert.True(h.godde.imascore > 50);
		Assert.DoesNotContain(Game.Said, s => s.StartsWith("sound voice"));
		Calm();
		Game.Run(95);
		// After Calm and 95 quiet steps the high score equals the score and one voice from 0–2
		// plays.
		Assert.Equal(h.godde.imascore, h.godde.takaiscore);
		Assert.InRange(Voice(), 0, 2);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ScoringIsIgnoredOnlyWhileLifeIsBelowZero()
	{
		de_hero h = Play();
		h.godde.firstlife = -1;
		// Scoring is skipped at life -1 but works at life 0.
		h.scoreing(500);
		Assert.Equal(0, h.godde.imascore);
		Assert.Equal(0, h.godde.takaiscore);
		h.godde.firstlife = 0;
		h.scoreing(500);
		Assert.Equal(500, h.godde.takaiscore);
	}

	[Theory]
	[InlineData(4, 0)]
	[InlineData(5, 10)]
	public void KillVoicesFollowTheCountOnceTheKillTimerRunsOut(int kills, int first)
	{
		de_hero h = Play();
		h.enemykilled = kills;
		// With the timer at 3 the voice plays on the fourth step; 4 kills pick from 0–2, 5 from
		// 10–12, and the count resets to 0.
		h.enemykilled_grd = 3;
		Game.Run(3);
		Assert.DoesNotContain(Game.Said, s => s.StartsWith("sound voice"));
		Game.Run(1);
		Assert.InRange(Voice(), first, first + 2);
		Assert.Equal(0, h.enemykilled);
	}
}
