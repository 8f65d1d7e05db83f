/*
 * Each physics step this measures the squared distance to the hero, updates a random roll, runs
 * the behaviour chosen by chara_shurui, steers the NavMeshAgent toward the hero while chaseon is
 * set, and moves the CharacterController with its own gravity. Behaviours are state machines on
 * sct, with grd counting steps since the last movesct, and they spawn gam_tr prefabs at pos_tr
 * points through emit. Hero bullets lower life; once it is below zero, a normal enemy scores and
 * is destroyed, while the boss enters its 9000 ending.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class ds_enemy :MonoBehaviour {

	//アタッチメント
	public CharacterController chrcon;
	public float spd=5;
	private float tdd=0.016f;
	private Vector3 nowpos=Vector3.zero;
	private Vector3 accel=Vector3.zero;
	public Transform[] pos_tr;
	public GameObject[]gam_tr;
	public de_hero hr;
	public float grav_now=0;
	public float grav_add=30f;
	public Animator[]anim;
	public LayerMask raymask;

	public string chara_shurui=string.Empty;
	public float life=100f;
	public int myscore=100;

	private NavMeshAgent nvv;
	private int sct=0;
	private int grd=0;
	private int deathsound=1;
	private bool chakutied=false;
	private float herokyori=9999f;

	private bool chaseon=false;
	private int wagamama=0;
	private int wagamama_grd=0;

	private bool boss_shootok=false;



	// Use this for initialization
	void Start () {
		hr=GameObject.Find("hero").GetComponent<de_hero>();
		if(chrcon!=null){
			nvv=chrcon.GetComponent<NavMeshAgent>();
		}
		// A random start between -120 and 9 staggers enemies: with grd at -100, the first 120-step
		// wait in teki_gun takes 220 steps.
		this.grd=Random.Range(-120,10);
	}

	/// <summary>
	/// A timed transition called every step: the section changes only once grd has reached grade,
	/// and grd then restarts at 0, so grade 0 switches at once.
	/// </summary>
	void movesct(int section=0,int grade=0){
		if(grd>=grade){
			sct=section;
			grd=0;
		}
	}

	void FixedUpdate () {
		this.grd++;
		// This is a squared distance, so the behaviour limits are squared too: 300 means about
		// 17.3 units.
		herokyori=(this.hr.transform.position-this.transform.position).sqrMagnitude;
		wagamama_furiwake();
		enemies_furiwake();
		if(chaseon && nvv!=null){
			nvv.SetDestination(this.hr.transform.position);
		}
		// accel is a direction in pos_tr[1]'s space; normalizing gives the full speed spd for any
		// nonzero value and no movement for zero.
		Vector3 velo=this.pos_tr[1].TransformDirection(this.accel).normalized*this.spd;
		this.grav_now-=this.grav_add*this.tdd;
		velo.y+=this.grav_now;
		chakutied=false;
		if(chrcon!=null){chrcon.Move(velo*this.tdd);
		if((chrcon.collisionFlags & CollisionFlags.Below)!=0){
			this.chakutied=true;
			if(this.grav_now<0){this.grav_now=0;}
		}
		}
		this.nowpos=this.transform.position;
		Vector3 at=this.nowpos-this.hr.pos_tr[4].position;
		at.y=0;
		// pos_tr[10] is the spawn point for gun and rocket shots and the boss's first volley, so
		// those shots start out facing the hero.
		this.pos_tr[5].rotation=Quaternion.LookRotation(at);
		at=this.hr.pos_tr[4].position-this.nowpos;
		this.pos_tr[10].rotation=Quaternion.LookRotation(at);
		// Checked after the behaviour, so chan and drum die in the same step they set life to
		// -100.
		if(this.life<0){
			if(chara_shurui=="boss" && this.sct<9000){
				movesct(9000,0);
			}
			if(chara_shurui!="boss"){
				hr.enemykilled++;
				hr.enemykilled_grd=90;
				this.emit(3,0);this.emit(4,0);this.emit(6,0);
				this.hr.scoreing(this.myscore);
				this.hr.sndmgr.playsnd(this.deathsound,this.nowpos);
				Destroy(this.chrcon.gameObject);
			}
		}
	}

	void enemies_furiwake(){
		switch(chara_shurui){
			case "gun":
				teki_gun();
				break;
			case "sword":
				teki_sword();
				break;
			case "shotgun":
				teki_gun();
				break;
			case "rocket":
				teki_rocket();
				break;
			case "chan":
				teki_chan();
				break;
			case "drum":
				teki_drum();
				break;
			case "boss":
				teki_boss();
				break;
		}
	}

	void emit(int num=0,int posnum=0,float randompos=0){
		if(gam_tr[num]==null){
			return;
		}
		if(pos_tr[posnum]==null){
			return;
		}
		if(num>=gam_tr.Length){
			return;
		}
		if(posnum>=pos_tr.Length){
			return;
		}
		Vector3 emipos=pos_tr[posnum].position;
		Quaternion emirot=pos_tr[posnum].rotation;
		emipos+=hr.randomvec3(randompos);
		Instantiate(gam_tr[num],emipos,emirot);
	}
	/// <summary>
	/// The counter reaches -1 on the first step, so a roll is taken at once; after that a new roll
	/// comes every 46 to 120 steps.
	/// </summary>
	void wagamama_furiwake(){
		wagamama_grd--;
		if(wagamama_grd==-1){
			wagamama=Random.Range(0,100);
			wagamama_grd=Random.Range(45,120);
		}
	}
	void shaberu(){}
	void teki_gun(){
		if(herokyori>=120){chaseon=true;}if(herokyori<120){chaseon=false;}
		// Strafe pick from the current roll: below 30 gives -1, 30 to 59 gives +1, and 60 or more
		// stands still.
		if(sct==0 && herokyori<300){
			accel.x=0;
			if(wagamama<60){accel.x=1;}
			if(wagamama<30){accel.x=-1;}
			movesct(10,120);
		}
		if(sct==10){
			// Section 10 is entered with grd 0 in the same call, so shots fire at grd 0, 3, … 30,
			// eleven in all, before the return to section 0.
			if(grd%3==0){
				emit(1,10,0.3f);
			}
			movesct(0,30);
		}
		if(chaseon==false && accel.sqrMagnitude<0.1f){anim[0].Play("stand");}
		if(chaseon==true || accel.sqrMagnitude>0.1f){anim[0].Play("walk");}
	}
	void teki_rocket(){
		chaseon=true;
		if(sct==0){
			accel.x=0;
			if(wagamama<60){accel.x=1;}
			if(wagamama<30){accel.x=-1;}
			movesct(10,30);
		}
		bool shoot=false;
		shoot=true;
		if(sct==10){
			if(grd==30 && shoot){
				emit(1,10,0.3f);
			}
			movesct(0,120);
		}
	}
	void teki_sword(){
		if(sct==0){
			if(grd==1){anim[0].Play("walk");}
			if(herokyori>=20){chaseon=true;}
			if(herokyori<20){chaseon=false;}
			accel.x=0;
			if(wagamama<60){accel.x=1;}
			if(wagamama<30){accel.x=-1;}
			// Within squared distance 20 the slash section starts at once; the enemy keeps chasing
			// without strafing and returns to section 0 after 90 steps.
			if(herokyori<20){movesct(100,0);}
		}
		if(sct==100){
			chaseon=true;
			accel.x=0;
			if(grd==1){
				this.hr.sndmgr.playsnd(16,this.nowpos);
				anim[0].Play("slash");}
			movesct(0,90);
		}
	}
	void teki_chan(){
		deathsound=5;
		// Once life is below 10000, it pops upward under heavier gravity, turns off gam_tr[0]'s
		// collider, and bursts on a later grounded step.
		if(sct==0 && this.life<10000){
			this.grav_now=5f;this.grav_add=50f;
			this.gam_tr[0].GetComponent<Collider>().enabled=false;
			movesct(10,0);
		}
		if(sct==10){
			if(this.chakutied){
				emit(2,0);
				this.life=-100;
			}
		}
	}
	void teki_drum(){
		deathsound=13;
		if(sct==0 && this.life<10000){
			this.gam_tr[0].GetComponent<Collider>().enabled=false;
			movesct(10,0);
		}
		// movesct with grade 0 switches inside the same call, so the drum bursts on the step it is
		// triggered.
		if(sct==10){
			emit(2,0);
			this.life=-100;
		}
	}

	void teki_boss(){
		if(sct<9000){ chaseon=true;
		if(this.life<5000){
			boss_shootok=true;
		}
		}
		if(sct==0){
			accel.x=0;
			if(wagamama<60){accel.x=1;}
			if(wagamama<30){accel.x=-1;}
			movesct(10,30);
		}
		bool shoot=false;
		shoot=true;
		if(sct==10){
			if(shoot){
				if(grd==30){emit(1,10,0.3f);}if(grd==32){emit(1,11,0.3f);}if(grd==34){emit(1,12,0.3f);}if(grd==36){emit(1,13,0.3f);}
		if(grd==38){emit(1,14,0.3f);}if(grd==40){emit(1,15,0.3f);}if(grd==42){emit(1,16,0.3f);}if(grd==44){emit(1,17,0.3f);}
			}
			movesct(20,120);
		}
		if(sct==20){
			pos_tr[20].LookAt(hr.transform.position);
			if(shoot){if(grd%3==1){
				emit(5,21,0.1f);emit(5,22,0.1f);emit(5,23,0.1f);emit(5,24,0.1f);
				emit(5,25,0.1f);emit(5,26,0.1f);emit(5,27,0.1f);}
			}
			movesct(0,120);
		}
		if(boss_shootok){
			// The ring turns 0.3 degrees per step, or 0.7 at or below 2500 life, and fires from
			// pos_tr[31] to [38] every fourth step.
			pos_tr[30].Rotate(0,0.3f,0);
			if(this.life<=2500){pos_tr[30].Rotate(0,0.4f,0);}
		if(grd%4==1){
			emit(7,31);emit(7,32);emit(7,33);emit(7,34);emit(7,35);emit(7,36);emit(7,37);emit(7,38);
		}
		// Under 2500 life the ring also fires on the steps between, twice as often.
		if(grd%4==3 && this.life<=2500){
			emit(7,31);emit(7,32);emit(7,33);emit(7,34);emit(7,35);emit(7,36);emit(7,37);emit(7,38);
		}
		}
		if(this.sct==9000){ //ボス勝利演出
			chaseon=false;
			nvv.speed=0f;
			accel=Vector3.zero;
			hr.mutekitime=9999;
			shoot=false;
			boss_shootok=false;
			// Jittering pos_tr[39] spreads the bursts, which come every 20 steps before step 120
			// and every 6 after it; at step 240, section 9001 begins.
			pos_tr[39].localPosition=new Vector3(Random.Range(-0.5f,0.5f),Random.Range(-1f,1f),Random.Range(-0.5f,0.5f));
			if(grd==1){
				this.hr.sndmgr.aud[25].fadeout=true;
				this.hr.sndmgr.aud[26].fadeout=true;
			}
			if(grd<120 && grd%20==1){
				emit(3,39);emit(4,39);emit(6,39);this.hr.sndmgr.playsnd(deathsound,this.nowpos);
			}
			if(grd>120 && grd%6==1){
				emit(3,39);emit(4,39);emit(6,39);
		this.hr.sndmgr.playsnd(deathsound,this.nowpos);
			}
			movesct(9001,240);
		}
		if(this.sct==9001 && grd==1){
			this.hr.sndmgr.playsnd(40,this.nowpos);
			emit(2,0);
			Destroy(this.gameObject);
			hr.setclear(1);
		}
	}

	void OnTriggerEnter(Collider aite){
		if(aite.tag=="bullet_hero"){
			ds_bullet b=aite.GetComponent<ds_bullet>();
			this.life-=b.atk;
			// This applies per hit, so two special hits raise the score to 25 times.
			if(b._special){myscore*=5;}
			this.hr.sndmgr.playsnd(0,this.nowpos);
		}
	}
}
