/*
 * Turns this object each fixed step to face away from the main camera, ignoring height so it stays
 * upright.
 */
using UnityEngine;



public class ds_billboard : MonoBehaviour

{

    private void FixedUpdate()

    {



        Vector3 imapos = this.transform.position;

        Vector3 eepos = Camera.main.transform.position;



        Vector3 vunit = imapos - eepos;

        vunit.y = 0f;

        this.transform.rotation = Quaternion.LookRotation(vunit);

    }

}
