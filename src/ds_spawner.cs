/*
 * On start, spawns prefab_enemy at its own position with no rotation, then destroys itself, so it
 * spawns once.
 */
using UnityEngine;

public class ds_spawner : MonoBehaviour {
	public GameObject prefab_enemy;

	// Use this for initialization
	void Start () {
		emit();
	}
	void Update () {
		
	}
	void emit () {
		Instantiate(prefab_enemy,this.transform.position,Quaternion.identity);
		Destroy(this.gameObject);
	}
}
