using UnityEngine;

public class ud_lasermeab : MonoBehaviour {

	public float scl = 1;
	public Vector2 spd = new Vector3(1, 0, 0);
	
	private Vector2 texoff = Vector2.zero;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		texoff += spd * Time.deltaTime;
		
		// Tiling follows the x scale, so a longer laser repeats the texture instead of stretching
		// it.
		float scl_x = transform.localScale.x * scl;
		
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", new UnityEngine.Vector2(scl_x, 1));
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", texoff);
	}
}
