/*
 * Groups four Vector3 values, each starting at zero, into one serializable class.
 */
using UnityEngine;

[System.Serializable]
public class ud_cameralimits {
    public Vector3 tgtlimit_in = Vector3.zero;
    public Vector3 tgtlimit_out = Vector3.zero;
    public Vector3 offsetpos = Vector3.zero;
    public Vector3 rol = Vector3.zero;
}
