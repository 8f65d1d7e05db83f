using UnityEngine;



/// <summary>
/// Fades the attached AudioSource out by 0.01 per physics step, then destroys its own object once
/// silent.
/// </summary>
public class audfadeout : MonoBehaviour

{

    public AudioSource audsrc;



    // Start is called before the first frame update

    void Start()

    {

        audsrc = this.GetComponent<AudioSource>();

    }



    private void FixedUpdate()

    {

        audsrc.volume -= 0.01f;

        // At 50 physics steps per second a full-volume source reaches zero in about two seconds.
        if (audsrc.volume <= 0f)

        {

            Destroy(this.gameObject);

        }

    }

}
