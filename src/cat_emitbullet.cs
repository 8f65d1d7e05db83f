/*
 * Spawns cat_bullet prefabs in a fan from this transform. Its first Update runs init once, which
 * rescales speed, way count, spread and timers for the hero's godde.nannidotype and may remove the
 * emitter. After an initial wait of interval_first, the emitter fires every grdrate seconds during
 * an interval_in window, then rests for interval_yasumi. A non-repeater fires once and removes
 * itself. An emitter with oyasan set ignores its own timers and fires on any frame the parent's
 * shootok is true. It can aim at the hero or spin, and only fires within the screen box unless
 * gamengai_emitok is set.
 */
using UnityEngine;

public class cat_emitbullet : MonoBehaviour
{


	public GameObject prefab_bullet;
	public GameObject prefab_bullet_easy;
	public GameObject prefab_bullet_death;
	public bool death_wayup;
	public bool death_speedup;
	public bool death_nobarake;
	public bool death_awake;
	public bool death_destroy;
	public bool easy_destroy;

	/// <summary>
	/// init overwrites this with the difficulty-scaled interval_first, so re-enabling the emitter
	/// restores the scaled wait and not the inspector value.
	/// </summary>
	float interval_first_restore = 1;
	public float grd = 0.3f;
	public float grdrate = 0.1f;
	public bool repeater;
	public bool gamengai_emitok;
	public float interval_in = 99999;
	public bool jikinerai;
	public bool jikinerai_interval;
	public float jikinerai_spd = 1;
	public Vector2 offset_zure = Vector3.zero;
	public bool rotating;
	public bool reset_rotate_interval;
	Vector3 firstrol;
	public float interval_first = 0;
	public float interval_yasumi = 0;
	float intervalgrd;
	public Transform oya;
	public float rot_z;
	public cat_emitbullet oyasan;
	cat_moshhero jiki;
	public int ways = 1;
	public float wayspread = 30;
	public float spd = 3;
	public bool muzzleemit = true;
	public float death_renshaup = 1;
	public float autodeath = 6;
	bool firstok;
	public bool shootok;
	private void OnEnable()
	{
		// Skipped before the first init, so the first enable keeps the inspector values.
		if (firstok)
        {
		grd = 0;
		intervalgrd = 0;
			interval_first = interval_first_restore;
		}
    }
	void init()
	{
		firstrol = transform.rotation.eulerAngles;
		if (jikinerai)
		{
			if(jiki == null)
            {
				jiki = GameObject.Find("hero").GetComponent<cat_moshhero>();
            }
			Vector3 daiza2 = transform.rotation.eulerAngles;
			daiza2.z = getZdir(transform.position, jiki.transform.position);
			transform.rotation = Quaternion.Euler(daiza2);
		}

		if(jiki == null)
        {
			jiki = GameObject.Find("hero").GetComponent<cat_moshhero>();
        }

		// Easy mode example: 5 ways with 30 spread become 3 ways with 21 spread at 0.7 times the
		// speed, and gaps and rests last 1.5 times as long.
		if (jiki.godde.nannidotype == 1)
		{
			
			if (prefab_bullet_easy != null)
            {
				prefab_bullet = prefab_bullet_easy;
			}


			if (ways == 1)
            {
				spd *= 0.7f;

			}
			if (ways > 1)
            {
				spd *= 0.7f;
				ways = Mathf.CeilToInt(ways * 0.6f);
				wayspread *= 0.7f;
			}
			
			grdrate *= 1.5f;
			
			interval_in *= 1.5f;
			interval_yasumi *= 1.5f;
			if (easy_destroy)
			{
				Destroy(gameObject);
				// Destroy takes effect at the end of the frame and Update continues after init.
				// Setting grd to 1 keeps it from dropping below 0 this frame, so nothing fires
				// first.
				grd = 1;
			}

		}
		if(jiki.godde.nannidotype <= 1)
        {
			if (death_awake)
			{
				Destroy(gameObject);
				grd = 1;
			}
		}
		if (jiki.godde.nannidotype == 2)
		{
			if (prefab_bullet_death != null)
			{
				prefab_bullet = prefab_bullet_death;
			}
			if (death_speedup)
			{
				spd *= 1.5f;
				
			}
			if (death_wayup)
			{
				// 3 ways become 5 (4.5 rounded up), 1 way becomes 3, and 2 ways stay at 2.
				if (ways >= 3)
				{
					ways = Mathf.CeilToInt(ways * 1.5f);
				}
				if (ways == 1)
				{
					ways = 3;
				}
			}

			if (!death_speedup)
			{
				spd *= 1.2f;
			}
			// With death_renshaup 1 every timer is cut to 0.7 of its value. With 2 it is cut to
			// 0.35.
			grd *= 0.7f/death_renshaup;
			grdrate *= 0.7f/death_renshaup;
			interval_first *= 0.7f/death_renshaup;
			interval_in *= 0.7f/death_renshaup;
			interval_yasumi *= 0.7f/death_renshaup;

			if (death_destroy)
			{
				Destroy(gameObject);
				grd = 1;
			}
		}
		interval_first_restore = interval_first;
	}

