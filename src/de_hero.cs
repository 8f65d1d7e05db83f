/*
 * Runs the player character in a first-person shooter: each fixed step it aims, reads input or a
 * random demo driver, fires, moves under gravity through a CharacterController, updates the HUD
 * and plays voice lines. A section number `sct`, with `grd` counting the steps spent in it, acts
 * as a state machine. Its states are normal play (0), hit (5000), weapon pickup (6500), death
 * (9000), restart (9001), clear (12000/13000) and next stage (12001). Other scripts drive it
 * through `movesct`, `setclear`, `scoring`-style `scoreing`, `enemykilled` and `oseyo`. Game-wide
 * values such as life, score, stage, weapon and fire keys live on the shared `ud_god` object found
 * at start.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;



public class de_hero : MonoBehaviour

{

    public float spd = 5;

    public float mouse_spd = 30f;



    private bool mouselock = true;

    /// <summary>
    /// Wanted camera angles in degrees: x is pitch and y is yaw, built up from mouse deltas and
    /// applied to `pos_tr[1]`.
    /// </summary>
    private Vector3 kaiten_want = Vector3.zero;



    /// <summary>
    /// Movement input in the local space of `pos_tr[1]`: x is strafe and z is forward, while y is
    /// unused.
    /// </summary>
    private Vector3 accel=Vector3.zero;

    private Vector3 nowpos = Vector3.zero;



    public CharacterController chrcon;

    public Collider col;

    /// <summary>
    /// Vertical speed. A jump sets it to 20, each step lowers it by 50 * tdd, and landing clears
    /// any negative value.
    /// </summary>
    public float grav_now=0f;

    float grav_add;



    public Transform[] pos_tr;

    public GameObject[] gam_tr =new GameObject[30];

    public ParticleSystem[] par = new ParticleSystem[2];

    /// <summary>
    /// Invincibility steps left after a hit. While above zero, enemy bullets do no damage.
    /// </summary>
    public int mutekitime=0;

    public ds_itemmanager itmgr;

    public ds_sndmanager sndmgr;

    public Animator[] anim = new Animator[10];



    /// <summary>
    /// Fixed step length used for movement, gravity and mouse turning in place of the engine's
    /// delta time.
    /// </summary>
    float tdd = 0.016f;

    public float nowtime=0f;



    public ud_god godde=null;



    /// <summary>
    /// Current section. Values of 9000 and above mean dying, restarting or cleared, and input and
    /// damage reactions stop there.
    /// </summary>
    public int sct = 0;

    /// <summary>
    /// Steps since the last section change. It is reset by `movesct` and raised at the top of each
    /// fixed step, so the first step in a section sees 1.
    /// </summary>
    private int grd;

    /// <summary>
    /// True when the last `Move` touched ground below. It gates jumping.
    /// </summary>
    private bool chakutied;



    public ds_suuji lifesuuji,scoresuuji;



    /// <summary>
    /// Step countdown that keeps the HUD animator's "ose" flag on while positive.
    /// </summary>
    public int oseyo = 0;



    private Vector3 auto_mouse = Vector3.zero;

    private Vector3 auto_vec = Vector3.zero;

    private int auto_click_type;

    private int auto_click;



    private int random_key = 0, random_click = 0, random_mouse = 0;



    /// <summary>
    /// Kills counted for the voice line and the countdown before it is spoken. Both are raised by
    /// other scripts and consumed in `shaberu`.
    /// </summary>
    public int enemykilled=0,enemykilled_grd=0;

    public ud_sound[] voices=null;

    private int gungrd=0;

    public LayerMask raymask;

    public ud_pausemenu pausemenu;



    private float mouse_bai = 1f;



    /// <summary>
    /// Spawns prefab `gam_tr[num]` at anchor `pos_tr[posnum]` with a per-axis jitter of up to
    /// ±randompos. It then rolls the copy about its own z by 0..randomkaiten degrees, so 0 gives no
    /// roll.
    /// </summary>
    private void emit(int num = 0, int posnum = 0, float randompos = 0f, float randomkaiten = 0f)

    {

        Vector3 pos = pos_tr[posnum].position;

        Quaternion kaiten= pos_tr[posnum].rotation;



        pos += randomvec3(randompos);



        GameObject dst = Instantiate(gam_tr[num], pos, kaiten);

        dst.transform.Rotate(0f, 0f, Random.Range(0f, randomkaiten));



    }



    // Start is called before the first frame update

    void Start()

    {



        // Requires an object named "god" carrying `ud_god`. Every other method reads through
        // `godde`.
        godde=GameObject.Find("god").GetComponent<ud_god>();



        string stnam = "stage_" + godde.nowstage.ToString();



        // The stage geometry is added on top of this scene once. If it is already loaded, it is
        // left as is.
        if (!SceneManager.GetSceneByName(stnam).isLoaded)

        {

            SceneManager.LoadScene(stnam, LoadSceneMode.Additive);

        }



        if (godde.gametype == 1)

        {

            // In demo play the hero starts at one of anchors 20, 21 or 22, because the int maximum
            // is exclusive.
            chrcon.transform.position = pos_tr[Random.Range(20, 23)].position;

            godde.firstlife = 200;

        }



        if (godde.weapontype == 1)

        {

            // Already having the second weapon replays the pickup section at start, which also
            // grants 60 invincibility steps.
            movesct(6500, 0);

        }



    }



    void debugcmd()

    {

    }



    /// <summary>
    /// Switches section only if at least `grade` steps have passed in the current one. Called every
    /// step with a grade, it waits out that many steps. For example, `movesct(0, 180)` in section
    /// 5000 returns to 0 on the step where grd reaches 180. The default grade of 0 switches at
    /// once.
    /// </summary>
    public void movesct(int section = 0, int grade = 0)

    {

        if (grd >= grade)

        {

            sct = section;

            grd = 0;

        }

    }



    private void Update()

    {

        // Real time since scene start. It gates firing for the first 0.5 s and ends demo play
        // after 20 s.
        godde.nowtime += Time.deltaTime;

        // The pause menu is run from here, its owner; a state of 10 or more has already resumed
        // and saved, so it is closed again.
        if (pausemenu != null)

        {

            if (godde.keyb == 1 && pausemenu.settingnowstate == 0)

            {

                pausemenu.openmenu(1);

            }

            pausemenu.run();

            if (pausemenu.settingnowstate >= 10)

            {

                pausemenu.settingnowstate = 0;

            }

        }

    }



    // Update is called once per frame

    void FixedUpdate()

    {

        // The order matters here. The aim point from `rayc` must be fresh before `statekanri` runs
        // input and `gunshoot`, and movement uses the `accel` that input just set.
        grd++;

        if (mutekitime > 0)

        {

            mutekitime--;

        }



        rayc();



        statekanri();

        debugcmd();



        hudhyouji();



        shaberu();



        Vector3 acc = pos_tr[1].TransformDirection(accel);

        acc.y = 0;

        // Flattening, then normalizing, gives the same speed whatever the camera pitch. A zero
        // input stays zero, so the hero stops at once without sliding.
        acc = acc.normalized * spd;

        grav_now -= 50f * tdd;



        acc.y += grav_now;

        // Example of a jump: grav_now starts at 20 and drops by 0.8 per step, so the rise lasts 25
        // steps before the fall starts.
        chrcon.Move(acc * tdd);

        chakutied = false;

        if ((chrcon.collisionFlags & CollisionFlags.CollidedBelow) != 0)

        {

            chakutied = true;

            if (grav_now < 0f)

            {

                grav_now = 0f;

            }

        }



        // Demo mode ends after 20 seconds or on any fire input by jumping straight to section
        // 9001, which returns to the title.
        if (godde.gametype == 1 && sct < 9000)

        {

            if (godde.nowtime > 20)

            {

                movesct(9001);

            }

            if (sct == 9000 && grd > 60 * 4)

            {

                movesct(9001);

            }

            if (godde.keyz > 0)

            {

                movesct(9001);

            }

        }



    }



    /// <summary>
    /// Returns a random offset inside a cube of half-width haba, with each axis drawn separately.
    /// It is also used by `ds_emitduster`.
    /// </summary>
    public Vector3 randomvec3(float haba)

    {

        Vector3 dst = Vector3.zero;

        dst.x = Random.Range(-haba, haba);

        dst.y = Random.Range(-haba, haba);

        dst.z = Random.Range(-haba, haba);

        return dst;

    }



    /// <summary>
    /// Refreshes the HUD from the shared state. Life is clamped so a negative value shows as 0.
    /// </summary>
    void hudhyouji()

    {

        if (oseyo > 0)

        {

            anim[5].SetBool("ose", true);

            oseyo--;

        }



        if (oseyo <= 0)

        {

            anim[5].SetBool("ose", false);

        }

        

        int imalife = godde.firstlife;

        imalife = Mathf.Max(imalife, 0);

        lifesuuji.suuji_all= imalife;

        scoresuuji.suuji_all = godde.imascore;

    }



    void tuujouidou()

    {



        // Escape toggles between a locked cursor for mouse look and a free cursor.
        if (Input.GetKeyUp(KeyCode.Escape))

        {

            mouselock = !mouselock;

        }



        if (mouselock)

        {

            Cursor.lockState = CursorLockMode.Locked;

        }

        if (!mouselock)

        {

            Cursor.lockState = CursorLockMode.None;

        }



        // Mouse up pitches the view up, so Y is negated. Pitch is held within ±80 degrees so the
        // view cannot flip over.
        kaiten_want += new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"), 0f) *mouse_spd*tdd;

        kaiten_want.x = Mathf.Clamp(kaiten_want.x, -80, 80);

        pos_tr[1].rotation = Quaternion.Euler(kaiten_want);



        // The lever's 2D direction maps y to forward (z).
        accel.x = godde.leverdir.x;

        accel.z = godde.leverdir.y;



        if (chakutied && Input.GetKeyDown(KeyCode.Space))

        {

            grav_now = 20f;

        }



        gunshoot();

    }



    /// <summary>
    /// Demo driver that fakes input with three countdowns, each re-rolled when it passes below
    /// zero. Movement is held for 15 to 119 steps, and `auto_vec.y` becomes forward. Turning is
    /// held for 5 to 69 steps, with 3 in 5 draws holding still, scaled by a random 0..1. Firing is
    /// held on or off for 30 to 79 steps.
    /// </summary>
    void gabagabaautoplay()

    {

        random_key--;

        random_click--;

        random_mouse--;

        if (random_key < 0)

        {

            // Random.Range with ints excludes the maximum, so si is 0 to 4. That gives right for 0
            // and 4, forward for 1 and 3, and left for 2.
            int si = Random.Range(0, 5);

            if (si == 4)

            {

                auto_vec = Vector3.right;

            }



            if (si == 0)

            {

                auto_vec = Vector3.right;

            }



            if (si == 1)

            {

                auto_vec = Vector3.up;

            }

            if (si == 3)

            {

                auto_vec = Vector3.up;

            }

            if (si == 2)

            {

                auto_vec = Vector3.left;

            }

            random_key = Random.Range(15, 120);



        }



        if (random_mouse < 0)

        {

            int si = Random.Range(0, 5);

            if (si == 0)

            {

                auto_mouse = Vector3.zero;

            }

            if (si == 1)

            {

                auto_mouse = Vector3.zero;

            }

            if (si == 2)

            {

                auto_mouse = Vector3.zero;

            }

            if (si == 3)

            {

                auto_mouse = Vector3.right;

            }

            if (si == 4)

            {

                auto_mouse = Vector3.left;

            }



            // Forces a turn when the aim point is closer than about 2.45 units (squared distance
            // 6).
            if ((nowpos - pos_tr[11].position).sqrMagnitude < 6f)

            {

                //自分の視点周りすぎるorz

                auto_mouse = Vector3.right;

            }



            mouse_bai = Random.Range(0f, 1f);

            auto_mouse *= mouse_bai;



            random_mouse = Random.Range(5, 70);



        }



        if (random_click < 0)

        {

            int si = Random.Range(0, 2);

            if (si == 0)

            {

                auto_click_type = 0;

            }

            if (si == 1)

            {

                auto_click_type = 1;

            }

            random_click = Random.Range(30, 80);

        }

        if (auto_click_type == 0)

        {

            auto_click = 0;

        }

        if (auto_click_type == 1)

        {

            // While the hold phase lasts, auto_click counts up. `gunshoot` reads it as the fire
            // key, so any value above 0 fires.
            auto_click++;

        }



        

        if (Input.GetKeyUp(KeyCode.Escape))

        {

            mouselock = !mouselock;

        }



        if (mouselock)

        {

            Cursor.lockState = CursorLockMode.Locked;

        }

        if (!mouselock)

        {

            Cursor.lockState = CursorLockMode.None;

        }



        kaiten_want += new Vector3(-auto_mouse.y, auto_mouse.x, 0f) * mouse_spd * tdd;

        kaiten_want.x = Mathf.Clamp(kaiten_want.x, -80, 80);

        pos_tr[1].rotation = Quaternion.Euler(kaiten_want);



        accel.x = auto_vec.x;

        accel.z = auto_vec.y;

        if (chakutied)

        {

        }



        gunshoot();

    }



    /// <summary>
    /// Adds points and raises the high score to match. Nothing is added once life has fallen below
    /// zero.
    /// </summary>
    public void scoreing(int ten = 10)

    {



        if (godde.firstlife < 0)

        {

            return;

        }



        godde.imascore += ten;



        if (godde.imascore > godde.takaiscore)

        {

            godde.takaiscore = godde.imascore;

        }



    }





    /// <summary>
    /// Runs the section state machine once per fixed step. Steps that must happen once are placed
    /// under `grd == 1`, and exits go through `movesct` with a wait in steps.
    /// </summary>
    private void statekanri()

    {



        nowpos = chrcon.transform.position;



        if (sct < 9000)

        {

            if (godde.gametype == 1)

            {

                gabagabaautoplay();

            }

            if (godde.gametype == 0)

            {

                tuujouidou();

            }



            // Dying overrides the hit section at once, because the default grade is 0.
            if(godde.firstlife<0)

            {

                movesct(9000);

            }

        }





        if (sct == 0)

        {

        }



        // Hit section: plays the damage animation once, then returns to normal after 180 steps.
        if (sct == 5000)

        {

            if (grd == 1)

            {

                anim[0].Play("damaged", 0, 0);

            }

            movesct(0, 90 * 2);

        }



        // Weapon pickup: switches to the second weapon with sound and 60 invincibility steps, then
        // returns to normal after 60 steps.
        if (sct == 6500)

        {

            if (grd == 1)

            {

                anim[4].Play("machineget");

                mutekitime = 60;

                sndmgr.playsnd(21, nowpos);

                godde.weapontype = 1;

            }

            movesct(0, 60);

        }



        // Emission modules are handles onto the particle systems, so setting `enabled` on these
        // locals changes the effects.
        var em_1 = par[0].emission;

        var em_2 = par[1].emission;



        // Death: stops muzzle effects and movement, turns off the collider, levels the view's
        // pitch and plays the death animations. It leaves for restart after 75 steps on a fresh
        // fire press, or on its own after 240 steps in demo play or 600 in normal play.
        if (sct == 9000)

        {

            if (grd == 1)

            {

                em_1.enabled = false;

                em_2.enabled = false;

                accel = Vector3.zero;

                col.enabled = false;



                Vector3 dst = pos_tr[1].rotation.eulerAngles;

                dst.x = 0f;

                pos_tr[1].rotation = Quaternion.Euler(dst);



                anim[1].Play("death", 0, 0f);

                anim[2].Play("death", 0, 0f);

                anim[3].Play("death", 0, 0f);

            }

            if (grd > 60 * 1.25f && godde.keyz == 1)

            {

                movesct(9001);

            }

            if (grd > 60 * 4 && godde.gametype == 1)

            {

                movesct(9001);

            }

            if (grd > 60 * 10 && godde.gametype == 0)

            {

                movesct(9001);



            }

        }



        if (sct == 9001)

        {



            gam_tr[12].SetActive(true);

            sndmgr.aud[25].fadeout = true;



            // After one second the play scene reloads with life reset (the demo loads the title
            // instead); stage 1 costs 10000 points, never going below zero.
            if (grd >= 60 * 1f)

            {

                godde.firstlife = 100;

                if (godde.nowstage == 0)

                {



                    godde.imascore = 0;

                }

                if (godde.nowstage == 1)

                {



                    godde.imascore = Mathf.Max(0, godde.imascore - 10000);

                }

                SceneManager.LoadScene(godde.gametype == 1 ? "1_title" : "2_play");

            }

        }



        // Stage clear. Type 13000 also awards 30000 points and a sound at 60 steps. From 150 steps
        // on, the matching overlay is shown. It moves to 12001 after 240 steps, or 360 for type
        // 13000.
        if (sct == 12000 || sct == 13000)

        {

            if (grd == 1)

            {

                em_1.enabled = false;

                em_2.enabled = false;



                if (sct == 13000)

                {

                    scoreing(30000);

                }



                accel = Vector3.zero;

                col.enabled = false;



                Vector3 dst = pos_tr[1].rotation.eulerAngles;

                dst.x = 0f;

                pos_tr[1].rotation = Quaternion.Euler(dst);

            }



            if (sct == 13000 && grd == 60 * 1)

            {

                sndmgr.playsnd(41, nowpos);

            }



            if (grd >= 60 * 2.5f)

            {

                //ここでどっかにカット移る演出

                if (sct == 12000)

                {

                    gam_tr[12].SetActive(true);

                }

                if (sct == 13000)

                {

                    gam_tr[13].SetActive(true);

                }

            }

            if (sct == 12000)

            {

                movesct(12001, 60 * 4);

            }

            if (sct == 13000)

            {

                movesct(12001, 60 * 6);

            }

        }



        // Advances the stage. Stage 1 reloads the play scene, and stage 2 loads the ending scene.
        if (sct == 12001)

        {

            godde.nowstage++;

            if (godde.nowstage == 1)

            {

                SceneManager.LoadScene("2_play");

            }

            if (godde.nowstage == 2)

            {

                SceneManager.LoadScene("3_ed");



            }

        }





    }



    /// <summary>
    /// Stops every assigned voice so a new line never overlaps an old one. Null slots are skipped.
    /// </summary>
    void vois_zenbustop()

    {

        for (int i = 0; i < voices.Length; i++)

        {

            if (voices[i] != null)

            {

                voices[i].sndstop();

            }

        }

    }



    /// <summary>
    /// Speaks a kill line when the kill countdown runs out in normal play: one of voices 0 to 2 for
    /// 1 to 4 kills, and 10 to 12 for 5 or more. The count is then cleared. Entering the hit
    /// section plays one of voices 5 to 7, and entering death plays voice 3.
    /// </summary>
    void shaberu()

    {



        enemykilled_grd--;

        if (enemykilled_grd < 0)

        {

            if (sct < 5000)

            {



                if (enemykilled > 0 && enemykilled < 5)

                {

                    vois_zenbustop();

                    voices[Random.Range(0, 3)].sndplay(nowpos);

                }

                if (enemykilled >= 5)

                {

                    vois_zenbustop();

                    voices[Random.Range(10, 13)].sndplay(nowpos);

                }

            }



            enemykilled = 0;

            enemykilled_grd = 0;

        }



        if (sct == 5000 && grd == 1)

        {

            vois_zenbustop();

            voices[Random.Range(5, 8)].sndplay(nowpos);

        }



        if (sct == 9000 && grd == 1)

        {

            vois_zenbustop();

            voices[3].sndplay(nowpos);

        }



    }



    /// <summary>
    /// Entry point for clearing the stage: type 0 goes to 12000 and type 1 to 13000. It is ignored
    /// once dying, restarting or already cleared.
    /// </summary>
    public void setclear(int cleartype = 0)

    {

        if (sct >= 9000)

        {

            return;

        }

        if (cleartype == 0)

        {

            movesct(12000);

        }

        if (cleartype == 1)

        {

            movesct(13000);

        }

    }



    /// <summary>
    /// Fires while the fire input is above zero, with a shot on held steps 1, 4, 7 and so on. Each
    /// shot plays sound 30, spawns prefab 1 at muzzle 10 and prefab 10 with a random roll at anchor
    /// 12, and the second weapon doubles these from anchors 9 and 13. On release the muzzle
    /// particles stop and one of sounds 35 to 37 plays once.
    /// </summary>
    void gunshoot()

    {

        if (godde.nowtime < 0.5f)

        {

            return;

        }



        var em_1 = par[0].emission;

        var em_2 = par[1].emission;

        // Turns the muzzle toward the aim point so shots travel to the screen centre.
        pos_tr[10].LookAt(pos_tr[11].position);



        int f = godde.keyz;



        if (godde.gametype == 1)

        {

            f = auto_click;

        }



        if (f > 0)

        {

            gungrd++;



            if (gungrd % 3 == 1)

            {

                sndmgr.playsnd(30, nowpos);

                emit(1, 10, 0.05f, 0f);

                emit(10, 12, 0.05f, 360f);



                if (godde.weapontype == 1)

                {

                    emit(1, 9, 0.05f, 0f);

                    emit(10, 13, 0.05f, 360f);

                }

            }

        }



        if (gungrd > 0)

        {

            em_1.enabled = true;

            if (godde.weapontype == 1)

            {

                em_2.enabled = true;

            }

        }



        if (f == 0)

        {

            em_1.enabled = false;

            em_2.enabled = false;



            if (gungrd > 0)

            {

                sndmgr.playsnd(Random.Range(35 + 0, 35 + 3), this.transform.position);

                gungrd = 0;

            }

        }



    }



    /// <summary>
    /// Enemy bullets take their `atk` from life unless invincibility is active, and then grant 20
    /// invincible steps. The hit section is entered only before death.
    /// </summary>
    private void OnTriggerEnter(Collider aite)

    {

        if (aite.tag == "bullet_enemy")

        {

            ds_bullet db = aite.GetComponent<ds_bullet>();

            if (mutekitime <= 0)

            {

                mutekitime = 20;

                godde.firstlife -= db.atk;

                sndmgr.playsnd(3, nowpos);



                if (sct < 9000)

                {

                    movesct(5000);



                }

            }

        }

    }



    /// <summary>
    /// Places the aim point `pos_tr[11]` where the screen-centre ray first hits something on
    /// `raymask`. With no hit, it goes 20 units ahead.
    /// </summary>
    void rayc()

    {

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 1f));



        pos_tr[11].position = ray.GetPoint(20f);



        RaycastHit hit;



        if (Physics.Raycast(ray, out hit, 20f, raymask))

        {

            pos_tr[11].position = hit.point;



        }

    }



}
