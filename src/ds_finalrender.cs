/*
 * After each camera render, this copies rend through rend_high onto the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ds_finalrender:MonoBehaviour{
public RenderTexture rend;
public RenderTexture rend_high;
void OnPostRender(){
Graphics.Blit(rend,rend_high);
Graphics.Blit(rend_high,null);
}
}
