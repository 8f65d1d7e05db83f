/*
 * Moves a bullet forward by spd * tdd each fixed step and destroys it after `life` steps unless
 * `unlife` is set. It uses the scene's "dustmanager" and "sndmanager" for effects and sounds. It
 * can carry a sprite `tai` that always faces the camera. It hits level geometry on layer 10, or
 * the opposing side by tag: hero bullets hit enemies and enemy bullets hit the hero.
 */
using UnityEngine;



public class ds_bullet : MonoBehaviour

{

    public float spd=20f;

    public int atk = 10;

    public int life = 60 * 2;



    ds_itemmanager dust = null;

    ds_sndmanager snd = null;



    public int dusttype=0;

    public Transform tai;



    public bool unbreak=false, unlife = false;



    int grd;



    public bool _special=false;



    public int startsound = -1;



    public int hitsound = -1;



    public GameObject[] gam_tr=null;



    float tdd = 0.016f;



    // Start is called before the first frame update

    void Start()

    {

        dustcheck();

    }



    /// <summary>
    /// Looks up the managers by object name only while they are still unset.
    /// </summary>
    void dustcheck()

    {

        if (dust == null)

        {

            dust = GameObject.Find("dustmanager").GetComponent<ds_itemmanager>();



        }

        if (snd == null)

        {

            snd = GameObject.Find("sndmanager").GetComponent<ds_sndmanager>();



        }

    }



    void FixedUpdate()

    {



        grd++;



        // On the first step the sprite is revealed and the optional start sound is played, where
        // -1 means none.
        if (grd == 1)

        {

            if (tai != null)

            {

                tai.GetComponent<SpriteRenderer>().enabled = true;

            }

            if (startsound >= 0)

            {

                snd.playsnd(startsound, this.transform.position);

            }

        }



        // Type-1 bullets leave effect 2 with a random roll every third step.
        if (dusttype == 1 && grd % 3 == 0)

        {

            dust.emiteff(2, this.transform, 360f);

        }



        this.transform.Translate(Vector3.forward * spd * tdd);



        if (tai != null)

        {



            Vector3 imapos = tai.position;

            Vector3 eepos = Camera.main.transform.position;



            Vector3 vunit = imapos - eepos;



            tai.rotation = Quaternion.LookRotation(vunit);



        }



        if (grd >= life && unlife == false)

        {

            Destroy(this.gameObject);

        }



    }





    private void OnTriggerEnter(Collider aite)

    {

        // Ensures the managers are found before `bullethit` uses them.
        dustcheck();



        if (aite.gameObject.layer == 10)

        {

            bullethit();

        }

        if (this.tag == "bullet_hero" && aite.tag == "enemy")

        {

            bullethit();

        }

        if (this.tag == "bullet_enemy" && aite.tag == "hero")

        {

            bullethit();

        }





    }



    /// <summary>
    /// Plays the optional hit sound and impact effect 0, then destroys the bullet unless `unbreak`
    /// is set. Type 1 also detaches child `gam_tr[4]` to fade out for 3 seconds and spawns prefabs
    /// 0 and 1 at the impact point.
    /// </summary>
    void bullethit()

    {



        if (hitsound >= 0)

        {

            snd.playsnd(hitsound, this.transform.position);



        }



        dust.emiteff(0, this.transform, 0f);



        // Destroy takes effect at the end of the frame, so the type-1 lines below still run.
        if (unbreak == false)

        {



            Destroy(this.gameObject);



        }



        if (dusttype == 1)

        {

            gam_tr[4].transform.parent = null;

            Destroy(gam_tr[4], 3);



            Instantiate(gam_tr[0], this.transform.position, Quaternion.identity);

            Instantiate(gam_tr[1], this.transform.position, Quaternion.identity);

        }





    }

}
