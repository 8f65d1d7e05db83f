/*
 * Holds shared motion, timing and spawn helpers for a game object, driven by an owner calling
 * run() once per tick rather than by Unity's Update. Each run() adds a fixed 0.016 to grd, decays
 * tenmetsu, then moves the object by selfmoving in local space and selfmoving_abs in world space.
 * sct, grd and the two start flags form a section timer: movesct switches section and zeroes grd,
 * and do_once and do_second each fire once per section after a delay. The other helpers step
 * values toward targets, turn transforms about z and instantiate prefabs with an optional
 * lifetime.
 */
using UnityEngine;

public class cat_basic : MonoBehaviour
{
	public string charatype;
	public Transform[] pos_tr;
	public GameObject[] gam_tr;
	public SpriteRenderer[] sprren;
	public Sprite[] spr;
	public int sct;
	public float grd;
	public float life = 100.0f;
	public float spd = 5.0f;
	public float firstlife = 100.0f;
	public Vector3 selfmoving = Vector3.zero;
	public Vector3 selfmoving_abs = Vector3.zero;
	public Vector3 selfrotate = Vector3.zero;
	public Vector3 firstrotate = Vector3.zero;
	/// <summary>
	/// Drops by 0.016 on each run() call and stays within 0 to 1, so a value of 1 reaches 0 after
	/// about 63 calls.
	/// </summary>
	public float tenmetsu;
	public bool manualrotate;
	/// <summary>
	/// Every timer, speed and turn rate in this class is scaled by this fixed step, so rates are
	/// counted per call and not per real elapsed time.
	/// </summary>
	float tdd = 0.016f;
	bool hajime;
	bool hajime_2;
	void Start()
	{
		// Seeds selfrotate from the placed orientation, so turning on manualrotate does not snap
		// the object to a zero rotation.
		selfrotate = transform.rotation.eulerAngles;
	}

	public void run()
	{
		sectioncheck();
		// The section clock has already advanced by this point, so grd counts the time since
		// movesct up to and including this call.
		tenmetsu = Mathf.Clamp01(tenmetsu - tdd);
		transform.Translate(selfmoving * tdd);
		transform.Translate(selfmoving_abs * tdd, Space.World);
		if (manualrotate)
		{
			transform.rotation = Quaternion.Euler(selfrotate);
		}
	}

