/*
 * xUnit tests of effect scripts, mostly in the "2_play" scene: dust sprites, debris, timed
 * deletion, sprite animation, sounds, camera shake, billboards, texture scrolling, and digit
 * displays. Each test advances frames with Game.Run and reads results from transforms, renderers,
 * and private lists fetched with Game.Field. Play starts the scene and runs two frames before any
 * checks. Faces and Shown turn directions and digit renderers into simple comparable values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests
{
	static void Play() { Game.Start("2_play"); Game.Run(2); }

	/// <summary>
	/// Passes when f is within 1e-3 of the unit vector along to, so f itself must be of unit
	/// length.
	/// </summary>
	static void Faces(Vector3 f, Vector3 to) { Assert.True((f - to.normalized).magnitude < 1e-3f); }

	/// <summary>
	/// Lists the renderers in array order, keeping each sprite name after its first five
	/// characters, or "_" when the renderer is disabled.
	/// </summary>
	static string Shown(ds_suuji d) { return string.Join(",", d.sprren.Select(r => r.enabled ? r.sprite.name.Substring(5) : "_")); }

	[Fact]
	public void EffectFliesFallsFacesCameraAndEnds()
	{
		Play();
		ds_itemmanager m = Game.Get<ds_itemmanager>("dustmanager");
		m.emiteff(3, m.transform);
		item_dusts_koes2 d = ((List<item_dusts_koes2>)Game.Field(m, "dusts")).Last();
		Assert.Equal(Vector3.one, d.gam.transform.localScale);
		// After 16 frames the effect must show frame eff3_2 and face the camera; it is gone four
		// frames later.
		Game.Run(16);
		Vector3 p = d.gam.transform.position;
		Assert.InRange(p.x, 0.51f, 0.77f);
		Assert.InRange(p.y, -0.2f, -0.15f);
		Faces(d.gam.transform.forward, Camera.main.transform.position - p);
		Assert.Equal("eff3_2", d.sprren.sprite.name);
		Game.Run(4);
		Assert.True(d.gam == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DustDebrisFlashAndTimedObjectsClearUp()
	{
		Play();
		Vector3 at = new Vector3(30, 1, 30);
		GameObject[] made = new[] { 2, 4, 6 }.Select(i => Object.Instantiate(Game.All<ds_enemy>()[0].gam_tr[i], at, Quaternion.identity)).ToArray();
		Game.Get<ds_delete>("smoke").life = 0.5f;
		ds_delete f = new GameObject("front").AddComponent<ds_delete>();
		// front gets a life of 0 and is still present after 62 frames, so a zero life does not
		// remove it.
		f.life = 0f;
		f.transform.position = new Vector3(0, 1, 5);
		Game.Run(3);
		Assert.Contains((List<item_dusts_koes2>)Game.Field(Game.Get<ds_itemmanager>("dustmanager"), "dusts"), d => (d.pos - at).magnitude < 1f);
		Game.Run(59);
		Assert.True(made[0] == null && made[2] == null && GameObject.Find("smoke") == null);
		Assert.Equal(0, made[1].transform.childCount);
		// By frame 62 the instances from entries 2 and 6 and the smoke are gone, while entry 4's
		// instance survives with no children left; wind and spark disappear in the next 60 frames.
		Assert.True(GameObject.Find("front") != null && GameObject.Find("spark") != null);
		Assert.InRange(Game.Get<AudioSource>("wind").volume, 0.3f, 0.4f);
		Game.Run(60);
		Assert.True(GameObject.Find("wind") == null && GameObject.Find("spark") == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DebrisSpeedAndLifeAreDrawnInTheirRanges()
	{
		Play();
		GameObject g = Object.Instantiate(Game.All<ds_enemy>()[0].gam_tr[4], new Vector3(0, 1, 20), Quaternion.identity);
		Game.Run(1);
		ds_hahen[] h = Enumerable.Range(0, 3).Select(i => g.transform.GetChild(i).GetComponent<ds_hahen>()).ToArray();
		foreach (ds_hahen p in h)
		{
			Vector3 v = p.GetComponent<Rigidbody>().velocity;
			// Speed lies between 5/60 and 7.5/60, with small slack at each end; the direction
			// points along the piece's local position, outward from the parent.
			Assert.InRange(v.magnitude, 5f / 60f + 1e-4f, 7.5f / 60f + 1e-6f);
			Faces(v.normalized, p.transform.localPosition);
			Transform ko = p.transform.GetChild(0);
			Faces(ko.forward, ko.position - Camera.main.transform.position);
			Assert.InRange(p.life, 39, 58);
		}
		// At least two different lives among the three pieces shows that they are drawn per piece.
		Assert.True(h.Select(p => p.life).Distinct().Count() > 1);
	}

	[Fact]
	public void AnimationStepsEverySpdStepsThenLoopsHoldsOrEnds()
	{
		Game.Start("3_ed");
		Sprite[] spr = { new Sprite("f0"), new Sprite("f1"), new Sprite("f2") };
		ds_animaton[] a = new ds_animaton[4];
		for (int i = 0; i < 4; i++)
		{
			a[i] = new GameObject("anim" + i).AddComponent<ds_animaton>();
			a[i].gameObject.AddComponent<SpriteRenderer>();
			a[i].spr = spr;
			a[i].looper = i == 1;
			a[i].enddestroy = i == 2;
			a[i].life = i == 3 ? 5 : 100;
		}
		string seen = "";
		for (int s = 0; s < 10; s++) { Game.Run(1); seen += Game.Field(a[0], "anidx"); }
		// The index advances every third step, so three frames take nine steps and the tenth step
		// reads 3.
		Assert.Equal("0001112223", seen);
		// After the run the plain animation holds its last frame f2 and the looping one has
		// wrapped to f0, while the enddestroy animation and the one with life 5 are both
		// destroyed.
		Assert.Equal(("f2", "f0"), (a[0].GetComponent<SpriteRenderer>().sprite.name, a[1].GetComponent<SpriteRenderer>().sprite.name));
		Assert.True(a[2] == null && a[3] == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SoundsPlayAtAPlaceStopAndFade()
	{
		Play();
		ds_sndmanager s = Game.Get<ds_sndmanager>("sndmanager");
		AudioSource a = s.aud[5].GetComponent<AudioSource>();
		Vector3 at = new Vector3(3, 4, 5);
		s.playsnd(5, at);
		Assert.True(Game.Said.Contains("sound se5") && a.isPlaying && s.aud[5].transform.position == at);
		s.aud[5].sndstop();
		Assert.False(a.isPlaying);
		// Slot 6 is cleared so that playsnd(6, at) is checked to pass without error.
		s.aud[6] = null;
		s.playsnd(6, at);
		s.aud[5].sndplay(at);
		s.aud[5].fadeout = true;
		Game.Run(50);
		// With fadeout set, the volume is near 0.5 after 50 frames, and playback stops within 51
		// more.
		Assert.True(a.isPlaying && a.volume > 0.49f && a.volume < 0.51f);
		Game.Run(51);
		Assert.False(a.isPlaying);
		ud_basic b = null;
		Host.Build(() => (b = new GameObject("walker").AddComponent<ud_basic>()).chr = new jo_basic_member());
		b.transform.position = at * 2;
		// The walker stands at at * 2, which is (6, 8, 10), and se7's source must move there; an
		// unknown name must log nothing.
		b.playsnd("se7");
		b.playsnd("nothing");
		Assert.True(Game.Said.Contains("sound se7") && s.aud[7].transform.position == at * 2);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnimationEventsSetStatePlaySoundAndShakeTheCamera()
	{
		Play();
		ud_animstate p = Game.Get<ud_animstate>("prop");
		ud_camera c = Game.Get<ud_camera>("camera_control");
		Game.Run(35);
		Assert.Equal(("open", 0f), (p.nowstate, c.shake));
		Assert.Contains("sound wind", Game.Said);
		Game.Run(25);
		Assert.NotEqual(Vector3.zero, c.cam.localPosition);
		Game.Run(30);
		// The shake starts after the state changes to open and has ended by frame 90, with the
		// camera back at its zero local offset.
		Assert.Equal((0f, Vector3.zero), (c.shake, c.cam.localPosition));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BillboardLaserBlitAndWindowSize()
	{
		Play();
		Transform tree = GameObject.Find("tree").transform, cam = Camera.main.transform;
		Vector3 to = tree.position - cam.position;
		// Only the horizontal part is compared, so the tree turns about y toward the camera.
		to.y = 0f;
		Faces(tree.forward, to);
		Material mat = Game.Get<Renderer>("laser").material;
		float x = mat.GetTextureOffset("_MainTex").x;
		Game.Run(30);
		// The texture offset moves 0.5 on x over 30 frames.
		Assert.Equal(x + 0.5f, mat.GetTextureOffset("_MainTex").x, 3);
		Assert.Equal(new Vector2(3, 1), mat.GetTextureScale("_MainTex"));
		// The last blit took the rend_high texture and wrote to a null destination.
		Assert.True(Graphics.lastsource == cam.GetComponent<ds_finalrender>().rend_high && Graphics.lastdest == null);
		Game.Start("1_title");
		Assert.Equal((1024, 576), (Screen.width, Screen.height));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlatBillboardsShadeScaleAndFlip()
	{
		Game.Start("cat");
		Transform[] b = Enumerable.Range(0, 4).Select(i => GameObject.Find("board" + i).transform).ToArray();
		b[0].position = new Vector3(0, 0, 4);
		b[0].rotation = Quaternion.Euler(0, 30, 0);
		b[1].rotation = Quaternion.Euler(0, 45, 0);
		b[2].position = new Vector3(0, 0, 0.25f);
		Game.Run(1);
		Assert.Equal(0.5f, b[0].GetComponent<SpriteRenderer>().color.r, 3);
		// board0, placed 4 ahead and turned 30 degrees, gets red 0.5 and has its forward reset to
		// world +z; the 45-degree board1 gets x scale 0.75; board2, at z 0.25, gets green 0.75.
		Assert.True(b[0].forward == Vector3.forward);
		Assert.Equal(0.75f, b[1].localScale.x, 3);
		Assert.Equal(0.75f, b[2].GetComponent<SpriteRenderer>().color.g, 3);
		// flipX is on until the parent turns 30 degrees about y.
		Assert.True(b[3].GetComponent<SpriteRenderer>().flipX);
		b[3].parent.rotation = Quaternion.Euler(0, 30, 0);
		Game.Run(1);
		Assert.False(b[3].GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void DigitsShowTheHeroLife()
	{
		Play();
		ds_suuji l = Game.Get<ds_suuji>("lifesuuji");
		Assert.Equal("0,0,1", Shown(l));
		Game.God.firstlife = 57;
		Game.Run(1);
		// Digits are listed ones first: 57 shows 7, then 5, then a hidden place.
		Assert.Equal("7,5,_", Shown(l));
	}

	[Fact]
	public void DigitsClampAndHideLeadingZeros()
	{
		Game.Start("1_title");
		ds_suuji s = Game.Get<ds_suuji>("scoresuuji");
		numberss n = Game.Get<numberss>("sevol");
		Game.Run(1);
		s.suuji_all = 123456789;
		n.allnum = 250;
		Game.Run(1);
		Assert.Equal(("0,9,9,9,9,9,9", "0,0,2"), (Shown(s), Shown(n)));
		s.suuji_all = 1204;
		n.allnum = -7;
		Game.Run(1);
		// 1204 reads 4, 0, 2, 1 ones first, with the three higher places hidden; a negative value
		// hides every digit.
		Assert.Equal(("4,0,2,1,_,_,_", "_,_,_"), (Shown(s), Shown(n)));
	}
}
