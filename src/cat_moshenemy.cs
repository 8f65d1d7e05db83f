using UnityEngine;

public class cat_moshenemy : cat_basic
{
	private void FixedUpdate()
	{
		run();
	}

	/// <summary>
	/// A hero bullet takes its atk off life and is then handled by its own hitreact.
	/// </summary>
	void OnTriggerEnter2D(Collider2D aite)
	{
		if (aite.tag == "bullet_hero")
		{
			cat_bullet tama = aite.GetComponent<cat_bullet>();
			if (tama != null)
			{
				life -= tama.atk;
				tama.hitreact();
			}
		}
	}
}
