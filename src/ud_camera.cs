using UnityEngine;

public class ud_camera : MonoBehaviour {
	public Transform cam;
	public float shake=0;
	Vector3 firstpos;

	void Start(){
		firstpos=cam.localPosition;
	}
	void Update(){
		if(shake<=0f){return;}
		// shake falls by 1 per second, linearly, and the camera is back at rest when it reaches 0.
		shake-=1.0f*Time.deltaTime;
		if(shake<0f){shake=0f;}
		cam.localPosition=firstpos+new Vector3(Random.Range(-shake,shake),Random.Range(-shake,shake),0);
	}
}
