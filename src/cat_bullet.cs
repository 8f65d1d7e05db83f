/*
 * Moves a projectile along its local x axis by spd times a fixed 0.016 on each FixedUpdate, and
 * removes it after autodeath seconds. The bullettype string selects extra behaviour: gravity,
 * steering from the hero's keyup input, homing on the nearest enemy, fixed rotation, or drift on
 * z. Bombs switch their collider on and off every step and are not removed off screen or by
 * hitreact. Hits with terrain, and hero bomb or fire bullets hitting enemy bullets, spawn
 * prefab_haretu and destroy the bullet. The hero's tamakesi value clears all non-hero bullets.
 */
using UnityEngine;

public class cat_bullet : MonoBehaviour
{
	public cat_moshhero hr;
	public float spd = 3.0f;
	public float atk = 30;
	public int atk_uchikomi = 300;
	public float autodeath = 6.0f;
	public Sprite[] animat;
	public float animspd = 0.1f;
	public string bullettype;

	public GameObject prefab_itm;
	public GameObject prefab_haretu;
	public GameObject prefab_itm_uchikomi;
	int animlength = 1;
	float tdd = 0.016f;
	float animgrd;
	int animnow;
	SpriteRenderer spr;
	float grav;
	float bombgrd;
	public Transform tail;
	public float tail_nagasa;
	public int sndnumber;
	bool atari_enabled;
	float homing_jikan;
	float grd;
	Transform aitepos;
	bool ari;
	void Start()
	{
		// Scheduled at spawn, so every bullet expires even if it never leaves the screen or hits
		// anything.
		Destroy(gameObject, autodeath);
		spr = gameObject.GetComponent<SpriteRenderer>();
		animlength = animat.Length;
		tail_nagasa = 0;
		if (hr != null)
		{
			// cat_emitbullet assigns hr and spd right after Instantiate, before Start runs, so the
			// sound plays from the emitter's hero reference.
			hr.playsnd_num(sndnumber, transform.position);
		}
	}

	bool checkgamennai()
	{
		Vector3 bakupos = transform.position;
		bool hikiage = false;
		if (bakupos.x > -5.0f)
		{
			if (bakupos.x < 5)
			{
				if (bakupos.y > -4.0f)
				{
					if (bakupos.y < 4.0f)
					{
						hikiage = true;
					}
				}
			}
		}
		return hikiage;
	}

