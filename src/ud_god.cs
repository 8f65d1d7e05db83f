/*
 * Keeps one persistent game-wide object that survives scene loads and holds the run state (score,
 * lives, stage, mode), the per-frame input counters and the saved UserData. Awake keeps the first
 * instance and destroys later copies, then Start loads the XML save file into myData. Each Update
 * counts play time, reads the camera size, turns axes, buttons, touch and mouse into counters and
 * angles (or random ones in mode 5), and pushes overlapping characters apart. Score and ranking
 * calls change myData, and lets_data_save serializes the whole UserData and rewrites the file in
 * one go.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// Root object given to XmlSerializer; everything that is saved hangs off _iUser.
/// </summary>
[Serializable]
public class UserData
{
	[Serializable]
	public class playerstoredata
	{	
		public string name = "mof";
		public long score = 0;
		public int phase = 0;
		public string nichiji = string.Empty;
		public int type = 0;
		public int stage = 0;
		public int date_year = 2016;
		public int date_month = 6;
		public int date_day = 24;
		public int date_hour = 21;
		public int date_minute = 30;
		public int date_second = 19;
	}

	[Serializable]
	public class DemoData
	{
		public long over_highscore = 0;
		public int clearflag = 0;
		/// <summary>
		/// getinput reads slots 0 to 4 of both arrays every frame, pairing a joystick button number
		/// (appended to "Fire") with a keyboard key name, so each array needs at least five
		/// entries; they have no initializer here.
		/// </summary>
		public int[] keyznum;
		public string[] keyzstr;
		/// <summary>
		/// These multiply only the joystick and POV axes, not the keyboard axis; 1 leaves them
		/// unchanged and -1 inverts them.
		/// </summary>
		public int yokohanten = 1;
		public int tatehanten = 1;
		public int levertype = 0;
		public float leverasobi = 0.75f;
		public bool joydisable = false;
		public int deathtime = 0;
		public int mouse_movetype = 0;
		public int stageavailable = 0;	//0は未解放
		public bool screen_fulled = false;
		public int kidounum = 0;
		public int kunshou_hard = 0;
		public int kunshou_easy = 0;
		public int kunshou_death = 0;		
		public float music_snd_vol = 1.0f;
		public float sound_snd_vol = 1.0f;
		public string jiki3_ok = "none";
		public string jiki4_ok = "none";
		public string jiki5_ok = "none";

		/// <summary>
		/// Play-time clock advanced by count_thetime; seconds carry into minutes at 60, minutes
		/// into hours at 60, and hours into days at 24.
		/// </summary>
		public float k_second = 0;
		public int k_minute = 0;
		public int k_hour = 0;
		public int k_day = 0;

		public bool no_continue_enabled = false;

		/// <summary>
		/// Countdown in seconds: 30 * 60 = 1800, which count_thecredit uses again when it resets
		/// the timer.
		/// </summary>
		public float credit_increase_time = 30 * 60;
		public int creditnum = 1;

		/// <summary>
		/// Each ranking is five parallel arrays, where index i across them forms one entry;
		/// pushranking keeps the scores in descending order and shifts all five together, so the
		/// arrays of one set must be the same length.
		/// </summary>
		public long[] rankscore;
		public int[] ranktype;
		public string[] rankname;
		public string[] ranknichiji;
		public string[] rankstage;

		public long[] rankscore_easy;
		public int[] ranktype_easy;
		public string[] rankname_easy;
		public string[] ranknichiji_easy;
		public string[] rankstage_easy;

		public long[] rankscore_death;
		public int[] ranktype_death;
		public string[] rankname_death;
		public string[] ranknichiji_death;
		public string[] rankstage_death;

		public long[] rankscore_endless;
		public int[] ranktype_endless;
		public string[] rankname_endless;
		public string[] ranknichiji_endless;
		public string[] rankstage_endless;

	}

	/// <summary>
	/// Update, getinput and the save code read myData._iUser directly, so it must be loaded before
	/// the first Update; Unity runs Start, and with it lets_data_load, before that.
	/// </summary>
	public DemoData _iUser;
}

/// <summary>
/// dedupli finds copies by the "god" tag, so the object must carry that tag for duplicates to be
/// found.
/// </summary>
public class ud_god : MonoBehaviour 
{
	public int nowcredit = 2;
	public int nowstage = 0;
	public float nowtime = 0;
	public int itemcnt = 0;
	public int firstlife = 100;

	public bool	imborn = false;
	public int imascore = 0;

	public int takaiscore = 0;
	public long now_score = 0;
	/// <summary>
	/// Score still needed for the next extra life; Awake loads it from nextextend_first, and
	/// getscore reloads it from nextextend_second after each extend.
	/// </summary>
	public long extendmade = 300000;
	public long nextextend_first = 300000;
	public long nextextend_second = 500000;
	/// <summary>
	/// getscore raises this only while it is below 5, so extends stop at 5.
	/// </summary>
	public int zanki = 2;
	/// <summary>
	/// Read by pushranking; the stage is stored from 0 and shown as "DAY n+1".
	/// </summary>
	public long record_score = 0;
	public int record_stage = 0;
	public bool be_continued = false;
	public bool be_damaged = false;

	public int gameflowtype = 0;
	public int weapontype = 0;  //武器のタイプ
	public int bomb = 0;        //ボム所持数
	public int jikitype = 0;    //機体のタイプ
	public int powerup_level = 1;    //パワーアップレベル
	public int gametype = 0;    //0はメインゲーム,5は自動操作
	public int nannidotype = 0;	//0は普通,1はイージー,2はデス

	public bool  seihin_ba_n = false;

	public UnityEngine.Vector3 gamensize = new Vector3(1280, 720, 0);

	public bool smafo = false;

	/// <summary>
	/// Signed hold counters: positive is frames held right or up, negative is frames held left or
	/// down, and 0 is neutral; reversing direction restarts the count at ±1.
	/// </summary>
	public int keyright = 0;
	public int keyup = 0;
	/// <summary>
	/// Frames each mapped button has been held, 0 when released, so a value of 1 marks the frame it
	/// was pressed.
	/// </summary>
	public int keyz = 0;
	public int keyx = 0;
	public int keyc = 0;
	public int keyv = 0;
	public int keyb = 0;

	/// <summary>
	/// Unit vector from the axes, or the raw touch delta; leverdir_float is an angle in degrees in
	/// 45-degree steps that keeps its last value when the lever is neutral.
	/// </summary>
	public UnityEngine.Vector3 leverdir = new Vector3(0, 0, 0);
	public float leverdir_float = 0;
	public int ranking_kirikae = 0;

	//mouse
	public UnityEngine.Vector3 mouseposition = new Vector3(0, 0, 0);
	public UnityEngine.Vector3 mouseposition_hosei = new Vector3(0, 0, 0);
	public UnityEngine.Vector3 mouseposition_percent = new Vector3(0, 0, 0);
	public UnityEngine.Vector3 mouseposition_percent_oneone = new Vector3(0, 0, 0);
	public UnityEngine.Vector3 mouseposition_zeroz = new Vector3(0, 0, 0);
	public string keyz_st = string.Empty;
	/// <summary>
	/// dashing_yoko counts frames of an active horizontal dash; dashing_yoko_yoin is a 0.5-second
	/// timer that starts when the dash ends.
	/// </summary>
	public int dashing_yoko = 0;
	public float dashing_yoko_yoin = 0;

	/// <summary>
	/// Only x is used, as a double-tap detector that decays over time; see the dash block in
	/// getinput.
	/// </summary>
	private UnityEngine.Vector3 dashnyuryoku = new Vector3(0, 0, 0);
	
	public bool ura_stage0 = false;
	public bool ura_stage1 = false;
	public bool ura_stage2 = false;
	public bool ura_stage3 = false;
	public bool ura_stage4 = false;
	public bool ura_stage5 = false;
	public bool ura_stage6 = false;

	/// <summary>
	/// Seconds left before autoplay picks a new direction (autolever) or new button states
	/// (autobutton).
	/// </summary>
	private float autolever = 0.2f;
	private float autobutton = 0.2f;
	private int autoz = 0;
	private int autox = 0;
	private UnityEngine.Vector3 keyer = new UnityEngine.Vector3(0, 0, 0);

	public bool count_playtime = true;
	/// <summary>
	/// Makes sure the launch is counted and saved only once per object.
	/// </summary>
	private bool kidousita = false;

	private bool nowscreenfulled = false;

	public int nowtekicnt = 0;
	public bool 	nowdebug = false;

	private bool oncee = true;

	public bool webver = false;

	public UserData myData = null;

	private string _FileLocation;
    public string _FileName;

	private string _data;

	/// <summary>
	/// Only count_thecredit sets this and nothing in the class clears it, so one instance grants at
	/// most one timed credit.
	/// </summary>
	private bool credit_fuetakana = false;

	void Awake()
	{
		// The object is made persistent before dedupli runs; a duplicate that destroys itself
		// there is still removed, because Destroy takes effect at the end of the frame.
		GameObject.DontDestroyOnLoad(this.gameObject);
		dedupli();
		getgamensiz();
		extendmade = nextextend_first;
	}

	// Use this for initialization
	void Start () 
	{ 
		// CreateXML and LoadXML join this folder with _FileName, so it must be set before the
		// first load.
		_FileLocation = Application.dataPath;
		lets_data_load();
	}

	/// <summary>
	/// A newer copy finds an older object whose imborn is already true and destroys itself; the
	/// first object finds none, because its own flag is still false, and then marks itself.
	/// </summary>
	private void dedupli()
	{
		GameObject[] kk = GameObject.FindGameObjectsWithTag("god");

		bool kaburi = false;

		for(int i = 0; i < kk.Length; i++)
		{
			if(kk[i].GetComponent<ud_god>().imborn)
			{
				kaburi = true;
			}
		}

		if(kaburi)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			this.imborn = true;
		}
	}

	public void getinput()
	{

		float X = 0;
		float Y = 0;
		// With joydisable set, X and Y stay 0, so the keyboard axes are ignored as well.
		if(myData._iUser.joydisable == false)
		{
			X = Input.GetAxisRaw("Horizontal") + (Input.GetAxisRaw("Horizontal_joy") + Input.GetAxisRaw("Horizontal_pov")) * myData._iUser.yokohanten;
			Y = Input.GetAxisRaw("Vertical") + (Input.GetAxisRaw("Vertical_joy") + Input.GetAxisRaw("Vertical_pov")) * myData._iUser.tatehanten;
		}

		UnityEngine.Vector2 jj = new Vector2(X, Y);
		float kk = 0.1f;

		// Dead zone: a squared length below 0.1 (length about 0.316) counts as neutral; for
		// example (0.2, 0.2) gives 0.08 and is cleared.
		if(jj.sqrMagnitude < kk)
		{
			X = 0;
			Y = 0;
		}

		if(X > 0)
		{
			if(keyright < 0)
			{
				keyright = 0;
			}

			keyright++;
		}

		if(X < 0)
		{
			if(keyright > 0)
			{
				keyright = 0;
			}

			keyright--;
		}

		if(X == 0)
		{
			keyright = 0;
		}	

		if(Y > 0)
		{
			if(keyup < 0)
			{
				keyup= 0;
			}

			keyup++;
		}

		if(Y < 0)
		{
			if(keyup > 0)
			{
				keyup = 0;
			}

			keyup--;
		}

		if(Y == 0)
		{
			keyup= 0;
		}	

		// On the first frame of a right press, x starts at 0.5; a second tap while x is still
		// positive sets it to 100, which starts a dash. Left works the same way with negative
		// values.
		if(keyright == 1)	//DASH
		{
			if(dashnyuryoku.x > 0)
			{
				dashnyuryoku.x = 100;
			}

			if(dashnyuryoku.x == 0)
			{
				dashnyuryoku.x = 0.5f;
			}

		}

		if(keyright == -1)	//DASH
		{
			if(dashnyuryoku.x < 0)
			{
				dashnyuryoku.x= -100;
			}

			if(dashnyuryoku.x == 0)
			{
				dashnyuryoku.x= -0.5f;
			}
		}

		// Shortens the vector by deltaTime each second of time: 0.5 falls to 0.1 after about 0.4 s
		// and is then cleared, so a second tap must come within that window; 100 stays above 10
		// for about 90 s.
		dashnyuryoku -= (dashnyuryoku.normalized * Time.deltaTime);

		if(dashnyuryoku.sqrMagnitude < 0.01f)
		{
			dashnyuryoku = Vector3.zero;
		}

		if(Mathf.Abs(dashnyuryoku.x) > 10)
		{
			dashing_yoko++;
		}

		// Letting go of the lever ends the dash, clears the detector and starts the 0.5 s
		// after-dash timer.
		if(keyright == 0 && dashing_yoko > 0)
		{
			dashing_yoko = 0;
			dashnyuryoku = Vector3.zero;
			dashing_yoko_yoin = 0.5f;
		}

		if(dashing_yoko_yoin > 0)
		{
			dashing_yoko_yoin -= Time.deltaTime;

			if(dashing_yoko_yoin < 0)
			{
				dashing_yoko_yoin = 0;
			}

		}

		//=========光弾発射=========

		int keyslot = 0;

		// In mode 5, slots 0 and 1 (keyz and keyx) are left for autoplay to set; slots 2 to 4 are
		// read from the devices in every mode.
		if(gametype != 5)
		{
			keyslot= 0;
			// A slot counts as held if either its "Fire" plus number button or its named key is
			// down; both names must exist in Unity's input setup.
			if(Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) || Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyz++;
			}
			if(!Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) && !Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyz = 0;
			}

			keyslot= 1;
			if(Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) || Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyx++;
			}
			if(!Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) && !Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyx = 0;
			}

		}

			keyslot= 2;
			if(Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) || Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyc++;
			}
			if(!Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) && !Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyc = 0;
			}

			keyslot= 3;
			if(Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) || Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyv++;
			}
			if(!Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) && !Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyv = 0;
			}

			keyslot= 4;
			if(Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) || Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyb++;
			}
			if(!Input.GetButton("Fire" + myData._iUser.keyznum[keyslot].ToString()) && !Input.GetKey(myData._iUser.keyzstr[keyslot]))
			{
				keyb = 0;
			}

		//===========================

		leverdir = new UnityEngine.Vector3(X, Y, 0).normalized;

		// A moving first touch replaces leverdir with half its frame delta, which is not
		// normalized, so its length grows with the swipe speed.
		if(smafo == true)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					
					leverdir = Input.GetTouch(0).deltaPosition * 0.5f;
					leverdir.z = 0;
				}
			}			
		}

		// x>0 gives 0, 45 or -45; x<0 gives 180, 135 or -135; x==0 gives 90 for up and 270, not
		// -90, for down.
		if(leverdir.x > 0)
		{
			leverdir_float = 0;
			if(leverdir.y > 0)
			{
				leverdir_float = 45;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = -45;
			}
		}

		if(leverdir.x < 0)
		{
			leverdir_float = 180;
			if(leverdir.y > 0)
			{
				leverdir_float = 135;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = -135;
			}
		}

		if(leverdir.x == 0)
		{
			if(leverdir.y > 0)
			{
				leverdir_float = 90;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = 270;
			}
		}

		// autoplay runs after the device reads, so it overwrites keyright, keyup, keyz, keyx and
		// leverdir for this frame.
		if(gametype == 5)
		{
			autoplay();
		}
	}

	//==========================================================================================
	//==========================================================================================

	private void autoplay()
	{
		// Both timers count down in seconds; when one goes below zero, it gets a new random
		// length.
		autolever -= Time.deltaTime;
		autobutton -= Time.deltaTime;

		if((autobutton) < 0)
		{
			// autoz is 0 to 4, so Z is held for four of five picks; autox of 1 holds X, 0 releases
			// it, and 2 or 3 leave keyx unchanged.
			autoz = UnityEngine.Random.Range(0, 5);
			autox = UnityEngine.Random.Range(0, 4);
			autobutton = UnityEngine.Random.Range(0.05f, 1.0f);
		}
		
		if(autolever < 0)
		{
			// The integer Range excludes its upper bound, so each axis becomes -1, 0 or 1.
			keyer.x = UnityEngine.Random.Range(0, 3) - 1; 
			keyer.y = UnityEngine.Random.Range(0, 3) - 1; 
			autolever = UnityEngine.Random.Range(0.08f, 0.5f);
		}
		
		if(keyer.x > 0)
		{
			keyright++;
		}

		if(keyer.x < 0)
		{
			keyright--;
		}

		if(keyer.x == 0)
		{
			keyright = 0;
		}

		if(keyer.y > 0)
		{
			keyup++;
		}

		if(keyer.y < 0)
		{
			keyup--;
		}

		if(keyer.y == 0)
		{
			keyup = 0;
		}
		
		if(autoz > 0)
		{
			keyz++;
		}

		if(autoz == 0)
		{
			keyz = 0;
		}
		
		if(autox == 1)
		{
			keyx++;
		}
		
		if(autox == 0)
		{
			keyx = 0;
		}
		
		leverdir = keyer.normalized;
		
		if(leverdir.x > 0)
		{
			leverdir_float = 0;
			if(leverdir.y > 0)
			{
				leverdir_float = 45;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = -45;
			}
		}

		if(leverdir.x < 0)
		{
			leverdir_float = 180;
			if(leverdir.y > 0)
			{
				leverdir_float = 135;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = -135;
			}
		}

		if(leverdir.x == 0)
		{
			if(leverdir.y > 0)
			{
				leverdir_float = 90;
			}
			if(leverdir.y < 0)
			{
				leverdir_float = 270;
			}
		}
		
	}
	
	//==========================================================================================
	//==========================================================================================	

	private void getmouse()
	{
		mouseposition = Input.mousePosition;

		mouseposition.z = 0;

		// Example: on a 1280-wide screen, x 960 gives 0.75, and then 0.5 after the next line.
		mouseposition_percent.x = mouseposition.x / Screen.width;
		mouseposition_percent.y = mouseposition.y / Screen.height;
		
		
		// From -1 at the left or bottom edge to 1 at the right or top.
		mouseposition_percent_oneone = (mouseposition_percent - new Vector3(0.5f, 0.5f, 0)) * 2;
		
	}

	/// <summary>
	/// If there is no main camera, the last known size is kept.
	/// </summary>
	private void getgamensiz()
	{
		if(Camera.main == null)
		{
			return;
		}

		gamensize = new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0);
	}

	private void run()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if(count_playtime)
		{
			// The first frame with counting on adds one launch and saves at once.
			if(kidousita == false)
			{
				kidousita = true;
				myData._iUser.kidounum++;
				lets_data_save();
			}
			
			count_thetime();
		}

		// Order each frame: screen size, then input, then mouse, then the overlap push.
		getgamensiz();
		getinput();
		getmouse();
		
		kasanari_yoke2();
		setfullscreened();
	}

	private void setfullscreened()
	{
	}

	private void kasanari_yoke()
	{
		UnityEngine.Object[] dd = FindObjectsOfType(typeof(ud_chara));
		ud_chara[] charas = dd as ud_chara[];

		nowtekicnt = 0;
		
		for(int i = 0; i < charas.Length;i++)
		{
			if(charas[i].kasanari_pushed == false)
			{
				continue;
			}

			nowtekicnt++;
			charas[i].kasanari_pushvec = Vector3.zero;
		}

		for(int i = 0; i < charas.Length;i++)
		{
			if(charas[i].kasanari_pushed == false)
			{
				continue;
			}

			for(int j = charas.Length - 1;j > 1;j--)
			{
				if(i == j)
				{
					continue;
				}

				if(charas[j].kasanari_pushed == false)
				{
					continue;
				}
				
				UnityEngine.Vector3 dd_vec = charas[j].transform.position - charas[i].transform.position;
				
				float kk_float = dd_vec.magnitude;
				
				float ff_float = charas[i].kasanari_length + charas[j].kasanari_length;
				
				if(kk_float < ff_float && charas[j].kasanari_strengs <= charas[i].kasanari_strengs)
				{
					charas[j].kasanari_pushvec += dd_vec.normalized * 12;
				}
			}
		}
	}

	/// <summary>
	/// Extend counter: extendmade counts down to the next extra life. Example: extendmade 300000,
	/// sco 350000 gives nokori -50000, so the next threshold becomes 500000 - 50000 = 450000. At most
	/// one life per call, however large sco is. Returns true only when a life was actually granted.
	/// </summary>
	public bool getscore(long sco)
	{
		bool fueta = false;

		now_score += sco;

		long nokori = extendmade - sco;

		extendmade -= sco;

		// The threshold is reloaded even at 5 lives, so a life missed at the cap is not made up
		// later.
		if(nokori <= 0)
		{
			if(zanki < 5)
			{
				fueta = true;
				zanki++;
			}

			extendmade = nextextend_second;
			extendmade += nokori;	//昔仕様
		}

		return fueta;
	}

	/// <summary>
	/// Only raises the stored high score, never lowers it.
	/// </summary>
	public void highscore_hannei()
	{
		if(now_score > myData._iUser.over_highscore)
		{
			myData._iUser.over_highscore = now_score;
		}
	}

	/// <summary>
	/// Counts pushable characters into nowtekicnt, then checks each ordered pair where both are
	/// pushable and sct is at most 5000. When the centres are closer than the two kasanari_length
	/// values added together and j is no stronger than i, j's push is set to three times the offset
	/// from i. Assignment means the last i in array order wins, and j's that do not overlap keep
	/// their earlier pushvec.
	/// </summary>
	private void kasanari_yoke2()
	{
		UnityEngine.Object[] dd = FindObjectsOfType(typeof(ud_basic));
		ud_basic[] charas = dd as ud_basic[];

		nowtekicnt = 0;
		
		for(int i = 0; i < charas.Length;i++)
		{
			if(charas[i].chr.kasanari_pushed == false)
			{
				continue;
			}

			nowtekicnt++;
		}

		for(int i = 0; i < charas.Length;i++)
		{
			if(charas[i].chr.kasanari_pushed == false)
			{
				continue;
			}

			for(int j = 0;j < charas.Length;j++)
			{
				if(i == j)
				{
					continue;
				}

				if(charas[j].chr.kasanari_pushed == false)
				{
					continue;
				}

				if(charas[i].chr.sct > 5000)
				{
					continue;
				}

				if(charas[j].chr.sct > 5000)
				{
					continue;
				}

				UnityEngine.Vector3 dd_vec = charas[j].transform.position - charas[i].transform.position;
				
				float kk_float = dd_vec.magnitude;
				
				float ff_float = charas[i].chr.kasanari_length + charas[j].chr.kasanari_length;

				// y is cleared after the distance is taken, so the overlap test uses the 3D
				// distance but the push is horizontal only.
				dd_vec.y = 0;

				if(kk_float < ff_float && charas[j].chr.kasanari_strengs <= charas[i].chr.kasanari_strengs)
				{
					charas[j].chr.kasanari_pushvec = dd_vec * 3;
				}
			}
		}
	}

	//=========セーブロード================
	//=========セーブロード================
	//=========セーブロード================
	//=========セーブロード================

	public void lets_data_save(bool highscore_write = false)
	{
		// When webver is set, save, load and reset all return without doing anything.
		if(webver == true)
		{
			return;
		}


		// When asked, folds the current score into over_highscore before writing.
		if(highscore_write == true)
		{
			highscore_hannei();
		}

		_data = SerializeObject(myData);
		
		CreateXML();

		Debug.Log(_data);
	}
	
	public void lets_data_load()
	{
		if(webver == true)
		{
			return;
		}
		
		// File.OpenText throws if the file is missing; an empty file leaves myData as it was.
		LoadXML();
		
		if (_data != string.Empty)
		{
			myData = (UserData)DeserializeObject(_data);
		}
	}	
	
	public void lets_data_reset()
	{
		if(webver == true)
		{
			return;
		}

		// Only these fields are reset; rankings, key bindings and jiki flags stay. Volumes become
		// 0.6 and 0.8, and credits become 0, not the field defaults.
		myData._iUser.creditnum = 0;
		myData._iUser.credit_increase_time = 30 * 60;

		myData._iUser.deathtime = 0;
		myData._iUser.joydisable = false;
		myData._iUser.clearflag = 0;
		myData._iUser.kidounum = 0;
		myData._iUser.k_day = 0;
		myData._iUser.k_hour = 0;
		myData._iUser.k_minute = 0;
		myData._iUser.k_second = 0;
		myData._iUser.leverasobi = 0.75f;


		myData._iUser.mouse_movetype = 0;
		myData._iUser.music_snd_vol = 0.6f;
		myData._iUser.over_highscore = 0;
		myData._iUser.sound_snd_vol = 0.8f;
		myData._iUser.stageavailable = 0;

		myData._iUser.tatehanten = 1;
		myData._iUser.yokohanten = 1;


		lets_data_save();
	} 

	/// <summary>
	/// Example: the timer starts at 1800 and loses each frame's time; once it drops below 0, it is
	/// reset to 1800 and one credit is added. After that the flag blocks further credits, and the
	/// timer keeps counting down.
	/// </summary>
	public void count_thecredit()
	{
		myData._iUser.credit_increase_time -= Time.deltaTime;

		if(myData._iUser.credit_increase_time < 0 && credit_fuetakana == false)
		{
			myData._iUser.credit_increase_time = 30 * 60;
			myData._iUser.creditnum++;
			credit_fuetakana = true;
		}
		
	}

	/// <summary>
	/// Each carry sets the smaller unit to 0, so a fraction of a second past 60 is dropped, and
	/// each unit carries at most once per call.
	/// </summary>
	public void count_thetime()
	{
			
		myData._iUser.k_second += Time.deltaTime;

		if(myData._iUser.k_second >= 60)
		{
			myData._iUser.k_second = 0;
			myData._iUser.k_minute++;
		}

		if(myData._iUser.k_minute >= 60)
		{
			myData._iUser.k_minute = 0;
			myData._iUser.k_hour++;
		}

		if(myData._iUser.k_hour >= 24)
		{
			myData._iUser.k_hour = 0;
			myData._iUser.k_day++;
		}
	}
	
	//=========セーブロード================
	//=========セーブロード================
	//=========セーブロード================
	//=========セーブロード================
	
	void OnGUI()
	{
		// The save, load, reset and rank buttons appear only while nowdebug is set.
		if(nowdebug == false)
		{
			return;
		}

		if(GUI.Button(new Rect(10, 20, 50, 20), "SAVE"))
		{
			lets_data_save(true);
		}
		
		if(GUI.Button(new Rect(10, 50, 50, 20), "LOAD"))
		{
			lets_data_load();
		}

		if(GUI.Button(new Rect(10, 80, 50, 20), "RESET"))
		{
			lets_data_reset();
		}

		if(GUI.Button(new Rect(10, 120, 50, 20), "RANK"))
		{
			pushranking();
		}
	}

	public int pushranking()
	{
		
		// If no stored score is below record_score, juni stays 20; for tables of 20 entries or
		// fewer, nothing is written and 20 is returned.
		int juni = 20;

		// The format is year/month/day/hour:minute with no zero padding, so minute 5 is written as
		// "5".
		string nichiji = System.DateTime.Now.Year.ToString() + "/" +
					System.DateTime.Now.Month.ToString() + "/" +
					System.DateTime.Now.Day.ToString() + "/" + 
					System.DateTime.Now.Hour.ToString() + ":" + 
					System.DateTime.Now.Minute.ToString();

					   
		string stg_x = "DAY " + (record_stage + 1).ToString();

		// Only mode 0 with record_stage of 7 or more is labelled "ALL", or "NO MISS" if be_damaged
		// is false.
		if(gametype == 0 && record_stage >= 7)
		{
			stg_x = "ALL";
			
			if(be_damaged == false)
			{
				stg_x = "NO MISS";
			}
		}

		if(nannidotype == 0)
		{
		
		// Finds the first entry that is strictly lower, so an equal score ranks below the older
		// one.
		for(int i = 0;i < myData._iUser.rankscore.Length;i++)
		{
			if(myData._iUser.rankscore[i] < record_score)
			{
				juni = i;
				break;
			}
		}

		
		
		// Shifts from the bottom upward; for example, with 10 entries and juni 3, entries 3 to 8
		// move to 4 to 9 and the old entry 9 is lost.
		for(int i = myData._iUser.rankscore.Length-1;i > 0;i--)
		{
			if(i <= juni)
			{
				continue;
			}

			myData._iUser.rankscore[i] = myData._iUser.rankscore[i-1];
			myData._iUser.ranktype[i] = myData._iUser.ranktype[i-1];
			myData._iUser.rankstage[i] = myData._iUser.rankstage[i-1];
			myData._iUser.rankname[i] = myData._iUser.rankname[i-1];
			myData._iUser.ranknichiji[i] = myData._iUser.ranknichiji[i-1];
		}
		
		if(juni < myData._iUser.rankscore.Length)
		{
		
			myData._iUser.rankscore[juni] = record_score;
			myData._iUser.ranktype[juni] = jikitype;
			myData._iUser.rankname[juni] = "NON";
			myData._iUser.rankstage[juni] = stg_x;
			myData._iUser.ranknichiji[juni] = nichiji;
		}

		}

		//==============================================

		if(nannidotype == 1)
		{
		
		for(int i = 0;i < myData._iUser.rankscore_easy.Length;i++)
		{
			if(myData._iUser.rankscore_easy[i] < record_score)
			{
				juni = i;
				break;
			}
		}

		
		
		// The bound uses rankname_easy, which relies on the easy arrays being the same length.
		for(int i = myData._iUser.rankname_easy.Length-1;i > 0;i--)
		{
			if(i <= juni)
			{
				continue;
			}

			myData._iUser.rankscore_easy[i] = myData._iUser.rankscore_easy[i-1];
			myData._iUser.ranktype_easy[i] = myData._iUser.ranktype_easy[i-1];
			myData._iUser.rankname_easy[i] = myData._iUser.rankname_easy[i-1];
			myData._iUser.rankstage_easy[i] = myData._iUser.rankstage_easy[i-1];
			myData._iUser.ranknichiji_easy[i] = myData._iUser.ranknichiji_easy[i-1];
		}

		
		if(juni < myData._iUser.rankscore_easy.Length)
		{
			myData._iUser.rankscore_easy[juni] = record_score;
			myData._iUser.ranktype_easy[juni] = jikitype;
			myData._iUser.rankname_easy[juni] = "NON";
			myData._iUser.rankstage_easy[juni] = stg_x;
			myData._iUser.ranknichiji_easy[juni] = nichiji;
		}

		}

		//==============================================


		if(nannidotype == 2)
		{
		
		for(int i = 0;i < myData._iUser.rankscore_death.Length;i++)
		{
			if(myData._iUser.rankscore_death[i] < record_score)
			{
				juni = i;
				break;
			}
		}

		
		
		for(int i = myData._iUser.rankscore_death.Length-1;i > 0;i--)
		{
			if(i <= juni)
			{
				continue;
			}

			myData._iUser.rankscore_death[i] = myData._iUser.rankscore_death[i-1];
			myData._iUser.ranktype_death[i] = myData._iUser.ranktype_death[i-1];
			myData._iUser.rankname_death[i] = myData._iUser.rankname_death[i-1];
			myData._iUser.rankstage_death[i] = myData._iUser.rankstage_death[i-1];
			myData._iUser.ranknichiji_death[i] = myData._iUser.ranknichiji_death[i-1];
		}

		
		if(juni < myData._iUser.rankscore_death.Length)
		{
			myData._iUser.rankscore_death[juni] = record_score;
			myData._iUser.ranktype_death[juni] = jikitype;
			myData._iUser.rankname_death[juni] = "NON";
			myData._iUser.rankstage_death[juni] = stg_x;
			myData._iUser.ranknichiji_death[juni] = nichiji;
		}

		}

		// The returned rank is from 0; nannidotype values other than 0, 1 and 2 change nothing and
		// return 20.
		return juni;
	}

	//=========save==============
	//=========save==============
	//=========save==============

	string UTF8ByteArrayToString(byte[] characters) 
	{      
		UTF8Encoding encoding = new UTF8Encoding();     
		string constructedString = encoding.GetString(characters);      
		return (constructedString); 
	}

	byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	//Serialize an object into an XML string
	string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();

		// The serializer is built for UserData, so pObject must be a UserData.
		XmlSerializer xs = new XmlSerializer(typeof(UserData)); 
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8); 
		xs.Serialize(xmlTextWriter, pObject); 

		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}

	//Reconstruct an object from an XML string
	object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// With DTDs prohibited and no resolver, a file that contains a DOCTYPE fails to load with
		// an exception rather than being expanded.
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, readerSettings));
	}
		 /// <summary>
		 /// Deletes any existing file and writes _data as new text, so the file holds only the
		 /// latest save.
		 /// </summary>
		 void CreateXML()
		 {	  
		  StreamWriter writer;
		  FileInfo t = new FileInfo(_FileLocation+ "\\"+ _FileName); 
		  if(!t.Exists)
		  {
		   writer = t.CreateText();
		  }
		  else
		  {
		   t.Delete();
		   writer = t.CreateText();
		  }   
		   
		  writer.Write(_data);
		  writer.Close();
		  Debug.Log("File written.");
		 }

	 void LoadXML()
	 {
		  // Reads the whole file into _data, which lets_data_load then deserializes.
		  StreamReader r = File.OpenText(_FileLocation+ "\\"+ _FileName); 
		  _data = r.ReadToEnd();
		  r.Close();
		  Debug.Log("File Read");
	 }
}	
