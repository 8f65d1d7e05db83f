// The character bases' example owner, the host's part: src/ leaves the owner of a ud_basic to each
// game. Each physics step it runs the base, and fires each gun whose timer is up from the muzzle of
// the same number, the shot living one second.
using UnityEngine;

public class basic_owner : ud_basic
{
	void FixedUpdate()
	{
		run();
		for (int i = 0; i < guns.Length; i++)
		{
			if (guns[i].gunshoot) { shoottama_id(i, i, 1, 1f); }
		}
	}
}
