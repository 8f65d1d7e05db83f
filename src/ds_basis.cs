/*
 * Switches entries of `gmobj` on or off by index, skipping empty slots.
 */
using UnityEngine;



public class ds_basis : MonoBehaviour

{

    public GameObject[] gmobj = new GameObject[1];



    public void wakeobj(int i=0)

    {

        if (gmobj[i] != null)

        {

            gmobj[i].SetActive(true);

        }

    }

    public void sleepobj(int i = 0)

    {

        if (gmobj[i] != null)

        {

            gmobj[i].SetActive(false);

        }

    }



}
