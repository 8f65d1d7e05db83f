/*
 * Exercises stage 0 of the play scene: each test starts "2_play", may move the hero's character
 * controller to a spot, runs frames, then checks the hero, the shared Game.God values and the
 * Game.Said log. Counts of logged lines come from EnemyTests.Count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>
	/// Looked up again on each access, so it finds the hero of the scene most recently started.
	/// </summary>
	static de_hero Hero { get { return Game.Get<de_hero>("hero"); } }

	/// <summary>Starts "2_play" with stage 0 loaded and the hero placed at a spot.</summary>
	static void PlayAt(Vector3 spot)
	{
		Game.Start("2_play");
		// Two frames run before the hero is moved.
		Game.Run(2);
		Hero.chrcon.transform.position = spot;
	}

	/// <summary>
	/// Each row gives item kind, hero z, then expected firstlife, sct and weapontype. For example,
	/// kind 5 at z 38 expects life 100, section 6500 and weapon 1.
	/// </summary>
	[Theory]
	[InlineData(0, 30, 103, 0, 0)]
	[InlineData(1, 34, 125, 0, 0)]
	[InlineData(5, 38, 100, 6500, 1)]
	[InlineData(9999, 90, 100, 12000, 0)]
	public void ItemsArePickedUpByType(int kind, float z, int life, int section, int weapon)
	{
		PlayAt(new Vector3(6, 0, z));
		Game.Run(5);
		Assert.Equal(life, Game.God.firstlife);
		Assert.Equal(section, Hero.sct);
		Assert.Equal(weapon, Game.God.weapontype);
		// Only the item9999 object is expected to still exist after the frames run.
		Assert.Equal(kind == 9999, GameObject.Find("item" + kind) != null);
		// Kind 5 is the only row expecting no se9. Instead it expects se21 and a mutekitime above
		// 50.
		Assert.Equal(kind == 5 ? 0 : 1, EnemyTests.Count("sound se9"));
		Assert.Equal(kind == 5, Game.Said.Contains("sound se21") && Hero.mutekitime > 50);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PushSwitchPromptsThenOpensOnce()
	{
		PlayAt(new Vector3(2, 0, 42));
		Game.Run(3);
		// Standing at z 42 near the switch raises oseyo and logs the prompt.
		Assert.True(Hero.oseyo > 0);
		Assert.Contains("anim prompt ose=True", Game.Said);
		Assert.NotNull(GameObject.Find("barrier"));
		Game.Run(2, "c");
		Assert.Null(GameObject.Find("barrier"));
		Assert.Contains("show door_open", Game.Said);
		Assert.Contains("anim door open", Game.Said);
		// A second press after five frames must not log se20 again, and oseyo is back to 0.
		Game.Run(5);
		Game.Run(2, "c");
		Assert.Equal(1, EnemyTests.Count("sound se20"));
		Assert.Equal(0, Hero.oseyo);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnderSwitchClearsTheStageOnTouch()
	{
		// At z 70 no key is pressed, and touching alone sets sct to 12000.
		PlayAt(new Vector3(0, 0, 70));
		Game.Run(5);
		Assert.Equal(12000, Hero.sct);
		Assert.Null(GameObject.Find("barrier"));
		Assert.Equal(1, EnemyTests.Count("sound se22"));
		Assert.Equal(0, Hero.oseyo);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SpawnersSpawnTheirEnemiesAndGo()
	{
		Game.Start("2_play");
		Game.Run(3);
		// After three frames six enemies exist and no ds_spawner is left, while tt_spwner is still
		// present.
		Assert.Equal(6, Game.All<ds_enemy>().Length);
		Assert.Empty(Game.All<ds_spawner>());
		Assert.NotNull(GameObject.Find("tt_spwner"));
		// After 185 more frames tt_spwner is gone, and two drums in total have spawned, one at x
		// 3, z 9.
		Game.Run(185);
		Assert.Null(GameObject.Find("tt_spwner"));
		Assert.Equal(2, EnemyTests.Count("spawn enemy_drum"));
		Assert.Contains(Game.All<ds_enemy>(), e => e.chara_shurui == "drum" && Mathf.Abs(e.transform.position.x - 3) + Mathf.Abs(e.transform.position.z - 9) < 0.01f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TtSpawnerNeedsNegativeZAndSpawnsOnce()
	{
		PlayAt(Vector3.zero);
		tt_spwner tt = Game.Get<tt_spwner>("tt_spwner");
		tt.transform.position = new Vector3(0, 5, 0);
		Game.Run(3);
		Assert.Equal(1, EnemyTests.Count("spawn enemy_drum"));
		// Calling spawner twice directly adds only one spawn, for a total of 2.
		tt.spawner();
		tt.spawner();
		Assert.Equal(2, EnemyTests.Count("spawn enemy_drum"));
		Game.Run(1);
		// Unity's overloaded == reports destroyed objects as null.
		Assert.True(tt == null);
		Assert.Empty(Host.Errors);
	}
}
