/*
 * Edit-mode image effect that blits each frame through the "Hidden/Monitor2" shader, passing it an
 * LCD texture and an integer pixel size from 1 to 128.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Monitor2 : MonoBehaviour
{
	[SerializeField]
	private Texture2D lcdTex;
	[SerializeField, Range(1, 128)]
	private int pixelSize;

	private Material material;

	private void Awake()
	{
		material = new Material(Shader.Find("Hidden/Monitor2"));
	}

	private void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		material.SetTexture("_LCDTex", lcdTex);
		material.SetFloat("_PixelSize", pixelSize);
		Graphics.Blit(src, dest, material);
	}
}
