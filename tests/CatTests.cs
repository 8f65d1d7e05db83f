/*
 * xUnit tests of the cat scene's bullet emitters and bullets, run by advancing frames with
 * Game.Run. Quiet saves the two bullet prefabs and then disables every emitter, so that later
 * tests can place bullets and emitters by hand with Fire and Emitter without stray shots. Aimed
 * picks out the enemy shots that gather near (2, 1, 0) and sorts them by z angle, so their spread
 * can be compared in order. Private fields are read through Game.Field.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CatTests
{
	/// <summary>
	/// The prefabs are read before the emitters are deactivated.
	/// </summary>
	static GameObject[] Quiet()
	{
		GameObject[] p = { Game.Get<cat_emitbullet>("emitter0").prefab_bullet, Game.Get<cat_emitbullet>("hero_gun").prefab_bullet };
		foreach (cat_emitbullet e in Game.All<cat_emitbullet>()) { e.gameObject.SetActive(false); }
		return p;
	}

	static cat_bullet Fire(GameObject prefab, string type, float x, float y, float z = 0)
	{
		// bullettype is set only after Instantiate returns, so until then the bullet carries the
		// prefab's value.
		cat_bullet b = GameObject.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, z)).GetComponent<cat_bullet>();
		b.bullettype = type;
		return b;
	}

	static cat_emitbullet Emitter(float x, Action<cat_emitbullet> set)
	{
		cat_emitbullet e = new GameObject("em").AddComponent<cat_emitbullet>();
		e.transform.position = new Vector3(x, 0, 0);
		set(e);
		return e;
	}

	/// <summary>
	/// Only enemy bullets within 0.5 of (2, 1, 0) are kept, sorted by ascending z angle.
	/// </summary>
	static cat_bullet[] Aimed()
	{
		return Game.All<cat_bullet>().Where(b => b.tag == "bullet_enemy" && (b.transform.position - new Vector3(2, 1, 0)).magnitude < 0.5f)
			.OrderBy(b => b.transform.rotation.eulerAngles.z).ToArray();
	}

	[Fact]
	public void EmittersFireAimedSpreadsAtTheHero()
	{
		Game.Start("cat");
		Game.Run(20);
		cat_bullet[] v = Aimed();
		// Three shots 15 degrees apart, centred on 191.3.
		Assert.Equal(new[] { 176.3f, 191.3f, 206.3f }, v.Select(b => (float)Math.Round(b.transform.rotation.eulerAngles.z, 1)));
		cat_moshhero h = Game.Get<cat_moshhero>("hero");
		Assert.Contains(Game.All<cat_bullet>(), b => b.tag == "bullet_hero" && b.spd == 5f && b.hr == h);
		Assert.Contains("spawn eff", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnemyShotsFlyThenLeaveTheScreen()
	{
		Game.Start("cat");
		Game.Run(20);
		cat_bullet b = Aimed()[1];
		// Expected position after 30 more frames: 1.44 units along the bullet's own +x, which is
		// 0.048 per frame.
		Vector3 p = b.transform.position + b.transform.rotation * Vector3.right * 1.44f;
		Game.Run(30);
		Assert.True((p - b.transform.position).magnitude < 1e-3f);
		Assert.Contains("sound se2", Game.Said);
		Game.Run(150);
		Assert.True(b == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeroShotsHitEnemiesAndTamakesiClearsEnemyShots()
	{
		Game.Start("cat");
		Game.Run(120);
		cat_moshenemy[] en = Game.All<cat_moshenemy>();
		Assert.Contains(en, e => e.life < 100);
		// Every enemy's lost life is a multiple of 30, so each hit removes 30.
		Assert.All(en, e => Assert.Equal(0f, (100 - e.life) % 30));
		Assert.Contains("sound se1", Game.Said);
		// The lookup captures the bullets before tamakesi is set, so the checks after one frame
		// see those same objects.
		ILookup<bool, cat_bullet> foe = Game.All<cat_bullet>().ToLookup(b => b.tag == "bullet_enemy");
		Assert.NotEmpty(foe[true]);
		Game.Get<cat_moshhero>("hero").tamakesi = 1;
		Game.Run(1);
		Assert.All(foe[true], b => Assert.True(b == null));
		Assert.Contains(foe[false], b => b != null);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(1, 4, "easy_destroy", true, new[] { 2.1f, 3, 21, 0.15f, 3, 1.5f, 1 })]
	[InlineData(2, 3, "death_speedup", false, new[] { 4.5f, 5, 30, 0.035f, 0.7f, 0.35f, 0.35f })]
	[InlineData(2, 1, "death_awake", false, new[] { 3.6f, 3, 30, 0.035f, 0.7f, 0.35f, 0.35f })]
	[InlineData(2, 2, "death_destroy", true, new[] { 3.6f, 2, 30, 0.035f, 0.7f, 0.35f, 0.35f })]
	[InlineData(0, 1, "death_awake", true, new[] { 3f, 1, 30, 0.1f, 2, 1, 1 })]
	[InlineData(1, 1, "death_awake", true, new[] { 2.1f, 1, 30, 0.15f, 3, 1.5f, 1 })]
	public void DifficultyScalesOrRemovesEmitters(int level, int ways, string flag, bool gone, float[] expected)
	{
		Game.Start("cat");
		Game.God.nannidotype = level;
		cat_emitbullet e = Emitter(0, k =>
		{
			k.ways = ways; k.grdrate = 0.1f; k.interval_in = 2; k.interval_yasumi = 1; k.interval_first = 1;
			k.death_renshaup = 2; k.death_wayup = true;
			// Sets the public bool field whose name is given in flag, through reflection.
			typeof(cat_emitbullet).GetField(flag).SetValue(k, true);
		});
		Game.Run(1);
		Assert.Equal(gone, e == null);
		// e is still read after it may have been destroyed. Order: spd, ways, wayspread, grdrate,
		// interval_in, interval_yasumi, interval_first_restore. Level 0 keeps the inputs (0.1, 2,
		// 1, 1); level 1 multiplies the first three by 1.5 (0.15, 3, 1.5) and leaves the restore
		// at 1; level 2 multiplies all four by 0.35 (0.035, 0.7, 0.35, 0.35).
		Assert.Equal(expected, new[] { e.spd, e.ways, e.wayspread, e.grdrate, e.interval_in, e.interval_yasumi, (float)Game.Field(e, "interval_first_restore") }.Select(v => (float)Math.Round(v, 4)));
	}

	[Theory]
	[InlineData(360, 4, new[] { 0f, 90, 180, 270 })]
	[InlineData(60, 3, new[] { 0f, 30, 330 })]
	public void SpreadSplitsTheCircleOrIncludesTheEnds(float spread, int ways, float[] angles)
	{
		Game.Start("cat");
		GameObject shot = Quiet()[0];
		Transform bag = new GameObject("bag").transform;
		Emitter(0, e => { e.prefab_bullet = shot; e.ways = ways; e.wayspread = spread; e.grd = 0; e.oya = bag; });
		Game.Run(1);
		// With 360 and 4 ways the shots are 90 apart with no repeat at 360; with 60 and 3 ways
		// both ends are included, -30, 0 and 30, where -30 reads as 330; % 360 maps a rounded 360
		// to 0.
		Assert.Equal(angles, bag.Cast<Transform>().Select(t => (float)Math.Round(t.rotation.eulerAngles.z) % 360).OrderBy(z => z));
	}

	[Fact]
	public void EmitterWaitsFiresInBurstsRestsAndRestartsOnEnable()
	{
		Game.Start("cat");
		GameObject shot = Quiet()[0];
		Transform bag = new GameObject("bag").transform;
		Action<cat_emitbullet> timed = e => { e.prefab_bullet = shot; e.repeater = true; e.grd = 0; e.grdrate = 0.09f; e.oya = bag; };
		cat_emitbullet em = Emitter(0, e => { timed(e); e.oya = null; e.interval_first = 0.21f; e.interval_in = 0.45f; e.interval_yasumi = 0.5f; });
		Emitter(0, e => { e.prefab_bullet = shot; e.oyasan = em; e.oya = bag; });
		Emitter(4.6f, timed);
		// Runs one frame per candidate inside Where, and ToArray forces all n frames; the result
		// lists the frame numbers on which em.shootok was true.
		Func<int, int[]> fired = n => Enumerable.Range(1, n).Where(f => { Game.Run(1); return em.shootok; }).ToArray();
		// A burst of five shots six frames apart starting at frame 14, a rest until frame 72, then
		// the next burst.
		Assert.Equal(new[] { 14, 20, 26, 32, 38, 72, 78 }, fired(80));
		Assert.Equal(7, bag.childCount);
		em.gameObject.SetActive(false);
		em.gameObject.SetActive(true);
		// After toggling the object off and on, the timing starts over at frame 14.
		Assert.Equal(new[] { 14, 20 }, fired(20));
	}

	[Fact]
	public void OffScreenBulletsGoExceptBombsAndHoming()
	{
		Game.Start("cat");
		GameObject s = Quiet()[0];
		// The first four sit just past x 5 or y 4 in each direction and must go; (4.9, 3.9) is
		// inside; the bomb and homing types must survive even off-screen.
		cat_bullet[] gone = { Fire(s, "", 5.1f, 0), Fire(s, "", -5.1f, 0), Fire(s, "", 0, 4.1f), Fire(s, "", 0, -4.1f) };
		cat_bullet[] kept = { Fire(s, "", 4.9f, 3.9f), Fire(s, "bomb", 6, 0), Fire(s, "hero_homing", 6, 0), Fire(s, "hero_homing_bomb", 0, -5) };
		Game.Run(2);
		Assert.All(gone, b => Assert.True(b == null));
		Assert.All(kept, b => Assert.True(b != null));
	}

	[Fact]
	public void BulletTypesFallSteerFaceAndToggle()
	{
		Game.Start("cat");
		GameObject s = Quiet()[0];
		cat_bullet grav = Fire(s, "grav", 0, 3), eu = Fire(s, "eu", 0, 0), fix = Fire(s, "fixed", 0, -3, 90), fire = Fire(s, "fire", -4, 3), bomb = Fire(s, "bomb", -4, -3);
		string on = "";
		// Ten frames with "up" given to Game.Run; the bomb's collider state is recorded after each
		// frame.
		for (int i = 0; i < 10; i++) { Game.Run(1, "up"); on += bomb.GetComponent<Collider2D>().enabled ? 1 : 0; }
		Assert.Equal(3 - 0.08448f, grav.transform.position.y, 4);
		Assert.Equal(0.9216f, eu.transform.position.y, 4);
		Assert.True((fix.transform.position - new Vector3(0.432f, -2.952f, 0)).magnitude < 1e-4f);
		Assert.Equal(-0.16f, fire.transform.position.z, 4);
		// The collider starts enabled and flips every frame.
		Assert.Equal("1010101010", on);
	}

	[Theory]
	[InlineData("bomb", true)]
	[InlineData("fire", true)]
	[InlineData("", false)]
	public void HeroBombsFireAndTerrainCancelEnemyShots(string type, bool cancels)
	{
		Game.Start("cat");
		GameObject[] p = Quiet();
		// rock at (-1.5, -0.8) is gone in every case while mine survives; only the bomb and fire
		// hero types remove foe and produce sound se4.
		cat_bullet foe = Fire(p[0], "", 0, -2), mine = Fire(p[1], type, 0, -2), rock = Fire(p[0], "", -1.5f, -0.8f);
		Game.Run(2);
		Assert.Equal(cancels, foe == null);
		Assert.Equal(cancels, Game.Said.Contains("sound se4"));
		Assert.True(rock == null && mine != null);
	}

	[Fact]
	public void HomingKeepsItsTargetUntilAnEnemyQualifiesThenHits()
	{
		Game.Start("cat");
		GameObject[] p = Quiet();
		cat_moshenemy e0 = Game.Get<cat_moshenemy>("enemy0"), e1 = Game.Get<cat_moshenemy>("enemy1");
		// enemy0 is given negative life and enemy1 is placed at x 4.5, so at first the bullet
		// holds the homingaite transform as its target.
		e0.life = -1;
		e1.transform.position = new Vector3(4.5f, 0, 0);
		cat_bullet b = Fire(p[1], "hero_homing", -4, -3);
		Transform aite = GameObject.Find("homingaite").transform;
		Game.Run(2);
		Assert.Same(aite, Game.Field(b, "aitepos"));
		e1.transform.position = new Vector3(0, -2, 0);
		Game.Run(5);
		// Five frames after enemy1 moves to (0, -2) the target is still homingaite; it switches to
		// enemy1 within the next nine frames.
		Assert.Same(aite, Game.Field(b, "aitepos"));
		Game.Run(9);
		Assert.Same(e1.transform, Game.Field(b, "aitepos"));
		Transform tail = b.tail;
		for (int i = 0; i < 150 && b != null; i++) { Game.Run(1); }
		Assert.True(b == null && tail != null && tail.parent == null);
		// One hit takes enemy1 from 100 to 70, and the tail is left unparented after the bullet is
		// gone.
		Assert.Equal(70f, e1.life);
	}
}
