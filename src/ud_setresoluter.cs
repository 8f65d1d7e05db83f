/*
 * On Awake, sets a resox by resoy windowed resolution at 60 Hz.
 */
using UnityEngine;

public class ud_setresoluter : MonoBehaviour
{
    public int resox = 1024;

    public int resoy = 576;

    private void Awake()
    {
        Screen.SetResolution(resox, resoy, false, 60);
    }

    private void Update()
    {
    }
}
