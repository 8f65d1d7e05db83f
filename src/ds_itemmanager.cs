/*
 * Runs a list of sprite particles without physics. emiteff spawns prefab_eff[0] at a transform and
 * fills speed, life, gravity and animation from the sette entry for the type, with random spread.
 * Each step, runeff moves every particle along its spawn yaw with its own gravity, advances its
 * sprite frames, turns it toward the main camera and marks it dead when its life runs out. A
 * second pass destroys and removes the dead ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ds_itemmanager : MonoBehaviour {
	public de_hero hr;
	public items_settei2[]sette;
	private float tdd=0.016f;
	public GameObject[]prefab_eff;
	private List<item_dusts_koes2> dusts=new List<item_dusts_koes2>();

	// Use this for initialization
	void Start () {
	}
	void FixedUpdate ()
	{
		itemslist_run();

	}

	public void emiteff(int typo,Transform trs,float randhoukou=0){
		if(trs==null){return;}
		item_dusts_koes2 d=new item_dusts_koes2();
		d.pos=trs.position;
		d.gam=Instantiate(prefab_eff[0],trs.position,trs.rotation);
		d.charatype=typo;
		d.sprren=d.gam.GetComponent<SpriteRenderer>();
		d.direction=trs.rotation.eulerAngles.y;
		// A random roll about the view axis, between 0 and randhoukou degrees, applied after
		// facing the camera.
		d.kaiten=Random.Range(0,randhoukou);
		d.spd=Random.Range(sette[typo].spd,sette[typo].spd*1.5f);
		d.life=sette[typo].life;d.grav_plus=sette[typo].grav_plus;
		d.grav_now=Random.Range(sette[typo].grav_now,sette[typo].grav_now*1.2f);
		d.enddestroy=sette[typo].enddestroy;
		d.sprren.sprite=sette[typo].sprs[0];
		d.sprgrd=Random.Range(sette[typo].animspd,sette[typo].animspd*1.2f);
		d.gam.transform.localScale=new Vector3(sette[typo].scl,sette[typo].scl,sette[typo].scl)*5;
		this.dusts.Add(d);
	}

	void runeff(int i){
		int typo=dusts[i].charatype;
		Vector3 velo=Vector3.zero;
		Vector3 finalpos=dusts[i].pos;
		// The spawn yaw in degrees maps to the x/z plane from +X: a direction of 90 gives a
		// velocity of (0,0,spd) before gravity is added to y.
		float rad=Mathf.PI/180*dusts[i].direction;
		velo.x=Mathf.Cos(rad);velo.z=Mathf.Sin(rad);
		velo*=dusts[i].spd;
		dusts[i].life-=this.tdd;
		dusts[i].sprgrd-=tdd;if(dusts[i].sprgrd<0){
			dusts[i].sprflame++;dusts[i].sprgrd=this.sette[typo].animspd;
			// The frame index is clamped to the last sprite, so the animation holds on its final
			// frame until the particle dies.
			int koma=Mathf.Min(dusts[i].sprflame,this.sette[typo].sprs.Length-1);
			dusts[i].sprren.sprite=this.sette[typo].sprs[koma];
		}
		if(dusts[i].life<0){dusts[i].sct=5000;}
		dusts[i].grav_now-=dusts[i].grav_plus*this.tdd;
		velo.y+=dusts[i].grav_now;
		finalpos+=velo*this.tdd;
		dusts[i].pos=finalpos;
		dusts[i].gam.transform.position=finalpos;
		Vector3 watashi=Camera.main.transform.position-finalpos;
		dusts[i].gam.transform.rotation=Quaternion.LookRotation(watashi);
		dusts[i].gam.transform.Rotate(0,0,dusts[i].kaiten);
		if(dusts[i].sct==5000){dusts[i].dead=true;}
	}
	void itemslist_run()
	{
		if(this.dusts.Count<=0){return;}
		for(int i=0;i<this.dusts.Count;i++){
			runeff(i);
		}
		for(int i=0;i<this.dusts.Count;i++){
			if(this.dusts[i].dead){Destroy(this.dusts[i].gam);this.dusts.RemoveAt(i);}
		}
	}
}
/// <summary>
/// Per-type particle settings, indexed by the type passed to emiteff.
/// </summary>
[System.Serializable]
public class items_settei2{
public Sprite[]sprs;
public string descript=string.Empty;
public float animspd=0.05f;
public float life=0.1f;
public float spd=3.0f;
public float scl=1.0f;
public float grav_now=0f;
public float grav_plus=0f;
public bool enddestroy=false;
}
public class item_dusts_koes2:Object{
public GameObject gam;
public Vector3 tgtpos=Vector3.zero;
public Vector3 pos=Vector3.zero;
public float spd;
public float direction;
public float kaiten;
public int sct;
public float grd;
public int charatype=0;
public float life=5;
public float scl=1;
public float grav_now=0;
public float grav_plus=0;
public SpriteRenderer sprren;
public float sprgrd=0;
public int sprflame=0;
public bool dead=false;
public bool enddestroy=false;
}
