/*
 * Plays the `spr` frames on this object's SpriteRenderer, advancing one frame every `spd` fixed
 * steps. After the last frame it either loops or destroys itself; if it does neither, the last
 * frame stays. In every case the object is destroyed once `life` steps have passed.
 */
using UnityEngine;



public class ds_animaton : MonoBehaviour

{

    SpriteRenderer sprren;

    public Sprite[] spr=null;



    int grd=0;

    int anidx = 0;

    public int spd = 3;



    public bool looper=false;



    public bool enddestroy = true;



    public int life = 60;



    // Start is called before the first frame update

    void Start()

    {

        sprren = this.GetComponent<SpriteRenderer>();

    }



    private void FixedUpdate()

    {

        if (grd >= spd && grd % spd == 0)

        {

            anidx++;

        }



        if (anidx >= spr.Length)

        {

            if (looper)

            {

                anidx = 0;



            }

            if (enddestroy)

            {



                Destroy(this.gameObject);

            }

        }



        // Clamping keeps a valid index after the last frame when neither looping nor destroying.
        int koma = Mathf.Clamp(anidx, 0, spr.Length - 1);

        sprren.sprite = spr[koma];



        if (grd >= life)

        {

            Destroy(this.gameObject);

        }



        grd++;

    }

}
