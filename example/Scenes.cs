// The host's part of the scenes: what Unity's scene files would hold, built in code with the names,
// tags, array sizes and prefabs the scripts expect. Art is blank placeholder sprites.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Boot copies the default save to this name, and God hands the same name to each scene's
	/// ud_god as _FileName, so both refer to one file.
	/// </summary>
	public const string FileName = "save.xml";

	/// <summary>Resets the engine, registers every scene (build index 0 "1_title", 1 "2_play",
	/// 2 "3_ed") and points Application.dataPath at dataDir, with the shipped default save put
	/// where ud_god.LoadXML looks unless a save is there already.</summary>
	public static void Boot(string dataDir)
	{
		// Reset runs first so that objects, queued loads and timers from an earlier run are gone.
		// Register keeps a name's first position, so a second Boot leaves the build indexes as
		// they were.
		Host.Reset();
		// Build indexes follow this order: 1_title 0, 2_play 1, 3_ed 2, stage_0 3, stage_1 4, cat
		// 5. SceneManager.LoadScene(int) maps an index through it. An index out of range becomes a
		// "#" name that has no builder, which LoadNow reports as an error.
		Host.Register("1_title", Title);
		Host.Register("2_play", Play);
		Host.Register("3_ed", Ending);
		// Each lambda holds its stage number, so loading "stage_1" by name always builds Stage(1).
		Host.Register("stage_0", () => Stage(0));
		Host.Register("stage_1", () => Stage(1));
		Host.Register("cat", Cat);
		Directory.CreateDirectory(dataDir);
		Application.dataPath = dataDir;
		string save = dataDir + "\\" + FileName;
		// An existing save is kept, so scores and settings written by one run are read by the
		// next. Only a missing file is filled from the default_save.xml beside the program.
		if (!File.Exists(save)) { File.Copy(Path.Combine(AppContext.BaseDirectory, "default_save.xml"), save); }
	}

	// ------------------------------------------------------------------ helpers

	static GameObject Obj(string name, Vector3 pos, Transform parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		// With a parent, pos is local to it, so the muzzles, cursors and digit places built below
		// move with their owner. Without a parent, pos is a world position.
		if (parent != null) { g.transform.parent = parent; g.transform.localPosition = pos; }
		else { g.transform.position = pos; }
		return g;
	}

	/// <summary>
	/// Each call makes a new object for the one component. Several components on one object go
	/// through Obj and AddComponent instead.
	/// </summary>
	static T Add<T>(string name, Vector3 pos, Transform parent = null, string tag = "Untagged") where T : Component
	{
		return Obj(name, pos, parent, tag).AddComponent<T>();
	}

	/// <summary>
	/// Sprites are named name plus index, e.g. Art("digit", 10) gives digit0 to digit9.
	/// Program.Shown prints a shown sprite as its index in suuji_gazou, so this order is the digit
	/// order.
	/// </summary>
	static Sprite[] Art(string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) { s[i] = new Sprite(name + i); }
		return s;
	}

	static ud_sound Sound(string name, Transform parent = null)
	{
		GameObject g = Obj(name, Vector3.zero, parent);
		// The AudioSource goes on the same object as ud_sound, which looks it up there with
		// GetComponent.
		g.AddComponent<AudioSource>();
		return g.AddComponent<ud_sound>();
	}

	static T Digits<T>(string name, int count, bool score, Transform parent = null) where T : ds_suuji
	{
		T d = Add<T>(name, Vector3.zero, parent);
		d.korescore = score;
		d.suuji_gazou = Art("digit", 10);
		d.sprren = new SpriteRenderer[count];
		// Place i sits at x = -i, so sprren[0] is the rightmost digit. Program.Shown reverses the
		// array to read the number left to right.
		for (int i = 0; i < count; i++) { d.sprren[i] = Add<SpriteRenderer>(name + "_" + i, new Vector3(-i, 0, 0), d.transform); }
		return d;
	}

	static Animator Anim(string name, Transform parent) { return Add<Animator>(name, Vector3.zero, parent); }

	static GameObject MainCamera(Vector3 pos, Transform parent = null)
	{
		GameObject c = Obj("Main Camera", pos, parent, "MainCamera");
		c.AddComponent<Camera>();
		ds_finalrender f = c.AddComponent<ds_finalrender>();
		// These are the two render textures an inspector would assign. Host.Step sends
		// OnPostRender to the scripts on each enabled camera every frame.
		f.rend = new RenderTexture();
		f.rend_high = new RenderTexture();
		return c;
	}

	static ud_god God()
	{
		// Program finds this object by the name "god". nowdebug starts false here, and Program's
		// name=value arguments can change it after the load.
		ud_god god = Add<ud_god>("god", Vector3.zero, null, "god");
		god._FileName = FileName;
		god.nowdebug = false;
		return god;
	}

	static GameObject Window(string name, Transform parent, int rows, out GameObject[] cursors)
	{
		GameObject w = Obj(name, Vector3.zero, parent);
		cursors = new GameObject[rows];
		// Each row gets one cursor, one unit below the last, handed back through cursors. The
		// window and everything under it start inactive.
		for (int i = 0; i < rows; i++) { cursors[i] = Obj(name + "_cursor" + i, new Vector3(0, -i, 0), w.transform); }
		w.SetActive(false);
		return w;
	}

	/// <summary>The settings windows: 1 pause, 2 sound, 3 key config, 4 title settings.</summary>
	static ud_pausemenu Menu()
	{
		ud_pausemenu m = Add<ud_pausemenu>("pausemenu", Vector3.zero);
		Transform t = m.transform;
		// The row counts 3, 4, 6 and 6 set the length of each nowcursors array.
		m.setgamen = Window("setgamen", t, 3, out m.nowcursors_gamen1);
		m.setgamen2 = Window("setgamen2", t, 4, out m.nowcursors_gamen2);
		m.setgamen3 = Window("setgamen3", t, 6, out m.nowcursors_gamen3);
		m.setgamen4 = Window("setgamen4", t, 6, out m.nowcursors_gamen4);
		m.setgamen_num = new[] { Digits<numberss>("sevol", 3, false, t), Digits<numberss>("msvol", 3, false, t) };
		m.setgamen_tx = new TextMesh[10];
		// Labels 0 to 7 go under setgamen3 and labels 8 and 9 under setgamen4, so each set is
		// active only while its window is.
		for (int i = 0; i < 10; i++) { m.setgamen_tx[i] = Add<TextMesh>("label" + i, Vector3.zero, (i < 8 ? m.setgamen3 : m.setgamen4).transform); }
		m.aud = new[] { Obj("menu_ok", Vector3.zero, t).AddComponent<AudioSource>(), Obj("menu_click", Vector3.zero, t).AddComponent<AudioSource>() };
		return m;
	}

	static ds_title TitleLike(int nextlevel)
	{
		ds_title title = Add<ds_title>("title", Vector3.zero);
		title.nextlevel = nextlevel;
		title.snd = new[] { Sound("se_start") };
		title.msc = Sound("bgm_title");
		// Host.Prefab with no fill gives an empty object kept outside the scene, for the title to
		// copy.
		title.cur = Host.Prefab("cur", null);
		title.scoresuuji = Digits<ds_suuji>("scoresuuji", 7, true);
		title.highsuuji = Digits<ds_suuji>("highsuuji", 7, true);
		return title;
	}

	// ------------------------------------------------------------------ scenes

	static void Title()
	{
		// Host.Build holds Awake back until this whole builder has run, so fields set after
		// AddComponent are in place whatever order the objects are made in.
		God();
		MainCamera(new Vector3(0, 0, -10));
		Add<ud_setresoluter>("resoluter", Vector3.zero);
		ds_title title = TitleLike(1);
		title.hottokutoauto = true;
		title.pausemenu = Menu();
	}

	static void Ending()
	{
		God();
		MainCamera(new Vector3(0, 0, -10));
		// The ending shares the title's set-up with nextlevel 0, and has neither the pause menu
		// nor the resoluter.
		TitleLike(0);
	}

	/// <summary>Effect settings for ds_itemmanager: 0 hit spark, 1 muzzle, 2 trail puff, 3 dust.</summary>
	static ds_itemmanager Dust()
	{
		ds_itemmanager d = Add<ds_itemmanager>("dustmanager", Vector3.zero);
		// A single effect prefab serves all four settings. Only setting 3 adds gravity (grav_plus
		// 5).
		d.prefab_eff = new[] { Host.Prefab("eff", g => g.AddComponent<SpriteRenderer>()) };
		d.sette = new items_settei2[4];
		for (int i = 0; i < 4; i++)
		{
			d.sette[i] = new items_settei2 { sprs = Art("eff" + i + "_", 3), life = 0.3f, spd = 2f, scl = 0.2f, grav_plus = i == 3 ? 5f : 0f };
		}
		return d;
	}

	static ds_sndmanager Sounds(int count)
	{
		ds_sndmanager s = Add<ds_sndmanager>("sndmanager", Vector3.zero);
		s.aud = new ud_sound[count];
		// Index 25 is bgm_stage, 26 bgm_boss, and every other index is se plus its number. Play
		// asks for 42 (0 to 41). Cat asks for 10, so it has se0 to se9 and no music entries.
		for (int i = 0; i < count; i++) { s.aud[i] = Sound(i == 25 ? "bgm_stage" : i == 26 ? "bgm_boss" : "se" + i, s.transform); }
		return s;
	}

	static GameObject Picture(string name, Transform parent, bool shown = true)
	{
		SpriteRenderer r = Add<SpriteRenderer>(name, Vector3.zero, parent);
		r.sprite = new Sprite(name);
		// Passing shown = false leaves the renderer off, as for a bullet's tai.
		r.enabled = shown;
		return r.gameObject;
	}

	static GameObject Flash(string name, int life)
	{
		return Host.Prefab(name, g =>
		{
			g.AddComponent<SpriteRenderer>();
			ds_animaton a = g.AddComponent<ds_animaton>();
			a.spr = Art(name, 3);
			a.spd = 2;
			a.life = life;
		});
	}

	static GameObject Bullet(string name, string tag, float spd, int dusttype = 0)
	{
		// The fill runs once, when the prefab is made. Every bullet Instantiate copies from it
		// shares that state, including any blast and debris prefabs made inside it.
		return Host.Prefab(name, g =>
		{
			g.tag = tag;
			g.AddComponent<Collider>().radius = 0.3f;
			ds_bullet b = g.AddComponent<ds_bullet>();
			b.spd = spd;
			b.tai = Picture("tai", g.transform, false).transform;
			// Bullets tagged bullet_hero get hitsound 2, and every other tag gets 4.
			b.hitsound = tag == "bullet_hero" ? 2 : 4;
			b.dusttype = dusttype;
			// Only dusttype 1 (the rocket's bullet, from Enemy) fills gam_tr. Slot 0 gets blast, 1
			// debris and 4 a trail child, while 2 and 3 stay null.
			if (dusttype == 1)
			{
				b.gam_tr = new GameObject[5];
				b.gam_tr[0] = Flash("blast", 30);
				b.gam_tr[1] = Debris();
				b.gam_tr[4] = Obj("trail", Vector3.zero, g.transform);
			}
		});
	}

	static void Play()
	{
		God();
		ds_sndmanager snd = Sounds(42);
		ds_itemmanager dust = Dust();

		GameObject h = Obj("hero", Vector3.zero, null, "hero");
		CharacterController cc = h.AddComponent<CharacterController>();
		cc.radius = 1f;
		de_hero hero = h.AddComponent<de_hero>();
		dust.hr = hero;
		hero.chrcon = cc;
		hero.col = cc;
		hero.sndmgr = snd;
		hero.itmgr = dust;
		hero.pos_tr = new Transform[23];
		Transform pivot = Obj("camera pivot", new Vector3(0, 1, 0), h.transform).transform;
		// The camera sits on this pivot, so it turns with the hero's view; Program prints the view
		// as pos_tr[1]'s rotation. Only slots 1, 4, 9 to 13 and 20 to 22 of the 23 are filled.
		hero.pos_tr[1] = pivot;
		GameObject cam = MainCamera(Vector3.zero, pivot);
		hero.pos_tr[4] = Obj("chest", new Vector3(0, 0.5f, 0), h.transform).transform;
		// The guns sit on either side of the pivot (gun2 at x -0.3, gun1 at +0.3). flash1 is on
		// gun1's side and flash2 on gun2's.
		hero.pos_tr[9] = Obj("gun2", new Vector3(-0.3f, -0.3f, 0.5f), pivot).transform;
		hero.pos_tr[10] = Obj("gun1", new Vector3(0.3f, -0.3f, 0.5f), pivot).transform;
		// The aim point has no parent, so it stays at world (0, 1, 20) rather than turning with
		// the pivot.
		hero.pos_tr[11] = Obj("aimpoint", new Vector3(0, 1, 20)).transform;
		hero.pos_tr[12] = Obj("flash1", new Vector3(0.3f, -0.3f, 0.7f), pivot).transform;
		hero.pos_tr[13] = Obj("flash2", new Vector3(-0.3f, -0.3f, 0.7f), pivot).transform;
		// For i from 20 to 22, x = i - 21 places the three start points at x -1, 0 and 1, all at z
		// -5.
		for (int i = 20; i < 23; i++) { hero.pos_tr[i] = Obj("demostart" + i, new Vector3(i - 21, 0, -5)).transform; }
		hero.gam_tr = new GameObject[30];
		hero.gam_tr[1] = Bullet("herobullet", "bullet_hero", 20f);
		hero.gam_tr[10] = Flash("muzzle", 10);
		hero.gam_tr[12] = Obj("panel_fade", Vector3.zero);
		hero.gam_tr[13] = Obj("panel_clear", Vector3.zero);
		// Both panels start inactive. Host.Wake(GameObject) runs their scripts' Awake or OnEnable
		// when they are switched on.
		hero.gam_tr[12].SetActive(false);
		hero.gam_tr[13].SetActive(false);
		hero.par = new[] { Add<ParticleSystem>("gunfire1", Vector3.zero, pivot), Add<ParticleSystem>("gunfire2", Vector3.zero, pivot) };
		// Ten slots are made and six are filled (0 to 5); slots 6 to 9 stay null.
		hero.anim = new Animator[10];
		string[] anims = { "body", "death1", "death2", "death3", "getter", "prompt" };
		for (int i = 0; i < anims.Length; i++) { hero.anim[i] = Anim(anims[i], h.transform); }
		hero.lifesuuji = Digits<ds_suuji>("lifesuuji", 3, false);
		hero.scoresuuji = Digits<ds_suuji>("scoresuuji", 7, true);
		hero.voices = new ud_sound[13];
		for (int i = 0; i < 13; i++) { hero.voices[i] = Sound("voice" + i, h.transform); }
		hero.pausemenu = Menu();

		ud_camera camctl = Add<ud_camera>("camera_control", Vector3.zero);
		// ud_camera records this camera's local position in its Start and shakes around it, so the
		// camera must already sit under the pivot.
		camctl.cam = cam.transform;
	}

	// ------------------------------------------------------------------ stages

	static GameObject Debris()
	{
		return Host.Prefab("debris", g =>
		{
			// Each piece sits at its own fixed offset with a Rigidbody, a ds_hahen of life 40 and
			// a picture.
			Vector3[] at = { new Vector3(1, 0, 0), new Vector3(-1, 1, 0), new Vector3(0, 1, 1) };
			foreach (Vector3 v in at)
			{
				GameObject p = Obj("hahen", v, g.transform);
				p.AddComponent<Rigidbody>();
				p.AddComponent<ds_hahen>().life = 40;
				Picture("piece", p.transform);
			}
		});
	}

	static GameObject Duster(int life)
	{
		return Host.Prefab("duster", g =>
		{
			ds_emitduster e = g.AddComponent<ds_emitduster>();
			e.ko = Obj("ko", Vector3.zero, g.transform).transform;
			e.dustshurui = 3;
			e.life = life;
		});
	}

	static GameObject Enemy(string kind, float life, int muzzles)
	{
		// The bullet prefab is made outside the enemy's fill, once per Enemy call. gam_tr 1 shares
		// it, and for the boss so do 5 and 7. Rocket enemies get the dusttype 1 bullet.
		GameObject bullet = Bullet("enemybullet", "bullet_enemy", 10f, kind == "rocket" ? 1 : 0);
		return Host.Prefab("enemy_" + kind, g =>
		{
			g.tag = "enemy";
			CharacterController cc = g.AddComponent<CharacterController>();
			cc.radius = 1f;
			g.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = 2f;
			ds_enemy e = g.AddComponent<ds_enemy>();
			e.chara_shurui = kind;
			e.chrcon = cc;
			e.life = life;
			e.spd = 2f;
			// Spawner passes 40 for the boss, so indexes 11 to 39 exist; for any other kind 11, so
			// the indexes run 0 to 10.
			e.pos_tr = new Transform[Math.Max(11, muzzles)];
			Transform body = Obj("body", Vector3.zero, g.transform).transform;
			e.pos_tr[0] = g.transform;
			e.pos_tr[1] = body;
			e.pos_tr[5] = body;
			e.pos_tr[10] = Obj("muzzle", new Vector3(0, 0.5f, 0.6f), g.transform).transform;
			e.anim = new[] { Anim("model", body) };
			e.gam_tr = new GameObject[8];
			// The prefab points at itself here. When Instantiate copies it, CopyValue maps that
			// reference to the new copy.
			e.gam_tr[0] = g;
			e.gam_tr[1] = bullet;
			e.gam_tr[2] = Flash("explosion", 40);
			e.gam_tr[3] = Flash("burst", 20);
			e.gam_tr[4] = Debris();
			e.gam_tr[6] = Duster(30);
			if (kind == "boss")
			{
				// Boss muzzles 11 to 17 sit at x -3 to 3.
				for (int i = 11; i < 18; i++) { e.pos_tr[i] = Obj("muzzle" + i, new Vector3(i - 14, 1, 1), g.transform).transform; }
				e.pos_tr[20] = Obj("aim", new Vector3(0, 1, 0), g.transform).transform;
				// Spread point i turns (i - 24) * 10 degrees, so 21 to 27 cover -30 to 30 degrees
				// in 10-degree steps around the aim point.
				for (int i = 21; i < 28; i++) { e.pos_tr[i] = Obj("spread" + i, new Vector3(0, 0, 1), e.pos_tr[20]).transform; e.pos_tr[i].localRotation = Quaternion.Euler(0, (i - 24) * 10, 0); }
				e.pos_tr[30] = Obj("ring", new Vector3(0, 1, 0), g.transform).transform;
				// Ring points 31 to 38 turn (i - 31) * 45 degrees, which is 0, 45, ... 315, one
				// full circle.
				for (int i = 31; i < 39; i++) { e.pos_tr[i] = Obj("ring" + i, Vector3.zero, e.pos_tr[30]).transform; e.pos_tr[i].localRotation = Quaternion.Euler(0, (i - 31) * 45, 0); }
				e.pos_tr[39] = Obj("blast point", Vector3.zero, g.transform).transform;
				e.gam_tr[5] = bullet;
				e.gam_tr[7] = bullet;
			}
		});
	}

	static void Spawner(string kind, float life, Vector3 at)
	{
		Add<ds_spawner>("spawner_" + kind, at).prefab_enemy = Enemy(kind, life, kind == "boss" ? 40 : 11);
	}

	static void Item(int kind, Vector3 at)
	{
		Add<ds_item>("item" + kind, at).shurui = kind;
	}

	static void Stage(int n)
	{
		if (n == 0)
		{
			Spawner("gun", 30, new Vector3(0, 0, 14));
			Spawner("shotgun", 30, new Vector3(2, 0, 18));
			Spawner("sword", 30, new Vector3(-2, 0, 10));
			Spawner("rocket", 30, new Vector3(1, 0, 22));
			Spawner("chan", 10010, new Vector3(0, 3, 8));
			Spawner("drum", 10010, new Vector3(-1, 0, 12));
			// Unlike the other spawners, this one is filled by hand: slot 0 of prefab_spwn is a
			// drum, and its other spot is at (3, 0, 9).
			tt_spwner tt = Add<tt_spwner>("tt_spwner", new Vector3(0, 12, -2));
			tt.prefab_spwn[0] = Enemy("drum", 10010, 11);
			tt.anotherpos = Obj("tt_spot", new Vector3(3, 0, 9)).transform;
		}
		else
		{
			Spawner("boss", 10000, new Vector3(0, 0, 20));
			Spawner("gun", 30, new Vector3(3, 0, 12));
		}
		// These four items appear in both stages, spaced along z from 30 to 90.
		Item(0, new Vector3(0, 0, 30));
		Item(1, new Vector3(0, 0, 34));
		Item(5, new Vector3(0, 0, 38));
		Item(9999, new Vector3(0, 0, 90));

		// The barrier stands at z 45, the same spot as the push switch's door_open object, which
		// starts inactive.
		Obj("barrier", new Vector3(0, 0, 45), null, "nancy");
		ds_switch push = Add<ds_switch>("switch_push", new Vector3(2, 0, 42));
		push.gameObject.AddComponent<Collider>().radius = 1.5f;
		push.pushswitch = true;
		push.shurui = "final";
		push.snd = 20;
		push.gam_tr = new[] { Obj("door_open", new Vector3(0, 0, 45)) };
		push.gam_tr[0].SetActive(false);
		push.anim = new[] { Anim("door", push.transform) };
		ds_switch touch = Add<ds_switch>("switch_touch", new Vector3(0, 0, 70));
		touch.gameObject.AddComponent<Collider>().radius = 1.5f;
		touch.shurui = "ender";
		touch.snd = 22;
		// The touch switch gets one empty gam_tr slot and no animators.
		touch.gam_tr = new GameObject[1];
		touch.anim = new Animator[0];

		GameObject wall = Obj("wall", new Vector3(6, 1, 20));
		// The wall is the only object here on layer 10, with a collider of radius 2.
		wall.layer = 10;
		wall.AddComponent<Collider>().radius = 2f;
		Add<ds_billboard>("tree", new Vector3(-5, 0, 15));
		GameObject torch = Picture("torch", null);
		torch.transform.position = new Vector3(4, 1, 10);
		ds_animaton fire = torch.AddComponent<ds_animaton>();
		fire.spr = Art("torch", 4);
		fire.looper = true;
		// The torch loops, is not destroyed at the end, and has a life of 100000, so it keeps
		// running through a play.
		fire.enddestroy = false;
		fire.life = 100000;
		ud_lasermeab laser = Add<ud_lasermeab>("laser", new Vector3(-4, 1, 25));
		laser.gameObject.AddComponent<Renderer>();
		laser.transform.localScale = new Vector3(3, 1, 1);
		Add<ds_delete>("smoke", new Vector3(0, 1, -8)).life = 5f;
		GameObject wind = Obj("wind", Vector3.zero);
		wind.AddComponent<AudioSource>();
		wind.AddComponent<audfadeout>();
		GameObject prop = Obj("prop", new Vector3(-3, 0, 5));
		Animator clip = prop.AddComponent<Animator>();
		clip.state = "open";
		// Each entry pairs a time in the clip with a name and an argument, here for the
		// ud_animstate added to the same object.
		clip.clips["open"] = new List<(float, string, object)> { (0.5f, "setnowstate", "open"), (0.5f, "playsounds", "wind"), (0.9f, "gamenquake", 0.5f) };
		prop.AddComponent<ud_animstate>();
		Add<ud_autodestroy>("spark", new Vector3(0, 2, 6)).byou = 2f;
	}

	// ------------------------------------------------------------------ the 2D shooter

	static GameObject CatBullet(string name, string tag, string type, float radius)
	{
		// The burst prefab is made once per CatBullet call and shared by every copy of that
		// bullet.
		GameObject burst = Host.Prefab("haretu", g => g.AddComponent<SpriteRenderer>());
		return Host.Prefab(name, g =>
		{
			g.tag = tag;
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<Collider2D>().radius = radius;
			cat_bullet b = g.AddComponent<cat_bullet>();
			b.bullettype = type;
			b.animat = Art(name, 2);
			b.prefab_haretu = burst;
			b.sndnumber = tag == "bullet_hero" ? 1 : 2;
			// Hero bullets get sound 1 and others sound 2. Only hero_homing bullets get a tail
			// picture.
			if (type == "hero_homing") { b.tail = Picture("tail", g.transform).transform; }
		});
	}

	static cat_emitbullet Emitter(string name, Transform parent, GameObject bullet)
	{
		cat_emitbullet e = Add<cat_emitbullet>(name, Vector3.zero, parent);
		e.prefab_bullet = bullet;
		e.repeater = true;
		return e;
	}

	static void Cat()
	{
		God();
		MainCamera(new Vector3(0, 0, -10));
		Sounds(10);
		Dust();
		Obj("homingaite", new Vector3(4, 0, 0));

		GameObject h = Obj("hero", new Vector3(-3, 0, 0), null, "hero");
		h.AddComponent<Collider2D>().radius = 0.3f;
		h.AddComponent<cat_moshhero>();
		// The hero's gun is a child of the hero, so its shots start where the hero is.
		cat_emitbullet gun = Emitter("hero_gun", h.transform, CatBullet("homingshot", "bullet_hero", "hero_homing", 0.2f));
		gun.grdrate = 0.25f;
		gun.spd = 5f;
		gun.autodeath = 3f;

		GameObject shot = CatBullet("enemyshot", "bullet_enemy", string.Empty, 0.15f);
		Vector3[] at = { new Vector3(2, 1, 0), new Vector3(3, -1.5f, 0) };
		for (int i = 0; i < at.Length; i++)
		{
			GameObject en = Obj("enemy" + i, at[i], null, "enemy");
			en.AddComponent<Collider2D>().radius = 0.5f;
			en.AddComponent<cat_moshenemy>();
			cat_emitbullet e = Emitter("emitter" + i, en.transform, shot);
			// Each of the two enemies gets its own emitter, set to jikinerai with 3 ways, and both
			// share the one enemyshot prefab.
			e.jikinerai = true;
			e.grdrate = 0.6f;
			e.ways = 3;
		}
		GameObject wall = Obj("wall", new Vector3(0, 2.5f, 0), null, "enemy");
		// The wall carries the enemy tag but has charatype wall, and its Collider2D keeps its
		// default radius.
		wall.AddComponent<cat_moshenemy>().charatype = "wall";
		wall.AddComponent<Collider2D>();
		Obj("rock", new Vector3(-1.5f, -0.8f, 0), null, "terrain").AddComponent<Collider2D>().radius = 0.4f;

		// The character bases: a ud_chara that runs itself falls, lands, walks to the edge of its
		// play area and faces the hero; two overlapping ud_basic, run by their owner, are pushed
		// apart and shoot on their gun timers.
		GameObject ch = Obj("chara", new Vector3(-1, 2, 0));
		ch.AddComponent<CharacterController>();
		Obj("nakami", Vector3.zero, ch.transform);
		ud_chara chara = ch.AddComponent<ud_chara>();
		chara.auto_run = chara.fall_and_land = chara.grav_ity_on = chara.searchhero = true;
		chara.selfmoving = Vector3.left;
		chara.katudou_hanni1.x = -2f;
		chara.muki = -1;
		GameObject basicshot = Host.Prefab("basicshot", g => g.AddComponent<SpriteRenderer>());
		for (int i = 0; i < 2; i++)
		{
			basic_owner b = Add<basic_owner>("basic" + i, new Vector3(1 + 0.4f * i, -2, 0));
			// The bases sit at x 1 and 1.4, close enough to overlap. pos_t[0] is the base's own
			// transform, so basic_owner's shoottama_id(0, 0, ...) fires gun 0 from the base
			// itself.
			b.chr = new jo_basic_member { kasanari_pushed = true, pos_t = new[] { b.transform }, pass_prefab = new[] { basicshot } };
			b.guns = new[] { new jo_basic_guns { gunrate = 1f } };
		}

		GameObject turret = Obj("turret", new Vector3(0, -3, 0));
		turret.transform.rotation = Quaternion.Euler(0, 120, 0);
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Picture("board" + i, i == 3 ? turret.transform : null);
			// Boards 0 to 2 have no parent, so their positions are world points x -1, 0 and 1 at y
			// -3, z 3. Board 3 sits at the origin of the turret, which is turned 120 degrees about
			// y.
			b.transform.localPosition = i == 3 ? Vector3.zero : new Vector3(i - 1, -3, 3);
			b.AddComponent<cat_billboard>().type = i;
		}
	}
}
