/*
 * Gives ds_suuji's suuji_all a read-write property named allnum.
 */
using UnityEngine;

public class numberss : ds_suuji {
	public int allnum{
		get{return suuji_all;}
		set{suuji_all=value;}
	}
}
