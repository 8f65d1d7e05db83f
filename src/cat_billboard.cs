/*
 * Adjusts a sprite each frame according to type. Types 0, 2 and 3 pin rotation to rol and grey the
 * tint by depth, type 3 also mirrors the sprite from its parent's y angle, and type 1 scales by
 * its own y angle.
 */
using UnityEngine;

public class cat_billboard : MonoBehaviour
{
	public int type;
	public Vector3 rol;
	SpriteRenderer sps;
	public float deapth = 5;
	public float ratio = 0.5f;
	// Start is called before the first frame update
	void Start()
	{
		sps = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		if(sps == null)
        {
			sps = GetComponent<SpriteRenderer>();
		}
		
		Vector3 baku = transform.rotation.eulerAngles;
		float scl = 1;
		if (type == 0)
        {
			transform.rotation = Quaternion.Euler(rol);
			// With deapth 5 and ratio 0.5, z 3 gives 1 (white) and z 5 gives 0 (black).
			float col = -(transform.position.z - deapth) * ratio;
			if (sps != null)
			{
				sps.color = new Color(col, col, col, sps.color.a);
			}
        }
		if (type == 1)
		{
			if(baku.y > 0 && baku.y < 180) 
			{
				// A y angle of 90 gives scale 0.5, and angles near 0 or 180 approach 1.
				scl = 1 - (0.5f - (Mathf.Abs(baku.y - 90) / 180));
				transform.localScale = new Vector3(scl, scl, scl);
            }
        }
		if (type == 2)
		{
			transform.rotation = Quaternion.Euler(rol);
			float col = -(transform.position.z - 1);
			if (sps != null)
			{
				sps.color = new Color(col, col, col, sps.color.a);
			}
		}
		if (type == 3)
		{
			bool ki = false;
			// The later checks override the earlier ones, and eulerAngles lie in [0, 360). The
			// result is a flip exactly when the parent's y angle is 90 or more.
			if (transform.parent.rotation.eulerAngles.y < 90)
			{
				ki = false;
			}
			if (transform.parent.rotation.eulerAngles.y <= -90)
			{
				ki = true;
			}
			if (transform.parent.rotation.eulerAngles.y >= -90)
			{
				ki = false;
			}
			if (transform.parent.rotation.eulerAngles.y >= 90)
			{
				ki = true;
			}
			GetComponent<SpriteRenderer>().flipX = ki;
			transform.rotation = Quaternion.Euler(rol);
			float col = -(transform.position.z - deapth) * ratio;
			if (sps != null)
			{
				sps.color = new Color(col, col, col, sps.color.a);
			}
		}
	}
}