	public float getZdir(Vector3 me, Vector3 you)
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
	public bool turn2pos(Transform trs, Vector3 pos, float spee = 1.0f)
	{
		bool hikiage = false;
		Vector3 mati_rol = trs.rotation.eulerAngles;
		float dir = getZdir(trs.position, pos);
		mati_rol.z = Mathf.MoveTowardsAngle(mati_rol.z, dir, spee * 360 * tdd);
		if (Mathf.Abs(Mathf.DeltaAngle(mati_rol.z, dir)) < 1)
		{
			hikiage = true;
		}
		trs.rotation = Quaternion.Euler(mati_rol);
		return hikiage;
	}
	void checkhero()
    {
		if(hr == null)
        {
			hr = GameObject.Find("hero").GetComponent<cat_moshhero>();
        }
    }
	private void FixedUpdate()
	{
		checkhero();
		if(bullettype == "bomb")
        {
			// Flipping each step enables the collider on every other FixedUpdate, so trigger entry
			// can fire repeatedly while a bomb overlaps something.
			ari = !ari;
			if (ari)
			{
				GetComponent<Collider2D>().enabled = true;
			}
			if (!ari)
			{
				GetComponent<Collider2D>().enabled = false;
			}
		}

		grd += tdd;

		// The visible box is x within -5 to 5 and y within -4 to 4. Bombs and homing types are
		// kept outside it, so they can curve back in.
		if (checkgamennai() == false)
        {
			if(bullettype != "bomb"&&
				bullettype != "hero_homing"&&
				bullettype != "hero_homing_bomb")
            { 
			Destroy(gameObject);
			}
		}

		transform.Translate(new Vector3(spd, 0, 0) * tdd);

		if (bullettype == "grav")
        {
			// Each step lowers grav by 0.096, then moves the bullet by grav times 0.016 in world
			// y, giving an arc that bends downward.
			grav -= 6.0f * tdd;
			transform.Translate(new Vector3(0, grav, 0) * tdd, Space.World);
        }

		if (bullettype == "eu")
		{
			// Positive keyup raises grav by 1.28 per step, and negative keyup lowers it.
			if (hr.godde.keyup > 0)
			{
				grav += 80.0f * tdd;
			}
			if (hr.godde.keyup < 0)
			{
				grav -= 80.0f * tdd;
			}
			transform.Translate(new Vector3(0, grav, 0) * tdd, Space.World);
		}

		if (hr != null)
		{
			if (hr.tamakesi > 0)
			{
				if (tag != "bullet_hero")
				{
					hitreact();
				}
			}
		}
		if(bullettype == "hero_homing" ||
			bullettype == "hero_homing_bomb")
        {
			// Starting distance that any real candidate beats; nbaku stays -1 if none qualifies, and
			// the homingaite target is kept.
			float near_kyori = 100000.0f;
			int nbaku = -1;
			homing_jikan -= tdd;
			// Homing only works during the first second. The target is rescanned every 0.2
			// seconds, and between scans the bullet turns toward the last chosen transform.
			if (grd < 1)
            {
				if (homing_jikan < 0)
				{
					aitepos = GameObject.Find("homingaite").transform;

					homing_jikan = 0.2f;
					// Targets must have life of at least 0, a charatype other than the three
					// excluded ones, and a position within 4 in x and 3 in y. The nearest one is
					// chosen by squared distance.
					cat_moshenemy[] co = GameObject.FindObjectsOfType(typeof(cat_moshenemy)) as cat_moshenemy[];
					if (co.Length > 0)
					{
						for (int i = 0; i < co.Length; i++)
						{
							if (co[i].life < 0)
							{
								continue;
							}
							if (co[i].charatype == "wall")
							{
								continue;
							}
							if (co[i].charatype == "ibo_mother")
							{
								continue;
							}
							if (co[i].charatype == "kikyousann")
							{
								continue;
							}
							Vector3 bikise = co[i].transform.position;
							if (Mathf.Abs(bikise.y) > 3)
							{
								continue;
							}
							if (Mathf.Abs(bikise.x) > 4)
							{
								continue;
							}
							float kyoriwa = (bikise - transform.position).sqrMagnitude;
							if (near_kyori > kyoriwa)
							{
								nbaku = i;
								near_kyori = kyoriwa;
							}
						}
						if (nbaku >= 0 && co[nbaku] != null)
						{
							aitepos = co[nbaku].transform;
						}
					}
				}
				if (aitepos != null)
				{
					// Speed 2 turns the bullet by up to 11.52 degrees per step.
					turn2pos(transform, aitepos.position, 2.0f);
				}
            }
			
		}
		if (bullettype == "fixed")
		{
			transform.rotation = Quaternion.Euler(0, 0, 0);
		}

		if (animat.Length == 0)
		{
			return;
		}
		if (spr == null)
		{
			return;
		}


		// Advances one frame once more than animspd seconds of steps have built up, then wraps
		// back to frame 0.
		animgrd += tdd;
		if (animgrd > animspd)
		{
			animgrd = 0;
			animnow++;
			if (animnow >= animlength)
			{
				animnow = 0;
			}
			spr.sprite = animat[animnow];

		}
		if (tail != null)
		{
			if (bullettype != "hero_homing" &&
				bullettype != "hero_homing_bomb")
			{
				// The tail's x scale grows from 0 to 1 over about 63 steps.
				tail_nagasa += tdd;
				tail_nagasa = Mathf.Min(tail_nagasa, 1);
				tail.localScale = new Vector3(tail_nagasa, 1, 1);
			}
		}
		if (bullettype == "fire")
		{
			
			transform.Translate(Vector3.back * tdd, Space.World);
		}
	}

	public void hitreact()
	{
			if (bullettype != "bomb")
			{
				Destroy(Instantiate(prefab_haretu, transform.position, transform.rotation), 2);
				if (bullettype == "hero_homing" ||
					bullettype == "hero_homing_bomb")
				{
					// Detaching the tail first keeps it alive when the bullet is destroyed, so it
					// fades out over 1 second on its own.
					tail.parent = null;
					Destroy(tail.gameObject, 1.0f);
				}
				// Claw bullets leave a burst but stay in play, so they can hit several things.
				if (bullettype != "claw")
				{
					Destroy(gameObject);
				}
			}
	}



	public void uchikomiitem()
	{
		checkhero();
	}

	void OnTriggerEnter2D(Collider2D aite)
	{
		if (bullettype != "bomb")
		{
			if (aite.tag == "bullet_hero")
			{
				if (gameObject.tag == "bullet_enemy")
				{
					cat_bullet nety = aite.GetComponent<cat_bullet>();
					// Only hero bombs and fire cancel enemy bullets. Other hero bullets pass
					// through them.
					if (nety.bullettype == "bomb" ||
						nety.bullettype == "fire")
					{

						if (hr == null)
						{
							checkhero();
						}
						hr.playsnd_num(4, transform.position);
						Destroy(Instantiate(prefab_haretu, transform.position, transform.rotation), 2);
						Destroy(gameObject);
					}
				}
			}
			if (aite.tag == "terrain")
			{
				Destroy(Instantiate(prefab_haretu, transform.position, transform.rotation), 2);
				Destroy(gameObject);
			}
		}
	}


}
