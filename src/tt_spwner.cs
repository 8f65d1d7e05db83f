/*
 * Drifts an object by movemen each frame until it enters a box around the main camera, then places
 * one prefab and destroys itself. Update moves it and calls conparepos, which checks the box, and
 * then calls spawner, which can also be called from outside with a prefab index.
 */
using UnityEngine;
using UnityEngine.UI;

public class tt_spwner : MonoBehaviour {
	public GameObject[] prefab_spwn=new GameObject[1];
	public int prefab_movepattern;
	public Transform anotherpos;
	public Transform campos;
	public Transform setko;
	public Vector3 hann_i=new Vector3(4,8,10);
	public Vector3 movemen=new Vector3(0,-1,0);
	Vector3 pos;
	Vector3 spawnhanni;
	bool spawned=false;
	// Use this for initialization
	void Start () {
		campos=Camera.main.transform;
		pos=transform.position;
	}
	// Update is called once per frame
	void Update () {
		if(!spawned){
			transform.Translate(movemen*Time.deltaTime, Space.World);
		}
		pos=transform.position;
		if(conparepos()){
			// Zeroing z here means a spawn at this transform lands on the z=0 plane, unless
			// anotherpos is set.
			pos.z=0;
			transform.position=pos;
			spawner();
		}
	}
	bool conparepos(){
		spawnhanni=hann_i;
		// With hann_i (4,8,10) and the camera at (3,1,-10), the box spans x -1 to 7 and y -7 to 9,
		// and z only needs to be below 0.
		Vector3 spawnshita=-hann_i;
		if(campos!=null){
			Vector3 kamesa=campos.position;
			kamesa.z=0;
			spawnhanni+=kamesa;
			spawnshita+=kamesa;
		}
		bool hanninai=false;
		if(pos.x>spawnshita.x && pos.x<spawnhanni.x){
			if(pos.y>spawnshita.y && pos.y<spawnhanni.y){
				if(pos.z<0){
					hanninai=true;
				}
			}
		}
		return hanninai;
	}
	public void spawner(int bangou=0){
		if(!spawned){
			Vector3 posp=transform.position;
			Quaternion rolp=transform.rotation; 
			if(anotherpos!=null){
				posp=anotherpos.position;
				rolp=anotherpos.rotation;
			}
			GameObject go=Instantiate(prefab_spwn[bangou],posp,rolp);
			if(setko!=null){
				go.transform.parent=setko;
			}
			// Destroy takes effect after this frame, so spawned is still set below.
			Destroy(gameObject);
		}
		spawned=true;
	}
}
