using UnityEngine;

public class cat_moshhero : cat_basic
{
	public ud_god godde;
	public ds_itemmanager dust;
	/// <summary>
	/// While positive, cat_bullet removes every non-hero bullet.
	/// </summary>
	public float tamakesi;
	ds_sndmanager sndmgr;
	// Awake, not Start: cat_basic's Start must still run, and cat_emitbullet reads godde in its
	// first Update.
	void Awake()
	{
		godde = GameObject.Find("god").GetComponent<ud_god>();
		dust = GameObject.Find("dustmanager").GetComponent<ds_itemmanager>();
	}

	private void FixedUpdate()
	{
		run();
	}

	public void playsnd_num(int num, Vector3 pos)
	{
		if (sndmgr == null)
		{
			sndmgr = GameObject.Find("sndmanager").GetComponent<ds_sndmanager>();
		}
		sndmgr.playsnd(num, pos);
	}
}
