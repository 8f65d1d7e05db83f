/*
 * Serializable data holder for gun fields, with no logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class jo_basic_guns {
	public float gungrd;
	public float gunrate;
	public bool gunshoot;
}
