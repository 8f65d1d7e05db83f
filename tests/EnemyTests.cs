/*
 * Drives the "2_play" scene through the Game harness and checks enemies and bullets by what lands
 * in Game.Said (spawns, sounds, anims), by positions, by score on Game.God and by Host.Errors
 * staying empty. Each test calls Play first, which restarts the scene and so clears Game.Said,
 * then picks a stage and steps two frames so the spawners have run. Private enemy state such as
 * grd, sct, accel and wagamama is forced with Set and read back with Game.Field between Game.Run
 * calls. Enemies are found by their chara_shurui value, so each test needs the stage to hold the
 * kinds it names.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// GetField with these flags only sees fields declared on the object's own runtime type, so the
	/// name must be declared there or GetField returns null and SetValue throws; Game.Field, by
	/// contrast, walks the base types.
	/// </summary>
	internal static void Set(object o, string name, object value) { o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }
	/// <summary>
	/// Counts exact matches, so three "sound se0" entries count as three, where Assert.Contains
	/// would only prove one.
	/// </summary>
	internal static int Count(string said) { return Game.Said.Count(s => s == said); }
	/// <summary>
	/// Destroyed enemies are not returned by Game.All, so a null here is how the tests see a kill.
	/// </summary>
	static ds_enemy Enemy(string kind) { return Game.All<ds_enemy>().FirstOrDefault(e => e.chara_shurui == kind); }
	static de_hero Hero { get { return Game.Get<de_hero>("hero"); } }

	/// <summary>
	/// Returns the bullet before any frame runs, so callers can set _special, life, unlife or
	/// unbreak first.
	/// </summary>
	static ds_bullet Shoot(GameObject prefab, Vector3 at)
	{
		return Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<ds_bullet>();
	}

	/// <summary>Starts "2_play" on a stage and runs until its spawners have spawned.</summary>
	static void Play(int stage = 0)
	{
		Game.Start("2_play");
		// Set between the scene load and the first step, so it is already in place for the frames
		// Run(2) steps.
		Game.God.nowstage = stage;
		Game.Run(2);
	}

	[Fact]
	public void EnemiesChaseFireSlashAndAimAtTheHero()
	{
		Play();
		Game.Run(180);
		Assert.Contains("spawn enemybullet", Game.Said);
		Assert.Contains("sound se16", Game.Said);
		Assert.Contains("anim model slash", Game.Said);
		Assert.True(Enemy("gun").transform.position.z < 12f);
		foreach (ds_enemy e in Game.All<ds_enemy>().Take(6))
		{
			// A dot product above 0.99 between two unit vectors means they are under about 8
			// degrees apart (acos 0.99 ≈ 8.1°).
			Assert.True(Vector3.Dot(e.pos_tr[10].forward, (Hero.pos_tr[4].position - e.transform.position).normalized) > 0.99f, e.chara_shurui);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeroBulletsKillEnemiesForScore()
	{
		Play();
		Game.Run(90, "z");
		Assert.Null(Enemy("gun"));
		Assert.Null(Enemy("sword"));
		Assert.Equal(300, Game.God.imascore);
		Assert.Contains("sound se0", Game.Said);
		Assert.Contains("sound se1", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BossDefeatClearsTheStageWithTheBonus()
	{
		Play(1);
		ds_enemy boss = Enemy("boss");
		boss.life = -1;
		Set(boss, "grd", 0);
		Game.Run(5);
		Assert.True(Hero.mutekitime > 9000);
		Assert.True(Hero.sndmgr.aud[26].fadeout);
		Assert.Contains("spawn burst", Game.Said);
		Game.Run(240);
		// Unity's overloaded == treats a destroyed object as null, so the check uses == instead of
		// Assert.Null, which only tests the plain reference.
		Assert.True(boss == null);
		Assert.Contains("sound se40", Game.Said);
		Assert.Equal(13000, Hero.sct);
		Assert.Equal(30000, Game.God.imascore);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeroBulletShowsFliesAndBreaksOnAnEnemy()
	{
		Play();
		Game.Run(30);
		// Run(30) first because the hero cannot fire in its first half second; Single then
		// requires exactly one bullet from these two frames.
		Game.Run(2, "z");
		ds_bullet b = Game.All<ds_bullet>().Single();
		float z = b.transform.position.z;
		Game.Run(1);
		Assert.True(b.tai.GetComponent<SpriteRenderer>().enabled);
		Assert.True(b.transform.position.z > z + 0.3f);
		Game.Run(30);
		Assert.True(b == null);
		Assert.Contains("sound se2", Game.Said);
		Assert.Contains("spawn eff", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(6000, 30, 8, 0)]   // no ring above 5000
	[InlineData(4000, 30, 8, 16)]  // ring on grd%4==1
	[InlineData(2000, 30, 8, 32)]  // and on grd%4==3 too
	[InlineData(6000, 10, 16, 8)]  // eight-muzzle volley from grd 30
	[InlineData(6000, 20, 3, 7)]   // aimed spread on grd%3==1
	public void BossFiresBySectionAndLife(float life, int section, int steps, int shots)
	{
		Play(1);
		// The gun enemy is removed so its shots don't add to the enemybullet count.
		Object.Destroy(Enemy("gun").gameObject);
		ds_enemy boss = Enemy("boss");
		boss.life = life;
		Set(boss, "sct", section);
		// If grd rises by one per step, 8 steps cover grd 1 to 8: grd 1 and 5 fire a ring each, so
		// 16 shots mean 8 per ring, and life 2000 adds grd 3 and 7 for 32. Section 10 starts at 29
		// so grd 30 falls on the first step.
		Set(boss, "grd", section == 10 ? 29 : 0);
		// The baseline leaves out bullets spawned before these steps.
		int before = Count("spawn enemybullet");
		Game.Run(steps);
		Assert.Equal(shots, Count("spawn enemybullet") - before);
	}

	[Fact]
	public void SwordStrafeRollResetsAccel()
	{
		Play();
		ds_enemy sword = Enemy("sword");
		Set(sword, "wagamama_grd", 100);
		Set(sword, "accel", new Vector3(1, 0, 0));
		Set(sword, "wagamama", 70);
		Game.Run(1);
		Assert.Equal(0f, ((Vector3)Game.Field(sword, "accel")).x);
		Set(sword, "wagamama", 10);
		Game.Run(1);
		Assert.Equal(-1f, ((Vector3)Game.Field(sword, "accel")).x);
	}

	[Fact]
	public void SpecialHitsMultiplyTheKillScore()
	{
		Play();
		ds_enemy gun = Enemy("gun");
		gun.life = 25;
		GameObject prefab = Hero.gam_tr[1];
		for (int i = 0; i < 3; i++)
		{
			// The first two shots are special and the third is not; three se0 entries and a score
			// of 2500 are what these hits must add up to.
			Shoot(prefab, gun.transform.position)._special = i < 2;
			Game.Run(1);
		}
		Game.Run(1);
		Assert.True(gun == null);
		Assert.Equal(2500, Game.God.imascore);
		Assert.Equal(3, Count("sound se0"));
		Assert.Contains("sound se1", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChanFallsThenExplodesAndDrumExplodes()
	{
		Play();
		ds_enemy chan = Enemy("chan"), drum = Enemy("drum");
		chan.life = drum.life = 9999;
		Set(chan, "grd", 0);
		// Huge life keeps both alive against hits; drum's grd of -50 keeps it from exploding until
		// it is set to 0 later.
		Set(drum, "grd", -50);
		Game.Run(1);
		Assert.False(chan.chrcon.enabled);
		Assert.True(chan.transform.position.y > 0f);
		Assert.DoesNotContain("spawn explosion", Game.Said);
		Game.Run(40);
		Assert.True(chan == null);
		Assert.Contains("sound se5", Game.Said);
		Assert.Equal(1, Count("spawn explosion"));
		Set(drum, "grd", 0);
		Game.Run(1);
		Assert.True(drum == null);
		Assert.Equal(2, Count("spawn explosion"));
		Assert.Contains("sound se13", Game.Said);
		Assert.Equal(200, Game.God.imascore);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BulletLifeWallHitsAndTrail()
	{
		Play();
		GameObject hero = Hero.gam_tr[1], rocket = Enemy("rocket").gam_tr[1];
		Vector3 sky = new Vector3(-20, 50, 0), wall = new Vector3(6, 1, 20);
		// Bullets placed in the sky meet no wall, so only life decides their fate; the three at
		// the wall test breaking, unbreak and the rocket's trail.
		ds_bullet mortal = Shoot(hero, sky), immortal = Shoot(hero, sky), breaks = Shoot(hero, wall), stays = Shoot(hero, wall), trailed = Shoot(rocket, wall);
		mortal.life = immortal.life = 3;
		immortal.unlife = true;
		stays.unbreak = true;
		// Captured before the steps because trailed is destroyed; the trail must outlive it and
		// end up with no parent.
		Transform trail = trailed.gam_tr[4].transform;
		Game.Run(3);
		Assert.True(mortal == null);
		Assert.False(immortal == null);
		Assert.True(breaks == null);
		Assert.False(stays == null);
		Assert.True(trailed == null);
		Assert.False(trail == null);
		Assert.Null(trail.parent);
		Assert.Contains("spawn blast", Game.Said);
		Assert.Contains("spawn debris", Game.Said);
		Assert.Contains("sound se4", Game.Said);
		Assert.Empty(Host.Errors);
	}
}
