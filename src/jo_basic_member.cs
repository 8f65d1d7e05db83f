/*
 * Serializable bundle of per-character state fields with defaults; it has no methods, so any
 * behaviour comes from code that reads and writes these fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class jo_basic_member {
	/// <summary>
	/// The array starts with two slots, and each stays null until it is assigned.
	/// </summary>
	public GameObject[] heroes=new GameObject[2];
	/// <summary>
	/// Starts at -1, an index outside any array.
	/// </summary>
	public int hero_nownearest=-1;
	public float life=100;
	public float spd;
	public float nearesthero_kyori_sq=99999f;
	public int nearesthero_docchi=1;// 1または-1(右:1,左:-1)
	public string objtype;
	public int kasanari_strengs=1;
	public float kasanari_length=0.5f;
	public Vector3 kasanari_pushvec=Vector3.zero;

	public Transform[] pos_t;
	public GameObject[] pass_prefab;
	public Animator[] anim;
	public ud_animstate[] animst;
	public int sct=0;//スクリプト実行カウント
	public float grd;//地上
	/// <summary>
	/// Ten flags that all start false.
	/// </summary>
	public bool[] dand=new bool[10];
	public bool fall_and_land=false;
	public bool grav_ity_on;
	public float grav_add=40f;
	public float grav_jump=20f;
	public float grav_now=0f;

	public CharacterController chrcon;
	public ud_god godde;
	public int dead=0;
	public Transform nakami;
	public Transform nakami_rol;

	public Vector3 selfmoving=Vector3.zero;
	public float level_free=1f;
	public float gamennnaipos_haba=0.2f;

	/// <summary>
	/// Matches the default of life, so both start at 100.
	/// </summary>
	public float firstlife=100f;
	public float muteki=0;
	public int muki=1;//右1左-1
	public float guard=0f;

	/// <summary>
	/// Together with katudou_hanni2, the default corners span -10000 to 10000 on every axis.
	/// </summary>
	public Vector3 katudou_hanni1=new Vector3(-10000,-10000,-10000);
	public Vector3 katudou_hanni2=new Vector3(10000,10000,10000);

	public Vector3 attackeddir=Vector3.zero;
	public Vector3 attackedrol=Vector3.zero;
	public Vector3 attackedpow=Vector3.zero;

	public int aerial=0;
	public float aerialfloat=0f;
	public bool donotzerograv=false;

	public bool searchhero;
	public Vector3 nearesthero_dir;
	public Vector3 nearesthero_pos;
	public Vector3 nearesthero_possa;//相対位置

	public float damaged_lit=0;
	public float damaged_flick=0;
	public string damaged_now;
	public int damaged_now_int=0;

	public bool kasanari_pushed;
	public bool getgamennaipos;
	public bool gamennai;
	public Vector3 gamennaipos=Vector3.zero;


}
