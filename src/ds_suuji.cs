/*
 * Each frame, draws suuji_all as digit sprites: the value is clamped to 0–200, or to 0–9999990 for
 * scores, split into seven digits with the ones at sprren[0], and leading zeros are hidden.
 */
using UnityEngine;

public class ds_suuji : MonoBehaviour {
	public int suuji_all=0;
	public SpriteRenderer[]sprren;
	public Sprite[]suuji_gazou;
	public bool korescore=false;

	void Update () {
		int su=suuji_all;
		if(korescore==false){su=Mathf.Clamp(su,0,200);}
		if(korescore==true){su=Mathf.Clamp(su,0,9999990);}
		int[] suu=new int[7];
		suu[0]=su%10;suu[1]=su%100/10;suu[2]=su%1000/100;suu[3]=su%10000/1000;
		suu[4]=su%100000/10000;su/=100000;suu[5]=su%10;suu[6]=su%100/10;
		for(int i=sprren.Length-1;i>=0;i--){sprren[i].enabled=true;}
		// Hides renderers from the top down until the first nonzero digit: 120 shows three digits,
		// and 0 hides them all.
		for(int i=sprren.Length-1;i>=0;i--){
			if(suu[i]==0){sprren[i].enabled=false;}
			if(suu[i]!=0){break;}
		}
		for(int i=0;i<sprren.Length;i++){sprren[i].sprite=suuji_gazou[suu[i]];}
	}
}
