/*
 * Debris that gets a random push outward along its local position and a lifetime of 1 to 1.5 times
 * life. Each step it counts down and turns its child to face the main camera, rolled to match the
 * object's right axis.
 */
using UnityEngine;

public class ds_hahen : MonoBehaviour {
	Transform ko;
	public float spd=5f;
	private float spd_real=0;
	private Vector3 vec=Vector3.zero;
	public int life=180;
	Rigidbody rgd;

	// Use this for initialization
	void Start () {
		vec=this.transform.localPosition.normalized;
		spd_real=Random.Range(spd,spd*1.5f);
		rgd=GetComponent<Rigidbody>();
		rgd.AddForce(vec*spd_real);
		life=Random.Range(life,(int)(life*1.5f));
		ko=transform.GetChild(0);
	}
	void FixedUpdate () {
		life--;if(life<0){Destroy(this.gameObject);}
		if(ko!=null){
			Vector3 at=ko.transform.position-Camera.main.transform.position;
			ko.rotation=Quaternion.LookRotation(at);
			at=Vector3.zero;
			at.z=getZdir(this.transform.position,this.transform.TransformPoint(Vector3.right));
			ko.Rotate(at);
		}
	}
	/// <summary>
	/// Returns the counterclockwise angle from +X in the XY plane, 0 to 360; for example, a
	/// direction of (0,-1) gives 90 from Angle, which becomes 270.
	/// </summary>
	float getZdir(Vector3 me,Vector3 you){
		Vector3 at=you-me;
		Vector2 wat=new Vector2(at.x,at.y);
		Vector2 tmp=new Vector2(1,0);
		float kakudo=Vector2.Angle(wat,tmp);
		if(Vector3.Cross(wat,tmp).z>0){
			kakudo=360f-kakudo;
		}
		return kakudo;
	}
}
