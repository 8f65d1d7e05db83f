using UnityEngine;



/// <summary>
/// Removes an object once it has lived `life` seconds and is off screen: behind the camera, or more
/// than 30 pixels past any screen edge. Objects still visible after that time stay until they leave
/// the view, and the check repeats every frame.
/// </summary>
public class ds_delete : MonoBehaviour

{

    public float life = 20;



    bool kesu;



    // Update is called once per frame

    void Update()

    {

        life -= Time.deltaTime;

        if (life < 0)

        {

            Vector3 sspos = this.transform.position;

            Vector3 ssuz = new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0f);



            sspos = Camera.main.WorldToScreenPoint(sspos);



            kesu = false;

            if (sspos.z < 0)

            {

                kesu = true;

            }

            if (sspos.x < 0 - 30f)

            {

                kesu = true;

            }



            if (sspos.x >= ssuz.x + 30f)

            {

                kesu = true;



            }

            if (sspos.y < 0 - 30f)

            {

                kesu = true;

            }



            if (sspos.y >= ssuz.y + 30f)

            {



                kesu = true;



            }



            if (kesu)

            {

                Destroy(this.gameObject);



            }

        }

    }

}