	/// <summary>
	/// Steps hairu toward dest by dosuu times 0.016 without overshooting. For example, hairu 1 with
	/// dosuu 10 gives 0.84, and hairu 0.1 would give -0.06 but is clamped to 0.
	/// </summary>
	public float kazu_dec(float hairu, float dosuu, float dest = 0)
	{
		if (hairu >= dest)
		{
			hairu -= dosuu * tdd;
			if (hairu < dest)
			{
				hairu = dest;
			}
		}
		// A value clamped in the first branch equals dest, so this test fails and the step is not
		// undone.
		if (hairu < dest)
		{
			hairu += dosuu * tdd;
			if (hairu >= dest)
			{
				hairu = dest;
			}
		}
		return hairu;
	}
	/// <summary>
	/// Uses the same stepping and clamping as kazu_dec, applied in place to selfmoving.x.
	/// </summary>
	public void selfmoving_dec_x(float dosuu,float dest = 0)
    {
		if (selfmoving.x >= dest)
		{
			selfmoving.x -= dosuu * tdd;
			if (selfmoving.x < dest)
			{
				selfmoving.x = dest;
			}
		}
		if (selfmoving.x < dest)
		{
			selfmoving.x += dosuu * tdd;
			if (selfmoving.x >= dest)
			{
				selfmoving.x = dest;
			}
		}
	}
	public void selfmoving_dec_y(float dosuu, float dest = 0)
	{
		if (selfmoving.y >= dest)
		{
			selfmoving.y -= dosuu * tdd;
			if (selfmoving.y < dest)
			{
				selfmoving.y = dest;
			}
		}
		if (selfmoving.y < dest)
		{
			selfmoving.y += dosuu * tdd;
			if (selfmoving.y >= dest)
			{
				selfmoving.y = dest;
			}
		}
	}
	public Vector3 randxy(float yoko,float tate){
		Vector3 hairu = new Vector3(Random.Range(-yoko,yoko),Random.Range(-tate,tate),0);
		return hairu;
	}
	public float randrange(float yoko){
		float hairu = Random.Range(-yoko, yoko);
		return hairu;
	}
	public void wakegamtr(int k)
    {
		if (gam_tr[k] != null)
		{
			gam_tr[k].SetActive(true);
		}
    }
	public void slpgamtr(int k)
    {
		if (gam_tr[k] != null)
		{
			gam_tr[k].SetActive(false);
		}
    }
	public void mutegamtr_hitbox(int k)
    {
		if (gam_tr[k] != null)
		{
			gam_tr[k].GetComponent<Collider2D>().enabled = false;
		}
    }
	public void emit_prefab_from_postr(GameObject emitpre,int postr_num,float deathtime = -1.0f)
    {
		if (emitpre != null)
		{
			if (pos_tr[postr_num] != null)
			{
				GameObject insta = Instantiate(emitpre, pos_tr[postr_num].position, pos_tr[postr_num].rotation);
				if (deathtime > 0)
				{
					Destroy(insta, deathtime);
				}
			}
		}
    }
	public void selfmoving_dec_abs_y(float dosuu, float dest = 0)
	{
		if (selfmoving_abs.y >= dest)
		{
			selfmoving_abs.y -= dosuu * tdd;
			if (selfmoving_abs.y < dest)
			{
				selfmoving_abs.y = dest;
			}
		}
		if (selfmoving_abs.y < dest)
		{
			selfmoving_abs.y += dosuu * tdd;
			if (selfmoving_abs.y >= dest)
			{
				selfmoving_abs.y = dest;
			}
		}
	}
	public void selfmoving_dec_abs_x(float dosuu, float dest = 0)
	{
		if (selfmoving_abs.x >= dest)
		{
			selfmoving_abs.x -= dosuu * tdd;
			if (selfmoving_abs.x < dest)
			{
				selfmoving_abs.x = dest;
			}
		}
		if (selfmoving_abs.x < dest)
		{
			selfmoving_abs.x += dosuu * tdd;
			if (selfmoving_abs.x >= dest)
			{
				selfmoving_abs.x = dest;
			}
		}
	}
	/// <summary>
	/// The switch only happens once the current section has run for at least _grd. Clearing grd and
	/// both flags lets do_once and do_second fire again in the new section.
	/// </summary>
	public void movesct(int _sec, float _grd = 0f)
	{
		if (grd >= _grd)
		{
			grd = 0;
			sct = _sec;
			hajime = false;
			hajime_2 = false;
		}
	}
	/// <summary>
	/// Returns true on exactly one call per section, the first one made once grd has reached taimu.
	/// It returns false before that and after it.
	/// </summary>
	public bool do_once(float taimu = 0f)
	{
		bool hikisu = false;
		if (grd >= taimu)
		{
			if (!hajime)
			{
				hajime = true;
				hikisu = true;
			}
		}
		return hikisu;
	}
	/// <summary>
	/// Keeps its own flag, so it fires independently of do_once within the same section.
	/// </summary>
	public bool do_second(float taimu = 0f)
	{
		bool hikisu = false;
		if (grd >= taimu)
		{
			if (!hajime_2)
			{
				hajime_2 = true;
				hikisu = true;
			}
		}
		return hikisu;
	}
	private void sectioncheck()
	{
		grd += tdd;
	}
	/// <summary>
	/// Returns the heading from me to you in degrees, from 0 to under 360, measured from +x. The
	/// cross product's z equals minus the y difference, so targets below get 360 minus the unsigned
	/// angle; a target straight below gives 270.
	/// </summary>
	public float getZdir(Vector3 me,Vector3 you)
    {
		Vector3 dirbaku = you - me;
		Vector2 dirvec = new Vector2(dirbaku.x, dirbaku.y);
		Vector2 dirvec2 = new Vector2(1, 0);
		float dir = Vector2.Angle(dirvec, dirvec2);
		
		if (Vector3.Cross(dirvec,dirvec2).z > 0)
        {
			dir = 360 - dir;
        }
		return dir;
    }
	public bool turn2pos(Transform trs,Vector3 pos,float spee_360delta = 1.0f)
	{
		bool hikiage = false;
		Vector3 mati_rol = trs.rotation.eulerAngles;
		float dir = getZdir(trs.position, pos);
		// At speed 1 the z angle moves 5.76 degrees per call, which is 360 times 0.016. The method
		// reports true once it is within 1 degree.
		mati_rol.z = Mathf.MoveTowardsAngle(mati_rol.z, dir, spee_360delta * 360 * tdd);
		if (Mathf.Abs(Mathf.DeltaAngle(mati_rol.z, dir)) < 1)
        {
			hikiage = true;
		}
		trs.rotation = Quaternion.Euler(mati_rol);
		return hikiage;
	}
	public bool turn2dir(Transform trs,float dir, float spee360td = 1.0f)
	{
		bool hikiage = false;
		Vector3 mati_rol = trs.rotation.eulerAngles;
		mati_rol.z = Mathf.MoveTowardsAngle(mati_rol.z, dir, spee360td*360 * tdd);
		if (Mathf.Abs(Mathf.DeltaAngle(mati_rol.z, dir)) < 1)
		{
			hikiage = true;
		}
		trs.rotation = Quaternion.Euler(mati_rol);
		return hikiage;
	}
	public void emit(GameObject pref,Vector3 pos,Vector3 rol,float death = -1)
    {
		GameObject insta = Instantiate(pref, pos, Quaternion.Euler(rol));
		if (death > 0)
		{
			Destroy(insta, death);
		}
	}
	public void emittrans(GameObject pref, Transform trs, float death = -1)
	{
		GameObject insta = Instantiate(pref, trs.position, trs.rotation);
		if (death > 0)
		{
			Destroy(insta, death);
		}
	}
	/// <summary>
	/// Copies the transform's pose with roloffset added to its z angle, which is useful for fanned
	/// spawns from a single muzzle.
	/// </summary>
	public void emittrans_rol(GameObject pref, Transform trs,float roloffset = 0.0f, float death = -1)
	{
		Vector3 trsrol = trs.rotation.eulerAngles;
		trsrol.z += roloffset;
		GameObject insta = Instantiate(pref, trs.position, Quaternion.Euler(trsrol));
		if (death > 0)
		{
			Destroy(insta, death);
		}
	}
}
