/*
 * Checks ud_pausemenu, the "pausemenu" object, in "2_play" and "1_title": opening, cursor moves,
 * leaving, the sound and key-config windows, title settings and saving. Open restarts a scene,
 * keeps its data folder in dir for Saved and steps two frames. Tap drives the menu through real
 * frames by key name, while Press writes the key counters on Game.God directly and calls run once,
 * so Press tests don't depend on how counters grow. Row reads the private cursornum through
 * Game.Field.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Set by each Open; Saved reads from it, so Open must come first.
	/// </summary>
	static string dir;

	static ud_pausemenu Open(string scene)
	{
		dir = Game.Start(scene);
		Game.Run(2);
		return Game.Get<ud_pausemenu>("pausemenu");
	}

	static UserData.DemoData User => Game.God.myData._iUser;

	static string Saved => File.ReadAllText(dir + "\\" + Scenes.FileName);

	static int Row(ud_pausemenu m) => (int)Game.Field(m, "cursornum");

	// Each key held for a frame, then released.
	static void Tap(params string[] keys)
	{
		foreach (string k in keys) { Game.Run(1, k); Game.Run(1); }
	}

	// Runs the menu once on these key counters, as its owner does.
	static void Press(ud_pausemenu m, int z = 0, int c = 0, int up = 0, int right = 0, int x = 0)
	{
		ud_god g = Game.God;
		g.keyz = z; g.keyx = x; g.keyc = c; g.keyup = up; g.keyright = right;
		m.run();
	}

	[Fact]
	public void PauseMenuFreezesPlayAndResumesWithASave()
	{
		ud_pausemenu m = Open("2_play");
		Transform hero = GameObject.Find("hero").transform;
		Tap("b");
		// Opening sets settingnowstate 1 and timeScale 0, so held up does not move the hero.
		Assert.Equal((1, 0f), (m.settingnowstate, Time.timeScale));
		Vector3 at = hero.position;
		Game.Run(10, "up");
		Assert.Equal(at, hero.position);
		Assert.True(m.nowcursors_gamen1[2].activeSelf && !m.nowcursors_gamen1[0].activeSelf);
		User.deathtime = 77;
		Tap("down", "z");
		// Down then z resumes, restores timeScale 1, hides setgamen and writes the save with
		// deathtime 77.
		Assert.Equal((0, 1f, false), (m.settingnowstate, Time.timeScale, m.setgamen.activeSelf));
		Assert.Contains("<deathtime>77<", Saved);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseCancelWaitsForGraceRowsWrapAndChordLeaves()
	{
		ud_pausemenu m = Open("2_play");
		m.openmenu(1);
		// c on the first call after openmenu is ignored; after nine calls c on the tenth closes.
		Press(m, c: 1);
		Assert.Equal(1, m.settingnowstate);
		Press(m, up: 1);
		// up 1 from row 0 wraps to row 2, and -1 from row 2 wraps back to 0.
		Assert.Equal(2, Row(m));
		Press(m, up: -1);
		Assert.Equal(0, Row(m));
		for (int i = 0; i < 6; i++) { Press(m); }
		Press(m, c: 1);
		Assert.Equal(0, m.settingnowstate);
		m.openmenu(1);
		Press(m, z: 1);
		Assert.Equal(0, m.settingnowstate);
		m.openmenu(1);
		Press(m, z: 1, x: 1, c: 1, right: -1);
		// z, x and c together with right -1 set state 114514; z on row 2 gives 50.
		Assert.Equal(114514, m.settingnowstate);
		m.openmenu(1);
		Press(m, up: 1);
		Press(m, z: 1);
		Assert.Equal(50, m.settingnowstate);
	}

	[Fact]
	public void LeavingStatesHideResumeSaveAndAreCleared()
	{
		ud_pausemenu m = Open("2_play");
		foreach (int s in new[] { 10, 50, 114514 })
		{
			m.openmenu(1);
			Press(m);
			m.settingnowstate = s;
			User.deathtime = s;
			// States 10, 50 and 114514 each hide setgamen, restore timeScale 1 and save on this
			// call; settingnowstate is back to 0 one frame later.
			Press(m);
			Assert.Equal((false, 1f), (m.setgamen.activeSelf, Time.timeScale));
			Assert.Contains("<deathtime>" + s + "<", Saved);
			Game.Run(1);
			Assert.Equal(0, m.settingnowstate);
		}
	}

	[Fact]
	public void SoundWindowSlidesVolumesAndLeads()
	{
		ud_pausemenu m = Open("2_play");
		Tap("b", "down", "z");
		Assert.Equal(2, m.settingnowstate);
		Game.Run(30, "left");
		// 30 held left frames bring sound_snd_vol to about 0.8, and the number shown is the volume
		// × 100 truncated.
		Assert.InRange(User.sound_snd_vol, 0.75f, 0.85f);
		Assert.Equal((int)(User.sound_snd_vol * 100f), m.setgamen_num[0].allnum);
		Tap("down");
		Game.Run(20, "left");
		Assert.InRange(User.music_snd_vol, 0.8f, 0.86f);
		Assert.Equal((int)(User.music_snd_vol * 100f), m.setgamen_num[1].allnum);
		Tap("down", "down", "z");
		// The exit row of the sound window returns to state 1 with the cursor on row 1.
		Assert.Equal((1, 1), (m.settingnowstate, Row(m)));
		Tap("z", "down", "down", "z");
		Assert.Equal(3, m.settingnowstate);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void VolumeClampsShowAsPercent()
	{
		ud_pausemenu m = Open("2_play");
		m.openmenu(2);
		// Seven idle calls pass the opening grace before the volume keys count.
		for (int i = 0; i < 7; i++) { Press(m); }
		User.sound_snd_vol = 0.5f;
		for (int i = 0; i < 6; i++) { Press(m, right: 1); }
		// Six calls at right 1 add 0.05; 0.995 plus a step clamps to 1, shown as 100, and 0.004
		// minus a step clamps to 0.
		Assert.Equal(0.55f, User.sound_snd_vol, 4);
		User.sound_snd_vol = 0.995f;
		Press(m, right: 1);
		Assert.Equal((1f, 100), (User.sound_snd_vol, m.setgamen_num[0].allnum));
		Press(m, up: -1);
		User.music_snd_vol = 0.004f;
		Press(m, right: -1);
		Assert.Equal((0f, 0), (User.music_snd_vol, m.setgamen_num[1].allnum));
	}

	[Fact]
	public void KeyConfigRebindsKeysAndPadButtonsCyclesAxesAndGoesBack()
	{
		ud_pausemenu m = Open("2_play");
		Tap("b", "down", "z", "down", "down", "z");
		Assert.Equal(3, m.settingnowstate);
		// Six idle frames pass the grace so the first tapped key is taken as a binding.
		Game.Run(6);
		Tap("[0]", "down", "left shift", "down", "Fire3", "down");
		// Each row binds the next key or pad button pressed; row 0 takes "[0]", row 1 "left
		// shift", and row 2 keeps "c".
		Assert.Equal(new[] { "[0]", "left shift", "c" }, User.keyzstr[..3]);
		Assert.Equal(("[0]", "3"), (m.setgamen_tx[0].text, m.setgamen_tx[5].text));
		string seen = "";
		foreach (string k in new[] { "right", "right", "right", "left", "left", "left" }) { Tap(k); seen += m.setgamen_tx[6].text + " "; }
		// Row 6 cycles NORMAL, REVERSE, DISABLE to the right and back the other way.
		Assert.Equal("REVERSE DISABLE NORMAL DISABLE REVERSE NORMAL ", seen);
		Tap("down", "left");
		Assert.Equal((0, "DISABLE"), (User.tatehanten, m.setgamen_tx[7].text));
		Tap("down", "c");
		// c leaves key config for state 2 with the cursor on row 2.
		Assert.Equal((2, 2), (m.settingnowstate, Row(m)));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TitleSettingsSaveOnCloseWithoutStartingTheGame()
	{
		ud_pausemenu m = Open("1_title");
		Game.Run(30);
		Tap("b");
		// At the title b opens state 4 and shows setgamen4.
		Assert.Equal((4, true), (m.settingnowstate, m.setgamen4.activeSelf));
		Game.Run(20, "left");
		Tap("down", "down", "down", "right");
		Assert.True(Screen.fullScreen);
		Tap("down", "z");
		Assert.Equal((0, false), (m.settingnowstate, m.setgamen4.activeSelf));
		Assert.Contains("<sound_snd_vol>" + XmlConvert.ToString(User.sound_snd_vol) + "<", Saved);
		Assert.True(User.sound_snd_vol < 1f);
		Game.Run(20);
		// Closing saves the lowered volume, and no cur spawn follows, so closing doesn't start the
		// game.
		Assert.DoesNotContain("spawn cur", Game.Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TitleSettingsToggleSkipContinueAndCancel()
	{
		ud_pausemenu m = Open("1_title");
		m.openmenu(4);
		// Three calls at up -1 bring the cursor from row 0 to row 3, and the rest pass the grace.
		for (int i = 0; i < 7; i++) { Press(m, up: i < 3 ? -1 : 0); }
		Press(m, right: -1);
		Assert.Equal("ON", m.setgamen_tx[8].text);
		Press(m, right: 1);
		Assert.Equal("OFF", m.setgamen_tx[8].text);
		Press(m, up: -1);
		// With seihin_ba_n false, down from row 3 skips row 4 and lands on 5; with it true, the
		// same move stops on 4.
		Assert.Equal((5, "OFF"), (Row(m), m.setgamen_tx[9].text));
		Press(m, up: 1);
		Assert.Equal(3, Row(m));
		Game.God.seihin_ba_n = true;
		Press(m, up: -1);
		Assert.Equal(4, Row(m));
		Press(m, right: 1);
		Assert.Equal((true, "OFF"), (User.no_continue_enabled, m.setgamen_tx[9].text));
		Press(m, right: -1);
		Assert.Equal("ON", m.setgamen_tx[9].text);
		User.deathtime = 4;
		Press(m, c: 1);
		// c closes the title settings and saves.
		Assert.Equal((0, true), (m.settingnowstate, Saved.Contains("<deathtime>4<")));
		m.openmenu(4);
		for (int i = 0; i < 7; i++) { Press(m); }
		Press(m, up: 1);
		User.deathtime = 5;
		Press(m, z: 1);
		// z on the row reached by up from row 0 also closes and saves.
		Assert.Equal((0, true), (m.settingnowstate, Saved.Contains("<deathtime>5<")));
	}

	[Fact]
	public void TitleKeyConfigReturnsToRowTwo()
	{
		ud_pausemenu m = Open("1_title");
		m.openmenu(4);
		Press(m, up: -1);
		Press(m, up: -1);
		Press(m, z: 1);
		Assert.Equal(5, m.settingnowstate);
		Press(m, up: 1);
		Press(m, z: 1);
		// From the title, row 2 opens key config as state 5, and z on its exit row returns to
		// state 4 with the cursor on row 2.
		Assert.Equal((4, 2), (m.settingnowstate, Row(m)));
		m.openmenu(5);
		for (int i = 0; i < 7; i++) { Press(m, up: i == 0 ? 1 : 0); }
		Press(m, c: 1);
		// Leaving with c also returns to state 4, row 2.
		Assert.Equal((4, 2), (m.settingnowstate, Row(m)));
	}
}
