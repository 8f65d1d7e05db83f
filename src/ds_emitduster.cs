/*
 * Sprays effects for `life` frames around its child `ko`, then destroys itself. Every third frame
 * it moves `ko` to a random offset within ±randomichi and a random rotation, then asks the hero's
 * item manager to emit effect `dustshurui` there. With life 60, that is about 20 effects.
 */
using UnityEngine;



public class ds_emitduster : MonoBehaviour

{

    public de_hero hr = null;



    public Transform ko;

    public int dustshurui;

    public float randomichi = 0.3f;



    public int life = 60;



    // Start is called before the first frame update

    void Start()

    {

        // Requires an object named "hero" with `de_hero`, whose `randomvec3` and item manager are
        // used.
        hr = GameObject.Find("hero").GetComponent<de_hero>();

    }



    // Update is called once per frame

    void Update()

    {

        life--;

        if (life % 3 == 0)

        {



            ko.localPosition = hr.randomvec3(randomichi);

            ko.rotation = Quaternion.Euler(Random.Range(0f, 180f), Random.Range(0, 360), 0f);



            hr.itmgr.emiteff(dustshurui, ko, 0f);

        }



        if (life < 0)

        {

            Destroy(this.gameObject);

        }



    }

}
