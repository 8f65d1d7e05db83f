using UnityEngine;
using UnityEngine.UI;

public class ud_autodestroy : MonoBehaviour {
	public float byou=1.0f;
	// Use this for initialization
	void Start () {
		// Removal is scheduled once at start; later changes to byou have no effect.
		Destroy(gameObject, byou);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
