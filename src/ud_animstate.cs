using UnityEngine;
using UnityEngine.UI;

public class ud_animstate : MonoBehaviour {
	ud_camera camm;
	// Use this for initialization
	void Start () {
		// Requires an object named "camera_control" with ud_camera at start, or Find returns null.
		camm=GameObject.Find("camera_control").GetComponent<ud_camera>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public string nowstate;
	public void setnowstate(string kore){
		nowstate=kore;
	}
	public void playsounds(string kore){
		// Finds the sound object by name each call; a missing name or missing AudioSource throws.
		GameObject.Find(kore).GetComponent<AudioSource>().Play();
	}
	public void gamenquake(float magn){
		camm.shake=magn;
	}
}
