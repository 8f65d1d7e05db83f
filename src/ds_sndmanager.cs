/*
 * Plays the ud_sound at index num at a world position, skipping empty slots.
 */
using UnityEngine;

public class ds_sndmanager : MonoBehaviour {
	public ud_sound[] aud;

	public void playsnd(int num,Vector3 pos){
		if(aud[num]==null){return;}
		aud[num].sndplay(pos);
	}
}
