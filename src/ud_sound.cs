using UnityEngine;

public class ud_sound : MonoBehaviour {
	/// <summary>
	/// While set, the volume falls 0.01 per physics step (as in audfadeout) and the sound stops
	/// once silent.
	/// </summary>
	public bool fadeout=false;
	AudioSource audsrc;

	void Awake(){
		checkaud();
	}
	// Looked up again when missing, so an AudioSource added after this script still works.
	void checkaud(){
		if(audsrc==null){audsrc=GetComponent<AudioSource>();}
	}
	/// <summary>
	/// Moves the sound to pos and plays it from the start.
	/// </summary>
	public void sndplay(Vector3 pos){
		checkaud();
		transform.position=pos;
		audsrc.Stop();
		audsrc.Play();
	}
	public void sndstop(){
		checkaud();
		audsrc.Stop();
	}
	void FixedUpdate(){
		if(fadeout==false){return;}
		checkaud();
		if(audsrc.volume>0f){audsrc.volume-=0.01f;}
		if(audsrc.volume<=0f){audsrc.Stop();}
	}
}
