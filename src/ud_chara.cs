/*
 * Moves a character each frame through run(), which ticks its timers down, adds gravity into
 * grav_now and moves by selfmoving plus gravity plus kasanari_pushvec through the
 * CharacterController, or the transform when there is none. After that move it reads the
 * controller's collision flags to count frames spent in the air, on the ground and against walls.
 * Awake caches child transforms and the "god" component and collects every object tagged "hero",
 * and run keeps the nearest one cached for the facing and direction helpers. The section number
 * sct, its elapsed seconds grd and the one-shot flags dand let calling scripts sequence behaviour
 * over time. Run is called from Update only when auto_run is set; otherwise another script must
 * call it.
 */
using UnityEngine;

public class ud_chara : MonoBehaviour {
    public float life = 100.0f;
    public float firstlife = 100.0f;
    public CharacterController chrcon;
    public ud_god godde;
    private bool immortal;
    public bool fall_and_land;
    public float grav_add = 40.0f;
    public float grav_jump = 20.0f;
    public bool grav_ity_on;
    public float spd;
    public int dead;
    private Vector3 vec = Vector3.zero;
    public Vector3 selfmoving = Vector3.zero;
    public float grav_now;
    public Transform nakami;
    public Transform nakami_rol;
    public float muteki;
    public float guard;
    /// <summary>
    /// 1 shows nakami unflipped and -1 mirrors it; any other value leaves nakami as it is.
    /// </summary>
    public int muki = 1;
    public float pastaerial;
    /// <summary>
    /// Signed counter: positive is consecutive airborne frames, negative is consecutive grounded
    /// frames.
    /// </summary>
    public int aerial;
    /// <summary>
    /// Signed counter like aerial: positive for frames touching a side, negative for frames without
    /// contact.
    /// </summary>
    public int side_atari;
    /// <summary>
    /// Seconds version of aerial; pastaerial keeps the air time of the last jump or fall on
    /// landing.
    /// </summary>
    public float aerialfloat;
    public bool donotzerograv;
    public int sct;
    public float grd;
    public bool auto_run;
    public float damaged_tenmetsu;
    public float damaged_paka;
    public string damaged_now;
    public int damaged_now_int;
    /// <summary>
    /// One-shot flags for the current section; movesct clears them and checkdandori sets them.
    /// </summary>
    public bool[] dand = new bool[10];
    /// <summary>
    /// Only the x components of these two bounds are checked, in finaltrans.
    /// </summary>
    public Vector3 katudou_hanni1 = new Vector3(-10000, -10000, -10000);
    public Vector3 katudou_hanni2 = new Vector3(10000, 10000, 10000);
    public Vector3 attackeddir = Vector3.zero;
    public Vector3 attackedrol = Vector3.zero;
    public Vector3 attackedpow = Vector3.zero;
    public bool searchhero;
    public GameObject[] heroes = new GameObject[2];
    public int hero_nownearest = -1;
    public float nearesthero_kyori_sq = 99999;
    public Vector3 nearesthero_dir;
    public Vector3 nearesthero_pos;
    public Vector3 nearesthero_possa;
    public int nearesthero_docchi = 1;
    public int kasanari_strengs = 1;
    public float kasanari_length = 0.5f;
    public bool kasanari_pushed;
    public Vector3 kasanari_pushvec = Vector3.zero;

