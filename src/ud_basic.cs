/*
 * Drives one character's shared state, held in chr and the guns array. Awake caches the
 * CharacterController, the "nakami" and "nakami_rol" children, the tagged heroes and the
 * "yokoscroll" parent, and can start a half-second on-screen check. Update is empty, so per-frame
 * work happens only when run is called. run counts timers down, finds the nearest hero, applies
 * gravity, moves the character through finaltrans, updates the ground counters in findstand,
 * advances the section timer grd and ticks the gun timers. The public helpers turn pos_t
 * transforms toward heroes or angles, spawn prefabs, ease values, give random vectors and play
 * animations and sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ud_basic : MonoBehaviour
{
    /// <summary>
    /// Everything this class reads or writes lives in chr, so other scripts can read or change the
    /// same values; shoottama_id, for example, scales a spawned object's chr.spd.
    /// </summary>
    public jo_basic_member chr;
    //ガンリスト
    public jo_basic_guns[] guns;
    //ガンここまで

    private GameObject yokoscroller_for_mk;//プレイヤーにのみ作る親オブジェクト。


    //ベース
    private void Awake()
    {
        // This may be null; finaltrans then falls back to Translate, and findstand returns at once
        // because it has no collision flags to read.
        chr.chrcon = GetComponent<CharacterController>();
        var naka = transform.Find("nakami");
        chr.nakami = naka; //水平反転用。反転時中ごと動かしてる。
        var naka_rol = transform.Find("nakami_rol");
        chr.nakami_rol = naka_rol; //垂直反転。見た目用。
        // Looks up the "god" object once here; checkgod skips the search on later calls once godde
        // is set.
        checkgod();
        if (chr.searchhero == true)
        {
            // The hero list is filled once in Awake, so heroes spawned later are never seen, while
            // destroyed heroes compare equal to null and getneareasthero skips them.
            chr.heroes = GameObject.FindGameObjectsWithTag("hero");
        }
        chr.firstlife = chr.life;

        // If no object named "yokoscroll" exists, this stays null and shoottama_id leaves spawned
        // objects without a parent.
        yokoscroller_for_mk = GameObject.Find("yokoscroll");

        if (chr.getgamennaipos == true)
        {
            // The coroutine starts only if getgamennaipos is already true in Awake; setting it
            // later starts nothing.
            StartCoroutine("searchgamenpoint");
        }
    }

    IEnumerator searchgamenpoint()
    {
        while (true)
        {
            // haba widens the viewport box on every side. With haba 0.1, x in (-0.1, 1.1] and y in
            // the same range count as on screen. gamennai is cleared first, so it is true only
            // when both axes pass.
            float haba = chr.gamennnaipos_haba;
            chr.gamennai = false;
            chr.gamennaipos = Camera.main.WorldToViewportPoint(this.transform.position);
            if (chr.gamennaipos.x > -haba && chr.gamennaipos.x <= 1 + haba)
            {
                if (chr.gamennaipos.y > -haba && chr.gamennaipos.y <= 1 + haba)
                {
                    chr.gamennai = true;
                }
            }

            // The check runs twice per second, so gamennai can trail the real position by up to
            // half a second.
            yield return new WaitForSeconds(0.5f);
        }
    }

    //移動流れここから
    void finaltrans()
    {
        // finaltransition is a velocity per second: self movement plus the current gravity speed
        // on y. Move and Translate scale it by deltaTime later.
        Vector3 selfmoving_now = new Vector3(chr.selfmoving.x, chr.selfmoving.y, chr.selfmoving.z);
        finaltransition = selfmoving_now;
        finaltransition.y += chr.grav_now;

        // Only x is limited, and only the part of the motion that leads further out of the
        // katudou_hanni range. Left of hanni1.x, a move of -3 becomes 0 but +3 is kept, so the
        // character can always walk back in.
        if (transform.position.x < chr.katudou_hanni1.x)
        {
            if (finaltransition.x < 0)
            {
                finaltransition.x = 0;
            }
        }
        if (transform.position.x > chr.katudou_hanni2.x)
        {
            if (finaltransition.x > 0)
            {
                finaltransition.x = 0;
            }
        }


        // aerial is zero or negative only after findstand has seen ground. The extra downward push
        // keeps the next Move pressing into the floor, so CollisionFlags.Below stays set while
        // standing.
        if (chr.fall_and_land == true)
        {
            if (chr.aerial <= 0)
            {
                finaltransition.y -= 10; //空中にいる時フラグ用。ただ少しとはいえy下方向に移動してるのでLTが減る。第2引数数値要検討
            }
        }

        // This is added after the range limit, so the push that separates overlapping characters
        // can still carry one past katudou_hanni.
        finaltransition += chr.kasanari_pushvec;//キャラクター同士が重なっている場合に分離させる動き

        //moveメソッドはCharacterControllerの終了動作をしているらしいので先に入れないとアニメータが上書きしてしまう・・・
        if (chr.chrcon != null)
        {
            // A controller that exists but is disabled gives no movement at all, because Translate
            // is used only when there is no controller.
            if (chr.chrcon.enabled==true)
                chr.chrcon.Move(finaltransition * Time.deltaTime);
        }
        if (chr.chrcon == null)
        {
            transform.Translate(finaltransition * Time.deltaTime);
        }

        // Only muki values 1 and -1 change anything; any other value leaves the last flip in
        // place.
        if (chr.nakami != null)//中ごとひっくり返すのはmukiの値のみで良いっぽい
        {
            //いくらtransform入手してるとはいえ監視し続けるのはあんまり良くない・・・毎回入手でもいいかなー
            if (chr.muki == 1)
            {
                chr.nakami.transform.localScale = new Vector3(1, 1, 1);
            }
            if (chr.muki == -1)
            {
                chr.nakami.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        // This sets the world rotation, so any rotation placed on nakami_rol elsewhere is replaced
        // every time finaltrans runs.
        if (chr.nakami_rol != null)
        {
            if (chr.muki == 1)
            {
                chr.nakami_rol.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            if (chr.muki == -1)
            {
                chr.nakami_rol.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
        }
    }
    //移動流れここまで

    void findstand()//足場の存在を確認
    {
        if (chr.chrcon == null)
        {
            return;
        }
        //findstandコライダがCollisionFlags.Belowの値(xCC.collisionFlags)を取得したみたい
        if ((chr.chrcon.collisionFlags & CollisionFlags.Below) == 0)
        {
            if (chr.aerial < 0)
            {
                chr.aerial = 0;
            }
            if (chr.aerialfloat < 0)
            {
                chr.aerialfloat = 0;
            }

            chr.aerialfloat += Time.deltaTime;

            chr.aerial ++;
        }
        if ((chr.chrcon.collisionFlags & CollisionFlags.Below) != 0)
        {
            if (chr.aerial > 0)
            {
                chr.aerial = 0;
            }
            if (chr.aerialfloat > 0)
            {
                chr.aerialfloat = 0;
            }

            chr.aerialfloat -= Time.deltaTime;
            chr.aerial --;
            // finaltransition comes from the finaltrans call earlier in the same run. Gravity is
            // zeroed only while moving down, so a jump that sets an upward speed while grounded is
            // not cancelled; donotzerograv turns the reset off.
            if (finaltransition.y < 0 && !(chr.donotzerograv))
            {
                //下移動してたらステージは踏んでのことなのでgravは0に。
                chr.grav_now = 0;
            }
        }
    }
    void findwall()
    {

    }
    //sectionを指定のやつに移動させる
    //移動前に移動処理が実行されてたら移動せず。移動後60を改めて入力すれば移動する。
    public void movesct(int sect, float grad = 0)//sectionは30より大きいとき使用。動きを伴う動作のベース79もこれ使うとあるので動作を中断してsectionを戻すことは想定してない
    {
        // The switch happens only once grd has reached grad seconds; an earlier call does nothing
        // and has to be made again. With grad 0.5 and grd 0.3 nothing changes; a call at grd 0.6
        // sets sct and restarts grd at 0.
        if (chr.grd >= grad)
        {
            chr.sct = sect;
            //section用
            chr.grd = 0;
            // Clearing every dand flag lets each checkdandori step fire again in the new section.
            for (int i = 0; i < chr.dand.Length; i++)//移動したら予約を解除する
            {
                chr.dand[i] = false;
            }
        }
        //dandはsectionが動くときの指定動作を飛ばす機能は持ってないです・・・gradで移動にラグだしてるので40とか60とかのがそこそこ進んだら移動するしょりは出来る。dand丸が特定sectionの時に決められそうだけどまあいいや・・・
    }
    //if(checkdandori(1)==true)みたいにして使う
    public bool checkdandori(int dandorinum = 0, float gradee = 0)//dandを使用する動作。ウェイトは入れられるようにした。
    {
        // Returns true at most once per dand slot per section. The first call made after grd
        // reaches gradee sets the flag, and later calls return false until movesct clears it.
        // dandorinum must be a valid index into dand.
        bool flg = false;

        if (chr.dand[dandorinum] == false)
        {
            if (chr.grd >= gradee)
            {
                flg = true;
                chr.dand[dandorinum] = true;
            }
        }

        return flg;
    }


    void sectioncheck()
    {
        // grd is the number of seconds since the last section change, because movesct sets it back
        // to 0.
        chr.grd += Time.deltaTime;//太古のsecframeの代替。
    }
    //  ループ動作部ここまで。
    //  ガンここから
    void gunrun()
    {
        // gunshoot is true for a single run each time gungrd drops below zero, and the timer then
        // reloads to gunrate. With gunrate 0.5 a gun fires about every half second; with gunrate 0
        // or less it fires on every run.
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].gunshoot = false;
            guns[i].gungrd -= Time.deltaTime;
            if (guns[i].gungrd < 0)
            {
                guns[i].gunshoot = true;
                guns[i].gungrd = guns[i].gunrate;
            }
        }
    }
    //  ガンここまで

    [HideInInspector]
    private Vector3 finaltransition = Vector3.zero;


    /// <summary>
    /// Nothing happens per frame unless run is called.
    /// </summary>
    private void Update()
    {
    }

    //そのキャラでのループ動作はこのメソッドに書く。
    public void run()
    {
        checkgod();
        getneareasthero();//グローバル用。キャラのscriptからh_idを使用してkillenemyの情報を参照するかグローバルでGameObject.findして使う
        // muteki, guard, damaged_flick and damaged_lit are counted down in seconds and stop at
        // zero, so a check for a value above zero means the effect is still active.
        chr.muteki -= Time.deltaTime;
        chr.muteki = Mathf.Max(chr.muteki, 0);

        chr.guard -= Time.deltaTime;
        chr.guard = Mathf.Max(chr.guard, 0);

        chr.damaged_flick -= Time.deltaTime;
        chr.damaged_flick = Mathf.Max(chr.damaged_flick, 0);

        chr.damaged_lit -= Time.deltaTime;
        chr.damaged_lit = Mathf.Max(chr.damaged_lit, 0);

        // The separation push shrinks by 10 units per second along its own direction. It is zeroed
        // once its squared length is under 0.1 (a length of about 0.32), so it settles at zero
        // instead of shrinking forever.
        chr.kasanari_pushvec -= chr.kasanari_pushvec.normalized * 10 * Time.deltaTime;
        if (chr.kasanari_pushvec.sqrMagnitude < 0.1f)
        {
            chr.kasanari_pushvec = Vector3.zero;
        }


        // Gravity is applied before finaltrans, so this run's fall speed is used. findstand must
        // follow the move, because collisionFlags reflect the last Move.
        if (chr.fall_and_land)
        {
            if (chr.grav_ity_on)
            {
                chr.grav_now -= chr.grav_add * Time.deltaTime;
            }
            finaltrans();
            findwall();
            findstand();  //stの方法が行けるかも。あるいは1f持続の子供rigidbodyColliderをつける。
            findwall();
        }

        // Without fall_and_land, findstand never runs, so nothing here resets grav_now and it
        // keeps growing while grav_ity_on is set.
        if (chr.fall_and_land == false)
        {
            if (chr.grav_ity_on)
            {
                chr.grav_now -= chr.grav_add * Time.deltaTime;
            }
            finaltrans();
        }

        //やられ消滅時間・・・のつもりがデバッグヒーロー反応するように。
        if (chr.life < 0)
        {
            // dead counts runs after life goes below zero and stops at 600; a life of exactly 0
            // does not start the count.
            if (chr.dead < 600)
            {
                chr.dead += 1;
            }
        }

        //過去:ぐるぐるしてるやつ
        sectioncheck();

        // gunrun comes last, so gunshoot describes this run for any code that reads it after run
        // returns.
        gunrun();
    }

    /// <summary>
    /// Plays the state on layer 0 from normalized time jikan, where 0 is the start; a null animator
    /// is ignored.
    /// </summary>
    public void animplay_saisho(Animator anmm, string eanime, float jikan = 0)
    {
        if (anmm != null)
        {
            anmm.Play(eanime, 0, jikan);
        }
    }

    public void restoredamaged()
    {
        chr.damaged_now = string.Empty;
        chr.attackeddir = Vector3.zero;
    }

    /// <summary>
    /// Only z is filled, with the getZdir angle toward the last stored nearest hero position;
    /// callers read .z.
    /// </summary>
    public Vector3 getZdirhero_frompos(Vector3 me)
    {
        Vector3 directtugkrikae = Vector3.zero;
        directtugkrikae.z = getZdir(me, chr.nearesthero_pos);
        return directtugkrikae;
    }
    public Vector3 getYdirhero_frompos(Vector3 me)
    {
        Vector3 directtugkrikae = Vector3.zero;

        directtugkrikae.y = getYdir(me, chr.nearesthero_pos);
        return directtugkrikae;
    }
    /// <summary>
    /// Offset from the pos_t point to the stored hero position; pos must be a valid pos_t index.
    /// </summary>
    public Vector3 getSahero_id(int pos)
    {
        Vector3 directtugkrikae = Vector3.zero;
        directtugkrikae = chr.nearesthero_pos - chr.pos_t[pos].position;
        return directtugkrikae;
    }

    void getneareasthero()//ヒーローが発見されていない場合は反応しない
    {
        if (chr.searchhero == false)
        {
            return;
        }

        // Ties keep the earlier hero, and null entries are skipped; with none left the last values
        // stay. nearesthero_docchi is -1 when the hero is exactly level in x.
        if (chr.heroes.Length > 0)
        {
            // Distances are compared squared to avoid square roots. If no hero is closer than the
            // starting bound (about 1000 units), the index stays 0, and hero 0 is used if it still
            // exists.
            float near_kyori = 999999f;
            chr.hero_nownearest = 0;
            for (int i = 0; i < chr.heroes.Length; i++)
            {
                if (chr.heroes[i] != null)
                {
                    Vector3 possa = chr.heroes[i].transform.position - transform.position;
                    var kyoriwa = possa.sqrMagnitude;
                    if (near_kyori > kyoriwa)
                    {
                        near_kyori = kyoriwa;
                        chr.hero_nownearest = i;
                    }
                }
            }
            if (chr.heroes[chr.hero_nownearest] == null) { return; }

            chr.nearesthero_pos = chr.heroes[chr.hero_nownearest].transform.position;
            // y holds the getYdir yaw and z holds the getZdir roll toward the hero; x is unused.
            chr.nearesthero_dir = new Vector3(0, getYdir(transform.position, chr.heroes[chr.hero_nownearest].transform.position), getZdir(transform.position, chr.heroes[chr.hero_nownearest].transform.position));

            chr.nearesthero_possa = chr.heroes[chr.hero_nownearest].transform.position - transform.position;

            chr.nearesthero_kyori_sq = chr.nearesthero_possa.sqrMagnitude;

            //近いヒーロー基準の向いてる方向
            if (chr.nearesthero_possa.x > 0)
            {
                chr.nearesthero_docchi = 1;
            }
            if (chr.nearesthero_possa.x <= 0)
            {
                chr.nearesthero_docchi = -1;
            }
        }
    }

    //キャラ判定関係
    /// <summary>
    /// meのyRotについてyouの方向に卍角の範囲内で回る
    /// </summary>    
    public float dirtodir_damb(float me, float you, float rotspd)
    {
        // Turns by a fraction of the shortest signed angle difference each second, so the motion
        // slows near the target and never quite reaches it. From 350 toward 10 with rotspd 2 and a
        // 0.016 s frame, DeltaAngle is 20 and the result is 350.64. The result is not wrapped, so
        // it can pass 360.
        var tugkrikae = me;

        //自動で卍で回ってくれるそう、eul
        tugkrikae += Mathf.DeltaAngle(me, you) * rotspd * Time.deltaTime;

        return tugkrikae;
    }

    /// <summary>
    /// meのyRotについてyouの方向に角度参照で回る
    /// </summary>    
    public float dirtodir_static(float me, float you, float rotspd)
    {
        var tugkrikae = me;


        // Turns at a constant rotspd full turns per second, taking the shorter way and stopping
        // exactly on the target. rotspd 1 with a 0.02 s frame allows at most 7.2 degrees.
        tugkrikae = Mathf.MoveTowardsAngle(me, you, rotspd * 360 * Time.deltaTime);




        return tugkrikae;
    }

    public void selfmoving_dec(float kazu, float ika = 0)
    {
        // Removes kazu of the speed's fraction per second, so the decay slows as the speed falls.
        // ika is compared with the squared length: ika 0.01 zeroes speeds below 0.1.
        chr.selfmoving -= chr.selfmoving * kazu * Time.deltaTime;
        if (chr.selfmoving.sqrMagnitude <= ika)
        {
            chr.selfmoving = Vector3.zero;
        }
    }


    public void selfmoving_xdec(float kazu, float ika = 0)
    {
        // Here ika is a target value, not a threshold. x moves linearly toward it at kazu per
        // second and is clamped there, so it never overshoots. x 5, ika 0, kazu 10 and a 0.1 s
        // frame give 4.
        if (chr.selfmoving.x > ika)
        {
            chr.selfmoving.x -= kazu * Time.deltaTime;
            if (chr.selfmoving.x <= ika)
            {
                chr.selfmoving.x = ika;
            }
        }

        if (chr.selfmoving.x < ika)
        {
            chr.selfmoving.x += kazu * Time.deltaTime;
            if (chr.selfmoving.x >= ika)
            {
                chr.selfmoving.x = ika;
            }
        }
    }

    public void selfmoving_ydec(float kazu, float ika = 0)
    {
        // Same linear approach as selfmoving_xdec, applied to y.
        if (chr.selfmoving.y > ika)
        {
            chr.selfmoving.y -= kazu * Time.deltaTime;
            if (chr.selfmoving.y <= ika)
            {
                chr.selfmoving.y = ika;
            }
        }

        if (chr.selfmoving.y < ika)
        {
            chr.selfmoving.y += kazu * Time.deltaTime;
            if (chr.selfmoving.y >= ika)
            {
                chr.selfmoving.y = ika;
            }
        }
    }




    //X,Yへの総方向
    public float getZdir(Vector3 me, Vector3 you)
    {
        // Returns the counterclockwise angle, 0 to 360, from +x to the direction me to you on the
        // XY plane. The cross product's z is -y of the direction, so points below give 360 minus
        // the unsigned angle. (0,-1) gives 270 and (-1,0) gives 180. As an Euler z rotation, this
        // angle points the local +x axis at you.
        var tugkrikae = you - me;

        var youY = new Vector2(tugkrikae.x, tugkrikae.y);
        var hidariV = new Vector2(1, 0);


        float naiseki = Vector2.Angle(youY, hidariV);//向きの情報

        var gaiseki = Vector3.Cross(youY, hidariV);
        if (gaiseki.z > 0)
        {
            naiseki = 360f - naiseki;
        }


        return naiseki;
    }

    public void transform_tozeroZ(Transform trs, float plnz=0)
    {
        //maincamのはvectorのeul値になってないのでcameraやコントローラーの角度と一致しない、、、
        Plane dochira = new Plane(Vector3.back, new Vector3(0, 0, plnz));
        Ray kamera = Camera.main.ScreenPointToRay(Vector3.zero);
        kamera.origin = Camera.main.transform.position;
        kamera.direction = (trs.parent.position - Camera.main.gameObject.transform.position);


        //汎用的にZ0へのレイを行う。
        float tnsu;
        // If the ray does not meet the plane in front of the camera, trs is left where it was.
        if (dochira.Raycast(kamera, out tnsu) == true)
        {
            var enzero = kamera.origin + kamera.direction * tnsu;
            enzero.z = plnz;
            trs.gameObject.transform.position = enzero;
        }
    }

    public float get2dZrol_fromtrans(Transform trs)
    {
        float flt = 0;

        Vector3 vl = trs.position;
        // The direction of the local +x axis flattened onto XY gives the transform's 2D roll.
        // Under a parent mirrored by a negative x scale, such as a flipped nakami, this axis
        // points the other way and the angle changes by 180.
        Vector3 sk = trs.TransformPoint(Vector3.right * 5);//向いてる方向に近いとこ取らないと・・・動かしたいガンのmemberに影響しちゃう。
        vl.z = 0;
        sk.z = 0;
        flt = getZdir(vl, sk);

        return flt;
    }




    //debuggod用の何か、、、
    void checkgod()
    {
        if (chr.godde == null)
        {
            chr.godde = GameObject.Find("god").GetComponent<ud_god>();
        }
    }




    public float Dec2float(float hairu, float moku, float decspd = 1f, bool ease = true)
    {
        float tugkrikae = hairu;

        // With ease, each step is decspd times the remaining gap per second; without it, the value
        // moves at a fixed decspd units per second. From 0 toward 10 with decspd 2 and a 0.1 s
        // frame, that gives 2 and 0.2. The checks below clamp the step so it never passes moku.
        float mokuhyou = moku - hairu;

        if (ease == false)
        {
            if (mokuhyou >= 0f)
            {
                mokuhyou = 1f;
            }

            if (mokuhyou < 0f)
            {
                mokuhyou = -1f;
            }
        }



        tugkrikae = hairu + mokuhyou * Time.deltaTime * decspd;

        if (moku >= hairu)
        {
            if (tugkrikae > moku)
            {
                tugkrikae = moku;
            }
        }

        if (moku < hairu)
        {
            if (tugkrikae < moku)
            {
                tugkrikae = moku;
            }
        }

        return tugkrikae;
    }





    public float getYdir(Vector3 me, Vector3 you)
    {
        float tugkrikae = 0;

        // Atan2 gives the counterclockwise angle on the XZ plane. It is negated because a positive
        // Unity yaw turns clockwise seen from above, so Euler y set to the result points the local
        // +x axis at you. A target straight along +z gives -90.
        tugkrikae = (Mathf.Atan2(you.z - me.z, you.x - me.x) * 180) / Mathf.PI;//向き修正


        return -tugkrikae;
    }




    //キャラ気持ち組み込むか
    //生きてるキャラ側に近すぎるとめっちゃ回るみたい、、、でもいいかこのままで そこまで深くは考えなくていいかー
    //滅ぼすタマだけのガバ。その小さすぎるタマの時に反応してまう。まー束にして使えばいい動作だし・・・
    public void Turn2Hero2D()
    {
        // A hero level in x gives muki 1 here, while getneareasthero sets nearesthero_docchi to -1
        // in that case.
        if (chr.nearesthero_possa.x >= 0)
        {
            chr.muki = 1;
        }
        if (chr.nearesthero_possa.x < 0)
        {
            chr.muki = -1;
        }
    }

    //2D用
    public bool Turn2pos_Z_id(int posnum, Vector3 pos, float lookspd = 1)
    {
        var hantei = false;

        // Turns the pos_t point about z toward pos at lookspd turns per second, and overwrites its
        // x and y rotation with 0. It returns true once it is within 1 degree of the target angle.
        var dirz2pos = getZdir(chr.pos_t[posnum].position, pos);
        var kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.z, dirz2pos, lookspd);
        chr.pos_t[posnum].rotation = Quaternion.Euler(0, 0, kakudo);
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2pos, kakudo)) < 1)//あくまで方向を向くわけではないので。(両方向に向くのでそれをしないようにしないと。）そこまで単純化してないので。
        {
            hantei = true;
        }

        return hantei;
    }
    //内部的に補間中の自分(yot[posnum])とターゲット(nearesthero)についてdirtodirstaticで(lookspd)で振り向かせる
    public bool Turn2Hero_Y_id(int posnum, float lookspd = 1)
    {
        var hantei = false;

        // Yaw only: x and z rotation are reset. The local +x axis ends up aimed at the hero's XZ
        // position.
        var dirz2hero = getYdirhero_frompos(chr.pos_t[posnum].position).y;
        var kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.y, dirz2hero, lookspd);
        chr.pos_t[posnum].rotation = Quaternion.Euler(0, kakudo, 0);
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2hero, kakudo)) < 1)//あくまで方向を向くわけではないので。(両方向に向くのでそれをしないようにしないと。）そこまで単純化してないので。
        {
            hantei = true;
        }

        return hantei;
    }
    //内部的に補間中の自分(yot[posnum])とターゲットについてposについてdirtodirstaticで(lookspd)でyのみ振り向かない
    public bool Turn2pos_Y_id(int posnum, Vector3 pos, float lookspd = 1)
    {
        var hantei = false;

        // Same as Turn2Hero_Y_id, but aimed at the given pos instead of the stored hero.
        var dirz2hero = getYdir(chr.pos_t[posnum].position, pos);
        var kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.y, dirz2hero, lookspd);
        chr.pos_t[posnum].rotation = Quaternion.Euler(0, kakudo, 0);
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2hero, kakudo)) < 1)//あくまで方向を向くわけではないので。(両方向に向くのでそれをしないようにしないと。）そこまで単純化してないので。
        {
            hantei = true;
        }

        return hantei;
    }

    //eulZのみ
    public bool Turn2dirZ(int posnum, float destina, float lookspd = 1, bool relative = false)//eul位置のみで角度指定
    {
        if (chr.pos_t[posnum] == null)
        {
            return false;
        }

        var hantei = false;
        var dirz2hero = destina;//pos2hero内にある前後左右はそのまま向く。
        var kakudo = 0f;

        // destina is an absolute z angle, not a direction. With relative, the angle is read and
        // written in the parent's frame through localRotation.
        if (!relative)
        {
            kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.z, dirz2hero, lookspd);
        }
        if (relative)
        {
            kakudo = dirtodir_static(chr.pos_t[posnum].localRotation.eulerAngles.z, dirz2hero, lookspd);
        }

        if (!relative)
        {
            chr.pos_t[posnum].rotation = Quaternion.Euler(0, 0, kakudo);
        }
        if (relative)
        {
            chr.pos_t[posnum].localRotation = Quaternion.Euler(0, 0, kakudo);
        }
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2hero, kakudo)) < 1)//ここを　Hero　から　(pos2hero+spd)にして少し先を見るようにする
        {
            hantei = true;
        }

        return hantei;
    }



    //eulZのみの追跡
    public bool Turn2Hero_Z_id(int posnum, float lookspd = 1)
    {
        if (chr.pos_t[posnum] == null)
        {
            return false;
        }

        var hantei = false;
        // Returns false, without turning, when the pos_t entry is null; otherwise it works like
        // Turn2pos_Z_id with the stored hero position.
        var dirz2hero = getZdirhero_frompos(chr.pos_t[posnum].position).z;
        var kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.z, dirz2hero, lookspd);
        chr.pos_t[posnum].rotation = Quaternion.Euler(0, 0, kakudo);
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2hero, kakudo)) < 1)
        {
            hantei = true;
        }

        return hantei;
    }

    //Z0面についてeulZのみの追跡
    //Z軸動かないキャラ用
    public bool Turn2Hero_Z_ontheZeroPlane(int posnum, float lookspd = 1)
    {
        var hantei = false;
        if (chr.pos_t[posnum] == null)
        {
            return false;
        }

        Vector3 chrpos = chr.pos_t[posnum].position;//この知識使う機会ない、インスタンスしてすぐ追いつくので。
        // A point more than 0.05 off z = 0 is first moved onto z = 0 along the camera ray, so the
        // aim angle matches where the point appears on screen. The hero position itself is used as
        // stored.
        if (Mathf.Abs(chrpos.z) > 0.05f)
        {
            chrpos = postoZeroPlane(chr.pos_t[posnum].position);//この知識使う機会ない、インスタンスしてすぐ追いつくので。
        }
        var dirz2hero = getZdirhero_frompos(chrpos).z;
        var kakudo = dirtodir_static(chr.pos_t[posnum].rotation.eulerAngles.z, dirz2hero, lookspd);
        chr.pos_t[posnum].rotation = Quaternion.Euler(0, 0, kakudo);//取って来た角度に直接セットする
        if (Mathf.Abs(Mathf.DeltaAngle(dirz2hero, kakudo)) < 1)
        {
            hantei = true;
        }

        return hantei;
    }
    //  値を返すだけ(回転さすことはできない)
    public float Rot2Hero_Z_ontheZeroPlane(int posnum, float lookspd = 1)
    {
        float rettugkri = 0;

        // A null pos_t gives 0, which is also a valid angle, so callers cannot tell the two cases
        // apart from the result.
        if (chr.pos_t[posnum] == null)
        {
            return 0;
        }

        Vector3 chrpos = chr.pos_t[posnum].position;//この知識使う機会ない、インスタンスしてすぐ追いつくので。
        if (Mathf.Abs(chrpos.z) > 0.05f)
        {
            chrpos = postoZeroPlane(chr.pos_t[posnum].position);//この知識使う機会ない、インスタンスしてすぐ追いつくので。
        }
        rettugkri = getZdirhero_frompos(chrpos).z;

        return rettugkri;
    }

    //string str-Quaternion
    //引数入力中rotationか老害rolを使用。該当クォータニオンを返す
    public Quaternion Zrol(float rol)
    {
        Quaternion tugkrikae = Quaternion.Euler(0, 0, rol);
        return tugkrikae;
    }
    public Quaternion Yrol(float rol)
    {
        Quaternion tugkrikae = Quaternion.Euler(0, rol, 0);
        return tugkrikae;
    }

    //ランダム
    public float rand(float kazu)//eul負の値も出る
    {
        // Float Random.Range includes both ends, so the result lies in [-kazu, kazu].
        float tugkrikae = Random.Range(-kazu, kazu);

        return tugkrikae;
    }
    public Vector3 randXYZ(float kazu)
    {
        Vector3 tugkrikae = new Vector3(Random.Range(-kazu, kazu), Random.Range(-kazu, kazu), Random.Range(-kazu, kazu));

        return tugkrikae;
    }
    public Vector3 randXZ(float kazu)
    {
        Vector3 tugkrikae = new Vector3(Random.Range(-kazu, kazu), 0, Random.Range(-kazu, kazu));

        return tugkrikae;
    }
    public Vector3 randXY(float kazu, float kazu_2 = -1)
    {
        // Any negative kazu_2 falls back to kazu: randXY(3) gives x and y in [-3, 3], randXY(3, 1)
        // keeps y in [-1, 1], and z is always 0.
        if (kazu_2 < 0)
        {
            kazu_2 = kazu;
        }

        Vector3 tugkrikae = new Vector3(Random.Range(-kazu, kazu), Random.Range(-kazu_2, kazu_2), 0);

        return tugkrikae;
    }

    //以下弾用。敵の攻撃データをスクリプトから参照して直接発射させる動作。
    //デフォルトは自機本体から360になってて、ガン用GOにリプレイスが現状なので2025現在オブジェクトをつくってそっちを使う動作は一部の機体のみで使われている
    public void shoottama(GameObject obje, float zrot, Vector3 trf)
    {
        // Spawns at trf with only a z rotation, without a parent and without a lifetime.
        var kaiten = Quaternion.Euler(0.0f, 0.0f, zrot);
        Instantiate(obje, trf, kaiten);
    }

    public void shoottama_trans(GameObject obje, Transform trf, float deadbyou = -1)
    {
        // A deadbyou above zero destroys the copy after that many seconds; zero or less keeps it.
        GameObject myobj = Instantiate(obje, trf.position, trf.rotation);
        if(deadbyou>0)
        {
            Destroy(myobj, deadbyou);
        }
    }

    public Vector3 postoZeroPlane(Vector3 ins)
    {
        // The ray runs from the camera through ins and meets the z = 0 plane. With the camera at
        // (0,0,-10) and ins (2,0,5), t is 10/15 and the result is (1.33,0,0). If there is no hit
        // in front of the camera, ins is returned unchanged.
        Ray rge = Camera.main.ScreenPointToRay(Vector3.zero);
        rge.origin = Camera.main.transform.position;
        rge.direction = ins - rge.origin;

        Plane dochira = new Plane(Vector3.back, Vector3.zero);


        float tnsu;
        if (dochira.Raycast(rge, out tnsu) == true)
        {
            ins = rge.origin + rge.direction * tnsu;

            ins.z = 0;
        }

        return ins;
    }

    public void shoottama_id(int prefabnum, int posnum, float spdbai = 1, float deadbyou = -1, bool settozero = false)//2025,806引数で仕様変更
    {
        if (chr.pos_t[posnum] == null)
        {
            return;
        }

        Vector3 pos = chr.pos_t[posnum].position;
        Vector3 rol = chr.pos_t[posnum].rotation.eulerAngles;
        // With settozero, the rotation becomes a pure z angle taken from the local +x axis, and
        // the position is moved onto z = 0 as it looks from the camera. Bullets spawned from a
        // tilted or off-plane point then fly flat on the play plane.
        if (settozero == true)
        {
            //新しい仕様作った。coretest07 2025 02-13 カメラの向きちゃんとしたそう
            Vector3 saki = chr.pos_t[posnum].TransformPoint(Vector3.right * 2);
            Vector3 moto = chr.pos_t[posnum].TransformPoint(Vector3.zero);
            rol = new Vector3(0, 0, getZdir(moto, saki));
            pos = postoZeroPlane(pos);
        }
        GameObject myobj = Instantiate(chr.pass_prefab[prefabnum], pos, Quaternion.Euler(rol));//向きもｚ操作対応できてる


        // Prefabs without ud_basic still spawn; only the speed scaling is skipped.
        ud_basic bsb = myobj.GetComponent<ud_basic>();
        if (bsb != null)//がないと判定されるキャラの時にバグってた
        {
            bsb.chr.spd *= spdbai;
        }

        if (yokoscroller_for_mk != null)
        {
            // Setting parent keeps the world pose, so the object spawns in place and then moves
            // along with yokoscroll.
            myobj.transform.parent = yokoscroller_for_mk.transform;
        }

        if(deadbyou>0)
        {
            Destroy(myobj, deadbyou);
        }
    }

    /// <summary>
    /// This is not a modulo. A value below begin jumps to owari and a value above owari jumps to
    /// begin, so loopint(11,0,10) is 0, loopint(15,0,10) is also 0, and loopint(-1,0,10) is 10.
    /// Bounds given in reverse order are swapped first.
    /// </summary>
    public int loopint(int atai, int begin = 0,int owari = 10)
    {        
        int tugkrikae = 0;

        if (begin > owari)
        {
            int mem = owari;
            owari = begin;
            begin = mem;
        }
        if (atai < begin)
        {
            atai = owari;
        }

        if(atai>owari)
        {
            atai = begin;
        }


        tugkrikae = atai;

        return tugkrikae;
    }



    public void playanm(Animator anim,string namae,bool saisho=false)
    {
        if(anim == null)
        {
            return;
        }

        // saisho restarts the state on layer 0 from its start; otherwise Play is called with its
        // default arguments.
        if(saisho==true)
        {
            anim.Play(namae,0,0);
        }

        if(saisho==false)
        {
            anim.Play(namae);
        }
    }

    public void playanm_id(int id,string namae, bool saisho = false)
    {
        // id must be a valid index into chr.anim; a null entry is ignored.
        if (chr.anim[id] == null)
        {
            return;
        }

        if (saisho == true)
        {
            chr.anim[id].Play(namae, 0, 0);
        }

        if (saisho == false)
        {
            chr.anim[id].Play(namae);
        }
    }

    public void playsnd(string namae)//ud_soungにアクセスしてそのELEI直接再生する。材質無し
    {
        // The sound object is looked up by name on every call, and the sound plays at this
        // character's position; a missing object is ignored.
        GameObject sndobj = GameObject.Find(namae);
        if (sndobj == null)
        {
            return;
        }
        ud_sound udsnd = sndobj.GetComponent<ud_sound>();
        udsnd.sndplay(transform.position);

    }
}
