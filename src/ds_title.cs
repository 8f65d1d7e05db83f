/*
 * The title screen. Update runs the settings menu opened with key b; FixedUpdate waits waitforgo
 * steps, then starts a normal game on key z, or, with hottokutoauto set, starts gametype 1 with
 * 200 life after 900 idle steps. Starting spawns cur and fades the music; 45 steps later it resets
 * score, time and stage and loads scene nextlevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ds_title : MonoBehaviour {
	public ud_god godde;
	private int grd=0;
	private int sct=0;
	public ud_sound[] snd;
	public GameObject cur;
	public ds_suuji scoresuuji;
	public ds_suuji highsuuji;
	public int waitforgo=15;
	public int nextlevel=1;
	public ud_sound msc;
	public bool hottokutoauto=false;
	public ud_pausemenu pausemenu;
	void Start () {
		godde=GameObject.Find("god").GetComponent<ud_god>();
		Cursor.lockState=CursorLockMode.None;
		if(scoresuuji!=null){scoresuuji.suuji_all=godde.imascore;}
		if(highsuuji!=null){highsuuji.suuji_all=godde.takaiscore;}
	}
	// The title settings are run from here, their owner; grd is held at 0 while they are open, so
	// the key that closes them does not start the game (the waitforgo guard).
	void Update () {
		if(pausemenu==null){return;}
		if(godde.keyb==1 && pausemenu.settingnowstate==0){pausemenu.openmenu(4);}
		pausemenu.run();
		// Any state of 10 or more is put back to 0 here, so from then on the menu counts as closed
		// and grd counts up again.
		if(pausemenu.settingnowstate>=10){pausemenu.settingnowstate=0;}
		if(pausemenu.settingnowstate!=0){this.grd=0;}
	}
	void FixedUpdate () {
		this.grd++;
		if(this.sct==0 && grd>waitforgo){
			if(godde.keyz>=1){
				this.sct=1;this.grd=0;
				godde.gametype=0;godde.weapontype=0;godde.firstlife=100;
				if(cur!=null){
					Instantiate(cur,Vector3.zero,Quaternion.identity);
				}
				if(snd[0]!=null){snd[0].sndplay(Vector3.zero);}
				if(msc!=null){msc.fadeout=true;}
			}
			if(this.hottokutoauto && this.grd>=900){
				godde.gametype=1;godde.firstlife=200;
				if(cur!=null){
					Instantiate(cur,Vector3.zero,Quaternion.identity);
				}
				this.sct=1;this.grd=0;
				if(msc!=null){msc.fadeout=true;}
			}
		}
		if(this.sct==1 && grd>45){
			godde.imascore=0;godde.nowtime=0;godde.nowstage=0;
			SceneManager.LoadScene(nextlevel);
		}
	}
}
