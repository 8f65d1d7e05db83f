/*
 * A pickup that fires once, when the hero is within squared distance getkyori. Kinds 0 and 1 add 3
 * or 25 to godde.firstlife, kind 5 sends the hero to section 6500, and kind 9999 sends it to 12000
 * without destroying the pickup.
 */
using UnityEngine;

public class ds_item : MonoBehaviour {
	public de_hero hr;
	public int shurui=0;
	private bool totta=false;
	public float getkyori=50f;

	// Use this for initialization
	void Start () {
		hr=GameObject.Find("hero").GetComponent<de_hero>();
	}
	void FixedUpdate () {
		Vector3 at=hr.transform.position-this.transform.position;
		if(!this.totta && at.sqrMagnitude<getkyori){
			this.totta=true;
			this.getsitaevent();
		}
	}
	void getsitaevent(){
		if(this.shurui==0){
			hr.sndmgr.playsnd(9,this.transform.position);
			hr.godde.firstlife+=3;Destroy(this.gameObject);
		}
		if(this.shurui==1){
			hr.sndmgr.playsnd(9,this.transform.position);
			hr.godde.firstlife+=25;Destroy(this.gameObject);
		}
		if(this.shurui==5){
			hr.movesct(6500,0);
			Destroy(this.gameObject);
		}
		if(this.shurui==9999){
			hr.sndmgr.playsnd(9,this.transform.position);
			hr.movesct(12000,0);
		}
	}
}