	void checkjiki()
    {
		if (jiki == null)
		{
			jiki = GameObject.Find("hero").GetComponent<cat_moshhero>();
		}
	}
	float getZdir(Vector3 me, Vector3 you)
	{
		Vector3 dirbaku = you - me;
		Vector2 dirvec = new Vector2(dirbaku.x, dirbaku.y);
		Vector2 dirvec2 = new Vector2(1, 0);
		float dir = Vector2.Angle(dirvec, dirvec2);

		if (Vector3.Cross(dirvec, dirvec2).z > 0)
		{
			dir = 360 - dir;
		}
		return dir;
	}
	bool checkgamennai()
    {
		bool hikiage = false;
		Vector3 bakupos = transform.position;

		if (bakupos.x > -4.5f)
		{
			if (bakupos.x < 4.5f)
			{
				if (bakupos.y > -3.5f)
				{
					if (bakupos.y < 3.5f)
					{
						hikiage = true;
					}
				}
			}
		}
		if (gamengai_emitok)
		{
			hikiage = true;
		}
		return hikiage;
	}

	private void Update()
	{
		if (!firstok)
		{
			firstok = true;
			init();
		}
		
		if (oyasan == null)
		{
			bool hajime = false;
			shootok = false;
			// Real frame time is used here, unlike the fixed 0.016 step in cat_bullet.
			if (interval_first > 0)
			{
				interval_first -= Time.deltaTime;
				return;
			}
			if (interval_first <= 0)
			{
			
			grd -= Time.deltaTime;
			intervalgrd += Time.deltaTime;
			Vector3 daiza = transform.rotation.eulerAngles;
			
				// intervalgrd cycles from 0 to interval_in plus interval_yasumi. Shots are only
				// allowed while it is below interval_in.
				if (intervalgrd < interval_in)
				{
					hajime = true;
				}
				if (intervalgrd > (interval_in + interval_yasumi))
				{
					intervalgrd = 0;
				}
				if (jikinerai)
				{
					bool kazeteki = false;
					if (!jikinerai_interval)
					{
						kazeteki = true;
					}
					// With jikinerai_interval set, aiming only updates during the rest phase, so
					// each volley keeps one heading.
					if (jikinerai_interval && intervalgrd > interval_in)
					{
						kazeteki = true;
					}
					if (kazeteki)
					{
					daiza.z = getZdir(transform.position, jiki.transform.position);
					transform.rotation = Quaternion.Euler(daiza);
					}
				}
				if (rotating)
				{
					transform.Rotate(new Vector3(0, 0, rot_z) * Time.deltaTime);
					if (reset_rotate_interval && intervalgrd > interval_in)
					{
						transform.rotation = Quaternion.Euler(firstrol);
					}
				}
				if (!hajime)
				{
					return;
				}

				// shootok stays true for the rest of this frame, so child emitters that read it
				// fire in step.
				if (grd < 0)
				{
					shootok = true;
					if (repeater)
					{
						grd = grdrate;
					}
					if (shootok)
					{
						if (checkgamennai())
						{
							emit();

						}
						// A single-shot emitter is removed even if the shot was skipped for being
						// off screen.
						if (!repeater)
						{
							Destroy(gameObject);
						}
					}
				}
			}
		}
		if(oyasan != null)
        {
			if(oyasan.shootok)
            {
				if (checkgamennai())
				{
					emit();
				}
			}
        }
	}

	void emit()
    {
		Vector3 roll = Vector3.zero;
		// The heading is taken from the world right vector, so parent rotation and mirroring are
		// included.
		roll.z = getZdir(Vector3.zero, transform.TransformVector(Vector3.right));

		Vector3 posi = transform.position;
		posi += transform.TransformVector(offset_zure);

		if (prefab_bullet == null)
			return;

		
		if (ways > 1)
        {
			float sa = 0;
			// Below a full circle, the outer bullets sit at the spread edges: 3 ways over 30 fire
			// at -15, 0 and +15. For a full circle, dividing by ways keeps the last bullet from
			// landing on the first: 4 ways over 360 are 90 degrees apart.
			if (wayspread < 359)
			{
				sa = wayspread / (ways - 1);
			}
			if (wayspread >= 359)
			{
				sa = wayspread / (ways);
			}
			roll.z -= wayspread / 2;
			for (int i = 0; i < ways; i++)
			{

				insta(posi,roll);
				roll.z += sa;
			}
		}
		if (ways <= 1)
		{
			
				insta(posi, roll);
		}


	}
	void insta(Vector3 posit,Vector3 rolt)
    {
		GameObject insta;
		insta = Instantiate(prefab_bullet, posit,  Quaternion.Euler(rolt));
		if (oya != null)
		{
			insta.transform.parent = oya;
		}
		cat_bullet bull = insta.GetComponent<cat_bullet>();
		if (bull != null)
		{
			float spe = spd;
			// On death difficulty each bullet's speed varies by up to 10 percent either way,
			// unless death_nobarake is set.
			if (death_nobarake == false)
			{
				if (jiki.godde.nannidotype == 2)
				{
					spe *= Random.Range(0.9f, 1.1f);
				}
			}
			bull.spd = spe;
			bull.hr = jiki;
		}

		if (muzzleemit)
		{
			jiki.dust.emiteff(1, insta.transform, 30);
		}
		// This lifetime replaces nothing set by the bullet. The bullet's own autodeath timer still
		// runs, and whichever expires first removes it.
		Destroy(insta, autodeath);
	}

}
