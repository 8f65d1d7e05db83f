/*
 * xUnit tests that start the "cat" scene, drive it frame by frame with Game.Run, and then check
 * positions, counters, the spawn and sound lines collected in Game.Said, and that Host.Errors
 * stays empty. Some tests let the scene's own objects act, while others call the script methods
 * directly between frames and compare the results with hand-picked numbers. Build adds one extra
 * component inside Host.Build so that its fields can be set in the same callback. Near and R give
 * tolerant comparisons for vectors and floats.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BaseTests
{
	/// <summary>
	/// c is only assigned inside the callback, so the method returns whatever the callback set, or
	/// null if Host.Build never ran it; set receives the component straight after AddComponent,
	/// inside that same callback.
	/// </summary>
	static T Build<T>(Vector3 at, Action<T> set) where T : Component
	{
		T c = null;
		Host.Build(() =>
		{
			GameObject g = new GameObject(typeof(T).Name);
			g.transform.position = at;
			set(c = g.AddComponent<T>());
		});
		return c;
	}

	/// <summary>
	/// Compares by distance, so any mix of per-axis errors whose total length stays under 1e-3
	/// passes.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f); }

	/// <summary>
	/// Rounds each value to three places, so float noise such as 0.1000001 still matches the
	/// literal 0.1 in an array comparison.
	/// </summary>
	static float[] R(params float[] v) { return v.Select(x => (float)Math.Round(x, 3)).ToArray(); }

	[Fact]
	public void CharaFallsLandsAndFacesTheNearestHero()
	{
		Game.Start("cat");
		ud_chara c = Game.Get<ud_chara>("chara");
		Game.Run(90);
		Assert.InRange(c.transform.position.x, -2.02f, -2f);
		Assert.Equal(0f, c.transform.position.y);
		Assert.True(c.aerial < 0 && c.aerialfloat < 0 && c.grav_now == 0);
		Assert.InRange(c.pastaerial, 0.25f, 0.35f);
		Assert.Equal(-60, c.side_atari);
		Assert.Equal(-1f, c.nakami.localScale.x);
		Assert.Equal(-1, c.nearesthero_docchi);
		Assert.Empty(Host.Errors);
		// Removing the hero and running two more frames checks that ud_chara keeps running without
		// one: no logged error may begin with its type name.
		UnityEngine.Object.Destroy(GameObject.Find("hero"));
		Game.Run(2);
		Assert.DoesNotContain(Host.Errors, e => e.StartsWith("ud_chara"));
	}

	[Fact]
	public void TheOwnerRunsTwoBasesThatArePushedApartAndShoot()
	{
		Game.Start("cat");
		Transform a = GameObject.Find("basic0").transform, b = GameObject.Find("basic1").transform;
		Game.Run(90);
		Assert.True(b.position.x - a.position.x > 1f);
		// Four spawns but only two live clones means two of the shots no longer exist after 90
		// frames.
		Assert.Equal(4, Game.Said.Count(s => s == "spawn basicshot"));
		Assert.Equal(2, Game.All<Transform>().Count(t => t.name == "basicshot(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CharaBoundsPhasesAndEasing()
	{
		Game.Start("cat");
		ud_chara c = Build<ud_chara>(new Vector3(1, 5, 0), k => k.katudou_hanni2 = new Vector3(0.5f, 0, 0));
		// The built object starts at x 1, and a move of +6 must leave it there; the later -6 move
		// with katudou_hanni1 at 0.95 must end at x 0.9.
		c.selfmoving = new Vector3(6, 0, 0);
		c.run();
		Assert.Equal(1f, c.transform.position.x);
		c.selfmoving = new Vector3(-6, 0, 0);
		c.run();
		c.katudou_hanni1 = new Vector3(0.95f, 0, 0);
		c.run();
		Assert.Equal(0.9f, c.transform.position.x, 4);
		// With a second argument of 1 the call leaves sct at 0; without it, sct becomes 3.
		c.movesct(3, 1);
		Assert.Equal(0, c.sct);
		c.movesct(3);
		// Array elements are evaluated left to right, so the two identical checkdandori(1) calls
		// show that the first gives true and the repeat gives false, and the (2, 0.01f) check
		// stays false until run() is called.
		Assert.Equal(new[] { true, true, false, false }, new[] { c.sct == 3, c.checkdandori(1), c.checkdandori(1), c.checkdandori(2, 0.01f) });
		c.run();
		Assert.True(c.checkdandori(2, 0.01f));
		c.movesct(4);
		Assert.True(c.checkdandori(1));
		// Expected pairs: dirtodir(350, 10, 6) gives 352, moving up through 360 toward 10;
		// dirtodir_static(350, 10, 0.5) gives 353; dectoKAZU(0, 10, 6) gives 1, but 0.1 with
		// false; (9.95, 10, 60, false) reaches 10; (10, 0, 600) reaches 0.
		Assert.Equal(R(352, 353, 1, 0.1f, 10, 0), R(c.dirtodir(350, 10, 6), c.dirtodir_static(350, 10, 0.5f), c.dectoKAZU(0, 10, 6), c.dectoKAZU(0, 10, 6, false), c.dectoKAZU(9.95f, 10, 60, false), c.dectoKAZU(10, 0, 600)));
	}

	[Fact]
	public void BasicGunTimerShootsScaledBulletsUnderTheScroll()
	{
		Game.Start("cat");
		// The prefab's own ud_basic has spd 2; the spawned children are later expected to hold spd
		// 4.
		GameObject tama = Host.Prefab("tama", g => g.AddComponent<ud_basic>().chr = new jo_basic_member { spd = 2 });
		ud_basic b = Build<ud_basic>(Vector3.zero, k =>
		{
			new GameObject("yokoscroll");
			k.chr = new jo_basic_member { pass_prefab = new[] { tama }, pos_t = new[] { k.transform }, getgamennaipos = true, searchhero = true };
			k.guns = new[] { new jo_basic_guns { gunrate = 0.09f } };
		});
		// Over 30 frames, shoottama_id is called only on frames where guns[0].gunshoot is true
		// after run().
		for (int i = 0; i < 30; i++)
		{
			b.run();
			if (b.guns[0].gunshoot) { b.shoottama_id(0, 0, 2, 0.25f); }
			Game.Run(1);
		}
		// Five tama spawns, but only two children left under yokoscroll.
		Assert.Equal(5, Game.Said.Count(s => s == "spawn tama"));
		Transform scroll = GameObject.Find("yokoscroll").transform;
		Assert.Equal(2, scroll.childCount);
		Assert.All(scroll.Cast<Transform>(), t => Assert.Equal(4f, t.GetComponent<ud_basic>().chr.spd));
		Assert.True(b.chr.gamennai && b.chr.nearesthero_docchi == -1);
		// Destroying the hero and calling run() again must not log errors.
		UnityEngine.Object.Destroy(GameObject.Find("hero"));
		Game.Run(1);
		b.run();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BasicZeroPlaneScreenCheckAndHelpers()
	{
		Game.Start("cat");
		Transform m = new GameObject("muzzle").transform;
		m.position = new Vector3(1, 1, 5);
		m.rotation = Quaternion.Euler(0, 40, 30);
		GameObject tama = Host.Prefab("tama", null);
		ud_basic b = Build<ud_basic>(new Vector3(20, 0, 0), k =>
		{
			k.chr = new jo_basic_member { pos_t = new[] { m }, pass_prefab = new[] { tama }, getgamennaipos = true };
			k.guns = new jo_basic_guns[0];
		});
		Assert.False(b.chr.gamennai);
		b.chr.gamennnaipos_haba = 0.5f;
		Game.Run(31);
		Assert.True(b.chr.gamennai);
		b.shoottama_id(0, 0, 1, -1, true);
		b.shoottama_id(0, 0);
		Game.Run(60);
		Transform[] t = Game.All<Transform>().Where(x => x.name == "tama(Clone)").ToArray();
		Near(new Vector3(2 / 3f, 2 / 3f, 0), t[0].position);
		Near(m.position, t[1].position);
		// The first shot, made with the extra true argument, has a z angle of 37.004 and sits at
		// (2/3, 2/3, 0), while the second keeps the muzzle's position and its z angle of 30.
		Assert.Equal(R(37.004f, 30), R(t[0].rotation.eulerAngles.z, t[1].rotation.eulerAngles.z));
		Assert.Null(t[0].parent);
		// Returns false and turns the muzzle, which is pos_t[0], so its z angle goes from 30 to
		// 36.
		Assert.False(b.Turn2dirZ(0, 90));
		Assert.Equal(36f, m.rotation.eulerAngles.z, 3);
		// loopint(11) wraps to 0 and loopint(-1) to 10; with explicit bounds (10, 0), 5 stays 5
		// and -1 gives 10.
		Assert.Equal(new[] { 0, 10, 5, 10 }, new[] { b.loopint(11), b.loopint(-1), b.loopint(5, 10, 0), b.loopint(-1, 10, 0) });
	}

	[Fact]
	public void CatCharaMovesLocallyAndInTheWorld()
	{
		Game.Start("cat");
		cat_moshenemy e = Game.Get<cat_moshenemy>("enemy0");
		e.transform.rotation = Quaternion.Euler(0, 0, 90);
		// Both the local and the world move are set to +x while the object is rotated 90 degrees
		// about z, and the end point checks their combined result.
		e.selfmoving = e.selfmoving_abs = Vector3.right;
		Game.Run(60);
		Near(new Vector3(2.96f, 1.96f, 0), e.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CatBasicSectionsTurnsEmitsAndParts()
	{
		Game.Start("cat");
		GameObject part = new GameObject("part");
		part.AddComponent<Collider2D>();
		part.SetActive(false);
		cat_basic c = Build<cat_basic>(Vector3.zero, k => k.gam_tr = new[] { part, null });
		Game.Run(1);
		c.manualrotate = true;
		c.selfrotate = new Vector3(0, 0, 45);
		c.run();
		Assert.Equal(45f, c.transform.rotation.eulerAngles.z, 3);
		c.movesct(2, 1);
		Assert.Equal(0, c.sct);
		c.movesct(2);
		// Evaluated in order: do_once(0.01f) is false, the first plain do_once() is true, its
		// repeat is false, and do_second() is true.
		Assert.Equal(new[] { true, false, true, false, true }, new[] { c.sct == 2, c.do_once(0.01f), c.do_once(), c.do_once(), c.do_second() });
		c.movesct(3);
		Assert.True(c.do_once() && c.do_second());
		Assert.Equal(R(0.84f, -0.84f, 0, 0.66f), R(c.kazu_dec(1, 10), c.kazu_dec(-1, 10), c.kazu_dec(0.1f, 10), c.kazu_dec(0.5f, 10, 1)));
		Assert.False(c.turn2dir(c.transform, 90));
		// From 45, turn2dir toward 90 returns false and the angle stops at 50.76; turn2pos toward
		// down then brings it back to 45.
		Assert.Equal(50.76f, c.transform.rotation.eulerAngles.z, 3);
		c.turn2pos(c.transform, Vector3.down);
		Assert.Equal(45f, c.transform.rotation.eulerAngles.z, 3);
		GameObject bit = Host.Prefab("bit", null);
		c.emit(bit, Vector3.one, Vector3.zero, 0.1f);
		c.emittrans_rol(bit, c.transform, 10);
		// Two bits are emitted, but Single requires exactly one clone after seven frames; its z of
		// 55 equals the transform's 45 plus the 10 passed to emittrans_rol.
		Game.Run(7);
		Assert.Equal(55f, Game.All<Transform>().Single(x => x.name == "bit(Clone)").rotation.eulerAngles.z, 3);
		c.wakegamtr(0);
		// Slot 1 of gam_tr is null; this call must not throw, since an exception here fails the
		// test.
		c.wakegamtr(1);
		Assert.True(part.activeSelf);
		c.mutegamtr_hitbox(0);
		Assert.False(part.GetComponent<Collider2D>().enabled);
		c.slpgamtr(0);
		Assert.False(part.activeSelf);
	}
}
