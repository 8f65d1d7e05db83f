/*
 * A hero trigger switch. A push switch sets hr.oseyo to 4 while the hero stands in it unpressed
 * and fires when godde.keyc is 1; any other switch fires on contact. pushed runs only once:
 * "final" destroys all objects tagged nancy, and "ender" also calls setclear(0). It then activates
 * gam_tr[0], plays up to two sounds and restarts "open" on up to two animators.
 */
using UnityEngine;

public class ds_switch : ds_basis {
	public de_hero hr;
	public GameObject[] gam_tr;
	public bool pushswitch=false;
	public string shurui=string.Empty;
	private bool osareta=false;
	public Animator[]anim;
	public int snd=-1;
	public int snd2=-1;
	// Use this for initialization
	void Start () {
		hr=GameObject.Find("hero").GetComponent<de_hero>();
	}
	void OnTriggerStay(Collider aite){
		if(aite.tag=="hero"){
			if(pushswitch && !this.osareta){
				hr.oseyo=4;
			}
			if(pushswitch && hr.godde.keyc==1){
				pushed();
			}
			if(!pushswitch){
				pushed();
			}
		}
	}
	void pushed(){
		if(!this.osareta){
			this.osareta=true;
			if(this.shurui=="final"){
				GameObject[] nancys=GameObject.FindGameObjectsWithTag("nancy");
				for(int i=0;i<nancys.Length;i++){
					Destroy(nancys[i]);
				}
			}
			if(this.shurui=="ender"){
				hr.setclear(0);
				GameObject[] nancys=GameObject.FindGameObjectsWithTag("nancy");
				for(int i=0;i<nancys.Length;i++){
					Destroy(nancys[i]);
				}
			}
			if(gam_tr[0]!=null){this.gam_tr[0].SetActive(true);}
			if(snd>-1){hr.sndmgr.playsnd(snd,this.transform.position);}
			if(snd2>-1){hr.sndmgr.playsnd(snd2,this.transform.position);}
			if(anim.Length>0 && anim[0]!=null){anim[0].Play("open",0,0);}
			if(anim.Length>1 && anim[1]!=null){anim[1].Play("open",0,0);}
		}
	}
}
