/*
 * Checks ud_god, the object found as "god": key, pad and axis counters, dashes, autoplay, the save
 * file, ranking, extends, credits, pushing apart overlapping characters and mouse tracking. Boot
 * restarts a scene, "3_ed" by default, and steps one frame so the god has read input once. Tests
 * then either step frames holding named keys, set fields on g.myData._iUser and step, or call
 * public methods such as pushranking, getscore and count_thecredit directly and check what they
 * return and change.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GodTests
{
	static ud_god Boot(string scene = "3_ed")
	{
		Game.Start(scene);
		Game.Run(1);
		return Game.God;
	}

	[Fact]
	public void KeysPadButtonsAndLeverDriveTheInput()
	{
		ud_god g = Boot();
		Game.Run(3, "z", "Fire1", "right", "up");
		// Three held frames read 3 on each counter, so a counter grows by one per held frame;
		// right plus up gives leverdir.x of 0.7071 (1/√2) at 45 degrees.
		Assert.Equal((3, 3, 3, 3), (g.keyz, g.keyx, g.keyright, g.keyup));
		Assert.Equal(0.7071f, g.leverdir.x, 3);
		Assert.Equal(45f, g.leverdir_float);
		g.myData._iUser.keyzstr[2] = "left shift";
		g.myData._iUser.keyznum[3] = 7;
		Game.Run(2, "c", "left shift", "Fire7", "left", "down");
		// keyz drops to 0 as soon as z is released, while left and down count negatively to -2
		// over two frames.
		Assert.Equal((0, 2, 2, -2, -2), (g.keyz, g.keyc, g.keyv, g.keyright, g.keyup));
		Assert.Equal(-135f, g.leverdir_float);
		Game.Run(1, "c", "down");
		// With no direction held, leverdir_float keeps its last value of 270 and does not reset.
		Assert.Equal((0, 0, 270f), (g.keyc, g.keyright, g.leverdir_float));
		Game.Run(1);
		Assert.Equal((0, 270f), (g.keyup, g.leverdir_float));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("Horizontal_joy", 0.3f, 1, false, 0)]
	[InlineData("Horizontal_joy", 0.4f, 1, false, 1)]
	[InlineData("Horizontal_pov", 1f, -1, false, -1)]
	[InlineData("Vertical_joy", -1f, -1, false, 1)]
	[InlineData("Vertical_pov", 1f, 0, false, 0)]
	[InlineData("Vertical_joy", 1f, 1, true, 0)]
	public void StickDeadZoneAxisModesAndJoyDisable(string axis, float value, int mode, bool off, int expected)
	{
		ud_god g = Boot();
		// One value feeds both axes: per the rows above, 1 keeps the sign, -1 flips it and 0
		// ignores the axis, and joydisable drops the stick. Horizontal_joy at 0.3 reads 0 but at
		// 0.4 reads 1, so the dead zone edge lies between them.
		g.myData._iUser.yokohanten = g.myData._iUser.tatehanten = mode;
		g.myData._iUser.joydisable = off;
		Input.axes[axis] = value;
		Game.Run(1);
		// Horizontal axes are read back from keyright and vertical ones from keyup.
		Assert.Equal(expected, axis.StartsWith("H") ? g.keyright : g.keyup);
	}

	[Fact]
	public void DoubleTapDashesOnlyInsideTheWindowAndLeavesAnAfterglow()
	{
		ud_god g = Boot();
		Game.Run(1, "right");
		Game.Run(30);
		Game.Run(2, "right");
		// A second tap after 30 released frames does not dash; the one below, after five released
		// frames, does.
		Assert.Equal(0, g.dashing_yoko);
		Game.Run(5);
		Game.Run(3, "right");
		Assert.Equal(3, g.dashing_yoko);
		Game.Run(1);
		Assert.Equal(0, g.dashing_yoko);
		// On release dashing_yoko goes to 0 and dashing_yoko_yoin is left near 0.48, then falls to
		// 0 within 30 frames.
		Assert.InRange(g.dashing_yoko_yoin, 0.48f, 0.49f);
		Game.Run(30);
		Assert.Equal(0f, g.dashing_yoko_yoin);
	}

	[Fact]
	public void AutoplayMovesAndFiresWithoutKeys()
	{
		ud_god g = Boot();
		// gametype 5 is set after Boot; sampling every frame, one firing frame and one moving
		// frame are enough to pass.
		g.gametype = 5;
		int fired = 0, moved = 0;
		for (int i = 0; i < 60; i++)
		{
			Game.Run(1);
			fired += g.keyz > 0 ? 1 : 0;
			moved += g.keyright != 0 || g.keyup != 0 ? 1 : 0;
		}
		Assert.True(fired > 0 && moved > 0, fired + " " + moved);
	}

	[Fact]
	public void TheFirstGodSurvivesAndTheNextOneGoes()
	{
		ud_god g = Boot("1_title");
		Game.Run(15, "z");
		Game.Run(47);
		Assert.Contains("load 2_play", Game.Said);
		// Loading 2_play from the title leaves exactly one ud_god, and it is the one from the
		// title, so the god that comes with the new scene is the one removed.
		Assert.Same(g, Assert.Single(Game.All<ud_god>()));
		Assert.Same(g, Game.God);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SaveDataLoadsAtStartCountsTimeAndLaunchesOncePerRun()
	{
		// Game.Start gives a new folder, so the first run starts from the default save:
		// rankscore[0] 100000, kidounum 1 and about one second in k_second after 60 frames.
		string dir = Game.Start("3_ed");
		string file = dir + "\\" + Scenes.FileName;
		Game.Run(60);
		ud_god g = Game.God;
		Assert.Equal(100000, g.myData._iUser.rankscore[0]);
		Assert.Equal(1, g.myData._iUser.kidounum);
		Assert.InRange(g.myData._iUser.k_second, 0.99f, 1.01f);
		Assert.Contains("<kidounum>1</kidounum>", File.ReadAllText(file));
		// Booting the same folder again counts a second launch, so kidounum is read from the file
		// and raised once per boot.
		Scenes.Boot(dir);
		Host.Load("3_ed");
		Game.Run(2);
		g = Game.God;
		Assert.Equal(2, g.myData._iUser.kidounum);
		UserData before = g.myData;
		// An empty save file makes lets_data_load keep the same myData object rather than replace
		// it.
		File.WriteAllText(file, "");
		g.lets_data_load();
		Assert.Same(before, g.myData);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DebugButtonsSaveLoadResetAndRank()
	{
		string dir = Game.Start("3_ed");
		Game.Run(1);
		ud_god g = Game.God;
		UserData.DemoData d = g.myData._iUser;
		// Click points the mouse y pixels below the top at x 20, holds mouse 0 for one frame and
		// releases for one; as the asserts show, 30 saves, 60 loads, 90 resets and 130 ranks, and
		// only with nowdebug set, since the first click at 90 leaves the volume at 1.
		void Click(int y) { Input.mousePosition = new Vector3(20, Screen.height - y, 0); Game.Run(1, "mouse 0"); Game.Run(1); }
		Click(90);
		Assert.Equal(1f, d.music_snd_vol);
		g.nowdebug = true;
		g.now_score = 123456;
		Click(30);
		Assert.Contains("<over_highscore>123456</over_highscore>", File.ReadAllText(dir + "\\" + Scenes.FileName));
		d.over_highscore = 5;
		Click(60);
		// d is read again after the load so the asserts see the loaded _iUser.
		d = g.myData._iUser;
		Assert.Equal(123456, d.over_highscore);
		d.creditnum = 3; d.joydisable = true; d.yokohanten = -1;
		Click(90);
		Assert.Equal((0.6f, 0.8f, 0, 0, 0L, false, 1), (d.music_snd_vol, d.sound_snd_vol, d.creditnum, d.kidounum, d.over_highscore, d.joydisable, d.yokohanten));
		Assert.Equal(100000, d.rankscore[0]);
		Assert.Contains("<music_snd_vol>0.6</music_snd_vol>", File.ReadAllText(dir + "\\" + Scenes.FileName));
		g.record_score = 95000;
		Click(130);
		Assert.Equal(95000, d.rankscore[1]);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0, "")]
	[InlineData(1, "_easy")]
	[InlineData(2, "_death")]
	public void RankingInsertsShiftsAndLabelsPerDifficulty(int difficulty, string table)
	{
		ud_god g = Boot();
		UserData.DemoData d = g.myData._iUser;
		// The arrays are read by name plus the difficulty suffix, e.g. rankscore_easy for
		// difficulty 1.
		T[] Get<T>(string name) { return (T[])typeof(UserData.DemoData).GetField(name + table).GetValue(d); }
		g.nannidotype = difficulty;
		int Push(long score, int stage, bool damaged, int type = 0)
		{
			g.record_score = score; g.record_stage = stage; g.be_damaged = damaged; g.gametype = type;
			return g.pushranking();
		}
		// pushranking returns the slot taken: 85000 lands under 100000 and 90000 at 2, an equal
		// 85000 goes under it at 3, and a score below every entry returns 20.
		Assert.Equal(2, Push(85000, 2, true));
		Assert.Equal(3, Push(85000, 7, true));
		g.jikitype = 3;
		Assert.Equal(0, Push(200000, 7, false));
		Assert.Equal(1, Push(150000, 7, false, 1));
		Assert.Equal(20, Push(40000, 0, true));
		Assert.Equal(new long[] { 200000, 150000, 100000, 90000, 85000, 85000, 80000, 70000, 60000, 50000 }, Get<long>("rankscore"));
		string[] s = Get<string>("rankstage");
		// Labels follow the pushes: stage 2 shows DAY 3, stage 7 with damage ALL, stage 7 without
		// damage NO MISS, but DAY 8 when gametype is 1.
		Assert.Equal(new[] { "NO MISS", "DAY 8", "DAY 1", "DAY 3", "ALL" }, new[] { s[0], s[1], s[2], s[4], s[5] });
		Assert.Equal(3, Get<int>("ranktype")[0]);
		// Only difficulty 0 writes to the plain rankscore, so only it has 200000 at the top.
		Assert.Equal(difficulty == 0 ? 200000 : 100000, d.rankscore[0]);
	}

	[Fact]
	public void ExtendsHighScoreAndCredits()
	{
		ud_god g = Boot();
		Assert.True(g.getscore(350000));
		Assert.Equal((3, 450000L, 350000L), (g.zanki, g.extendmade, g.now_score));
		Assert.False(g.getscore(100000));
		Assert.Equal(350000, g.extendmade);
		g.zanki = 5;
		Assert.False(g.getscore(400000));
		Assert.Equal((5, 450000L), (g.zanki, g.extendmade));
		g.highscore_hannei();
		// 350000 + 100000 + 400000 = 850000 becomes the high score, and a lower now_score
		// afterwards doesn't lower it.
		Assert.Equal(850000, g.myData._iUser.over_highscore);
		g.now_score = 1;
		g.highscore_hannei();
		Assert.Equal(850000, g.myData._iUser.over_highscore);
		g.myData._iUser.credit_increase_time = 0.01f;
		g.count_thecredit();
		// An expired credit timer adds a credit and resets the timer to 1800; the second expiry
		// leaves creditnum at 2.
		Assert.Equal((2, 1800f), (g.myData._iUser.creditnum, g.myData._iUser.credit_increase_time));
		g.myData._iUser.credit_increase_time = 0.01f;
		g.count_thecredit();
		Assert.Equal(2, g.myData._iUser.creditnum);
	}

	[Theory]
	[InlineData(2, 1, true, 0, 0.6f, 0f, 1.8f)]
	[InlineData(1, 1, true, 0, 0.6f, -1.8f, 1.8f)]
	[InlineData(1, 1, false, 0, 0.6f, 0f, 0f)]
	[InlineData(1, 1, true, 5001, 0.6f, 0f, 0f)]
	[InlineData(1, 1, true, 0, 1.2f, 0f, 0f)]
	public void OverlappingCharactersArePushedApart(int strengthA, int strengthB, bool pushedB, int sectionB, float gap, float pushA, float pushB)
	{
		Boot();
		ud_basic a = null, b = null;
		Host.Build(() =>
		{
			a = new GameObject("a").AddComponent<ud_basic>();
			a.chr = new jo_basic_member { kasanari_pushed = true, kasanari_strengs = strengthA };
			b = new GameObject("b").AddComponent<ud_basic>();
			b.chr = new jo_basic_member { kasanari_pushed = pushedB, kasanari_strengs = strengthB, sct = sectionB };
			// b sits 0.6 to the right of a; per the rows, equal strengths push each 1.8 away from
			// the other, a stronger a isn't pushed, and with b not pushable, b at sct 5001, or a
			// 1.2 gap, neither moves.
			b.transform.position = new Vector3(gap, 0.3f, 0);
		});
		Game.Run(1);
		Assert.True(a.chr.kasanari_pushvec == new Vector3(pushA, 0, 0), "a " + a.chr.kasanari_pushvec);
		Assert.True(b.chr.kasanari_pushvec == new Vector3(pushB, 0, 0), "b " + b.chr.kasanari_pushvec);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MouseAndScreenSizeAreTracked()
	{
		ud_god g = Boot("1_title");
		Input.mousePosition = new Vector3(512, 144, 5);
		Game.Run(1);
		Assert.True(g.gamensize == new Vector3(1024, 576, 0));
		Assert.True(g.mouseposition == new Vector3(512, 144, 0));
		// On a 1024×576 screen (512, 144) is 0.5 and 0.25 as fractions, 0.5·2−1 = 0 and 0.25·2−1 =
		// −0.5 on the −1..1 scale, and z is dropped.
		Assert.True(g.mouseposition_percent == new Vector3(0.5f, 0.25f, 0));
		Assert.True(g.mouseposition_percent_oneone == new Vector3(0, -0.5f, 0));
	}
}