    void Awake ()
    {
        chrcon = GetComponent<CharacterController>();
        nakami = transform.Find("nakami");
        nakami_rol = transform.Find("nakami_rol");
        // Needs an object named "god" with a ud_god component in the scene, or the GetComponent
        // call fails on null.
        checkgod();
        heroes = GameObject.FindGameObjectsWithTag("hero");
        // Records the starting life after inspector values have been applied.
        firstlife = life;
    }
    void finaltrans ()
    {
        
        vec = selfmoving;
        Vector3 fixedvec = vec;
        fixedvec.y += grav_now;
        // Only motion heading further outside the x bounds is blocked, so a character past
        // x=-10000 with fixedvec.x=-3 stops, while fixedvec.x=+3 still moves it back inside.
        if (transform.position.x < katudou_hanni1.x && fixedvec.x < 0){
            fixedvec.x = 0;
        }
        if (transform.position.x > katudou_hanni2.x && fixedvec.x > 0){
            fixedvec.x = 0;
        }
        // While grounded, the extra downward push makes Move touch the floor so the Below flag
        // stays set on the next findstand.
        if (fall_and_land && aerial <= 0){
            fixedvec.y -= 10;
        }
        fixedvec += kasanari_pushvec;
        // With a disabled controller neither branch moves the character.
        if (chrcon != null && chrcon.enabled)
            chrcon.Move(fixedvec * Time.deltaTime);
        if (chrcon == null)
            transform.Translate(fixedvec * Time.deltaTime);
        if (nakami != null)
        {
            if (muki == 1)
            {
                nakami.transform.localScale = new Vector3(1, 1, 1);
            }
            if (muki == -1)
            {
                nakami.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        if (nakami_rol != null)
        {
            if (muki == 1)
            {
                nakami_rol.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            if (muki == -1)
            {
                nakami_rol.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
        }
    }
    void findstand()
    {
        if (chrcon == null)
            return;
        // collisionFlags come from the Move in finaltrans, so this must run after it. A negative
        // counter resets first: after 5 grounded frames aerial is -5, and the first airborne frame
        // gives 0 then 1.
        if ((chrcon.collisionFlags & CollisionFlags.Below) <= 0)
        {
            if (aerial < 0)
            {
                aerial = 0;
            }
            if (aerialfloat < 0)
            {
                aerialfloat = 0;
            }

            aerialfloat = aerialfloat + Time.deltaTime;
            aerial++;
        }
        if ((chrcon.collisionFlags & CollisionFlags.Below) > 0)
        {
            // On landing, the time just spent in the air is saved before the counters switch sign.
            if (aerial > 0)
            {
                pastaerial = aerialfloat;
                aerial = 0;
            }
            if (aerialfloat > 0)
            {
                aerialfloat = 0;
            }

            aerialfloat = aerialfloat - Time.deltaTime;
            aerial--;

            // Falling speed is cleared on the ground unless donotzerograv is set; an upward
            // grav_now is kept.
            if (grav_now < 0 && donotzerograv == false)
            {
                grav_now = 0;
            }
        }
    }
    void findwall()
    {
        if (chrcon == null)
            return;
        if ((chrcon.collisionFlags & CollisionFlags.Sides) > 0)
        {
            side_atari++;
        }
        if ((chrcon.collisionFlags & CollisionFlags.Sides) <= 0)
        {
            if (side_atari > 0)
            {
                side_atari = 0;
            }


            side_atari--;
        }
        // Clamped so long stretches can't grow the counter without bound.
        side_atari = Mathf.Clamp(side_atari, -60, 60);
    }
    /// <summary>
    /// The switch is ignored until grd reaches grad seconds; with the default 0 it always happens,
    /// because grd never goes negative.
    /// </summary>
    public void movesct (int sect, float grad = 0)
    {
        if (grd >= grad)
        {
            sct = sect;
            grd = 0;
            for (int i = 0; i < dand.Length; i++)
            {
                dand[i] = false;
            }
        }
    }
    /// <summary>
    /// Returns true once per flag per section after gradee seconds. For example checkdandori(2,
    /// 1.5) called every frame is true only on the first frame with grd &gt;= 1.5, until movesct
    /// clears the flags. The index must be 0 to 9.
    /// </summary>
    public bool checkdandori (int dandorinum = 0, float gradee = 0)
    {
        bool dansita = false;
        if (dand[dandorinum] == false && grd >= gradee)
        {
            dansita = true;
            dand[dandorinum] = true;
        }
        return dansita;
    }
    void sectioncheck()
    {
        // Runs last in run, so grd counts the time since the last movesct.
        grd = grd + Time.deltaTime;
    }
    void Update()
    {
        if (auto_run)
            run();
    }
    void character_living()
    {
    }
    void character_effects()
    {
    }
    public void run()
    {

        checkgod();
        getneareasthero();
        // Each timer counts down in seconds and stops at zero.
        muteki -= Time.deltaTime;
        muteki = Mathf.Max(muteki, 0);

        guard -= Time.deltaTime;
        guard = Mathf.Max(guard, 0);

        damaged_paka -= Time.deltaTime;
        damaged_paka = Mathf.Max(damaged_paka, 0);

        damaged_tenmetsu -= Time.deltaTime;
        damaged_tenmetsu = Mathf.Max(damaged_tenmetsu, 0);
        if (fall_and_land)
        {

            if (grav_ity_on)
                grav_now = grav_now - grav_add * Time.deltaTime;

            finaltrans();


            // findwall runs twice on the same flags, so side_atari moves two steps per frame.
            findwall();

            findstand();

            findwall();
        }

        // Without fall_and_land no ground or wall checks run, and aerial and side_atari keep their
        // last values.
        if (fall_and_land == false)
        {

            if (grav_ity_on)
                grav_now = grav_now - grav_add * Time.deltaTime;

            finaltrans();
        }
        // Counts frames after life drops below zero, up to 600; a life of exactly 0 does not
        // count.
        if (life < 0 && dead < 600)
        {
            dead += 1;
        }

        sectioncheck();

    }
    public void animplay_saisho(Animator anmm, string eanime, float jikan = 0)
    {
        if (anmm != null)
        {
            // Plays the state on layer 0 starting at normalized time jikan.
            anmm.Play(eanime,0,jikan);
        }

    }
    public void restoredamaged()
    {
        damaged_now = string.Empty;
        damaged_now_int = 0;
        attackeddir = Vector3.zero;
    }
    /// <summary>
    /// Uses the position cached by the last hero search, not a new search.
    /// </summary>
    public Vector3 nearesthero_dir_frompos (Vector3 me)
    {
        Vector3 hh = Vector3.zero;
        hh.z = getZdir(me, nearesthero_pos);
        return hh;
    }

    void getneareasthero()
    {
        if (searchhero == false)
            return;
        // An empty array, or one whose heroes are all destroyed, skips the search.
        if (heroes.Length > 0)
        {
            float lowestdist = 999999;
            hero_nownearest = 0;
            for (int i = 0; i < heroes.Length; i++)
            {
                if (heroes[i] != null)
                {
                    Vector3 kore = heroes[i].transform.position - transform.position;
                    float kyoriwa = kore.sqrMagnitude;
                    if (lowestdist > kyoriwa)
                    {
                        lowestdist = kyoriwa;
                        hero_nownearest = i;
                    }
                }
            }
            // Reached with all heroes destroyed, since the index stays 0.
            if (heroes[hero_nownearest] == null)
                return;
            nearesthero_pos = heroes[hero_nownearest].transform.position;
            nearesthero_dir = new Vector3(0, 0, getZdir(transform.position, heroes[hero_nownearest].transform.position));
            nearesthero_possa = heroes[hero_nownearest].transform.position - transform.position;
            nearesthero_kyori_sq = nearesthero_possa.sqrMagnitude;
            // A hero at the same x counts as -1 here, whereas furimukitohero2d treats it as facing
            // 1.
            if (nearesthero_possa.x > 0)
                nearesthero_docchi = 1;
            if (nearesthero_possa.x <= 0)
                nearesthero_docchi = -1;

        }
    }
    /// <summary>
    /// Turns by a fraction rotspd*deltaTime of the shortest signed gap: me 350, you 10, rotspd 2,
    /// deltaTime 0.1 gives 350+20*0.2=354. The result is not wrapped into 0 to 360.
    /// </summary>
    public float dirtodir(float me, float you, float rotspd)
    {
        float hh = me;
        float kakudo = Mathf.DeltaAngle(me,you); //差分
        hh += kakudo * rotspd * Time.deltaTime;
        return hh;
    }
    /// <summary>
    /// Turns at a constant rotspd full turns per second and does not overshoot the target.
    /// </summary>
    public float dirtodir_static(float me, float you, float rotspd)
    {
        float hh = me;
        hh = Mathf.MoveTowardsAngle(me, you, rotspd * 360 * Time.deltaTime);
        return hh;
    }
    /// <summary>
    /// Removes kazu*deltaTime of the velocity each frame, e.g. kazu 5 at 0.02s removes 10%. ika is
    /// compared with the squared speed.
    /// </summary>
    public void selfmoving_dec (float kazu, float ika = 0)
    {
        selfmoving -= selfmoving * kazu * Time.deltaTime;
        if (selfmoving.sqrMagnitude <= ika)
        {
            selfmoving = Vector3.zero;
        }
    }
    /// <summary>
    /// Moves x toward ika at kazu units per second and clamps it at ika so it can't cross.
    /// </summary>
    public void selfmoving_xdec(float kazu, float ika = 0)
    {
        if (selfmoving.x > ika)
        {
            selfmoving.x -= kazu * Time.deltaTime;
            if (selfmoving.x <= ika)
            {
                selfmoving.x = ika;
            }
        }
        if (selfmoving.x < ika)
        {
            selfmoving.x += kazu * Time.deltaTime;
            if (selfmoving.x >= ika)
            {
                selfmoving.x = ika;
            }
        }
    }
    public void selfmoving_ydec(float kazu, float ika = 0)
    {
        if (selfmoving.y > ika)
        {
            selfmoving.y -= kazu * Time.deltaTime;
            if (selfmoving.y <= ika)
            {
                selfmoving.y = ika;
            }
        }
        if (selfmoving.y < ika)
        {
            selfmoving.y += kazu * Time.deltaTime;
            if (selfmoving.y >= ika)
            {
                selfmoving.y = ika;
            }
        }
    }
    /// <summary>
    /// Gives the angle of you seen from me in the xy plane, 0 to 360 degrees counterclockwise from
    /// +x. The cross product's z is -dd.y, so a target straight below gives 90 mirrored to 270.
    /// </summary>
    public float getZdir(Vector3 me, Vector3 you)
    {
        Vector3 dd;
        dd = you - me;
        Vector2 v1 = new Vector2(dd.x, dd.y);
        Vector2 v2 = new Vector2(1, 0);
        float Kaku = Vector2.Angle(v1, v2);
        if (Vector3.Cross(v1, v2).z > 0)//Z方向にxy平面で突き出ているzの値が0より大きかったら、360度の方向にする
        {
            Kaku = 360f - Kaku;
        }
        return Kaku;
    }
    void checkgod()
    {
        if (godde == null)
            godde = GameObject.Find("god").GetComponent<ud_god>();
    }
    /// <summary>
    /// With ease the step is proportional to the remaining gap, otherwise it is decspd per second.
    /// From 0 toward 10 with decspd 2 and deltaTime 0.1, that is 2 with ease and 0.2 without.
    /// Results never pass moku.
    /// </summary>
    public float dectoKAZU(float hairu, float moku, float decspd = 1, bool ease = true)
    {
        float hh = hairu;
        float ff = moku - hairu;
        if (ease == false)
        {
            if (ff >= 0)
                ff = 1;
            if (ff < 0)
                ff = -1;
        }
        hh = hairu + ff * Time.deltaTime * decspd;
        if (moku >= hairu && hh > moku)
            hh = moku;
        if (moku < hairu && hh < moku)
            hh = moku;
        return hh;
    }
    public float getYdir(Vector3 me, Vector3 you)
    {
        float hh = 0;
        // Angle in the xz plane from +x, in -180 to 180 degrees. It is negated because a positive
        // Unity y rotation turns +x toward -z.
        hh = Mathf.Atan2(you.z - me.z, you.x - me.x)*180/Mathf.PI;
        return -hh;

    }
    public void furimukitohero2d()
    {
        // Faces the hero cached by the last search, with an equal x counting as facing 1.
        if (nearesthero_possa.x >= 0)
        {
            muki = 1;
        }
        if (nearesthero_possa.x < 0)
        {
            muki = -1;
        }
    }
    public float rand(float kazu)
    {
        float hh = Random.Range(-kazu, kazu);
        return hh;
    }
    public Vector3 randXYZ(float kazu)
    {
        Vector3 gg = new Vector3(Random.Range(-kazu, kazu), Random.Range(-kazu, kazu), Random.Range(-kazu, kazu));
        return gg;
    }
    public Vector3 randXZ(float kazu)
    {
        Vector3 gg = new Vector3(Random.Range(-kazu, kazu), 0, Random.Range(-kazu, kazu));
        return gg;
    }
    /// <summary>
    /// A negative kazu_2 reuses kazu for the y range.
    /// </summary>
    public Vector3 randXY(float kazu, float kazu_2 = -1)
    {
        if (kazu_2 < 0)
            kazu_2 = kazu;
        Vector3 gg = new Vector3(Random.Range(-kazu, kazu), Random.Range(-kazu_2, kazu_2), 0);
        return gg;
    }

    public void shoottama(GameObject obje, float zrot, Vector3 trf)
    {
        // Only a z rotation is applied.
        Quaternion kaiten = Quaternion.Euler(0, 0, zrot); //このままだと上向き
        Instantiate(obje, trf, kaiten);
    }
    /// <summary>
    /// Copies trf's position and rotation; the copy is destroyed after deadbyou seconds only when
    /// deadbyou is positive.
    /// </summary>
    public void shoottama_trans(GameObject obje, Transform trf, float deadbyou = -1)
    {
        GameObject hh = Instantiate(obje, trf.position, trf.rotation);
        if (deadbyou > 0)
        {
            Destroy(hh, deadbyou);
        }
    }
}
