/*
 * Full-screen image effect, active in edit mode too. It copies its inspector-tuned glitch,
 * scanline, jitter, chromatic, contrast and brightness values into a material built on the
 * "Hidden/Monitor" shader and blits every rendered frame through it. The fields are public so
 * MonitorCtrl can animate them, and each frame rereads them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Monitor : MonoBehaviour
{
	[Header("Glitch")]
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float _glitchLineY = 0.0f;
	
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float _glitchLineHight;
	
	[SerializeField, Range(0.0f, 512.0f)]
	public float _glitchLineFineness;

	[Header("Vertical pixels")]
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float _verticalPixel0;
	
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float _verticalPixel1;
	
	[Header("Scan line")]
	[Range(0.0f, 200.0f), SerializeField]
	public float _ScanLineSpeed;
	[Range(0.0f, 3000.0f), SerializeField]
	public float _ScanLineFineness;

	[Header("Jitter horizontal")]
	[SerializeField, Range(0.0f, 512.0f)]
	public float _jitterHorizontalFineness;
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float _jitterHorizontalAmount = 0;

	[Space(10)]
	[SerializeField, Range(0, 0.1f)]
	public float _RGBChromatism;
	[SerializeField, Range(-3, 20.0f)]
	public float _contrast = 0;
	[SerializeField, Range(-200.0f, 200.0f)]
	public float _brightness = 0;

	private Material mat;
	
	private void Awake()
	{
		// OnRenderImage uses this material without a check, so Awake must have run first.
		mat = new Material(Shader.Find("Hidden/Monitor"));
	}

	private void OnDestroy()
	{
		// Runs in edit mode too, where Destroy may not be called.
		DestroyImmediate(mat);
	}

	private void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		// 0.5625 × height, divided by screen width, is the share of the width taken by an area
		// 9/16 as wide as the screen is tall. For example, 1920×1080 gives 0.316.
		float gameScreenWidthRatio = 0.5625f * Screen.height / Screen.width;

		mat.SetFloat("_GlitchLineY", _glitchLineY);
		mat.SetFloat("_GlitchLineHight", _glitchLineHight);
		mat.SetFloat("_GlitchLineFineness", _glitchLineFineness);

		// Both vertical pixel values are passed in inverted, so 0.2 becomes 0.8.
		mat.SetFloat("_VerticalPixel0", 1.0f - _verticalPixel0);
		mat.SetFloat("_VerticalPixel1", 1.0f - _verticalPixel1);
		mat.SetFloat("_RGBChromatism", _RGBChromatism);
		mat.SetFloat("_Contrast", _contrast);
		mat.SetFloat("_Brightness", _brightness);

		mat.SetFloat("_ScanLineSpeed", _ScanLineSpeed);
		mat.SetFloat("_ScanLineFineness", _ScanLineFineness);

		mat.SetFloat("_JitterHorizontalFineness", _jitterHorizontalFineness);
		mat.SetFloat("_JitterHorizontalAmount", _jitterHorizontalAmount);

		mat.SetFloat("_GameScreenWidthRatio", gameScreenWidthRatio);

		Graphics.Blit(src, dest, mat);
	}
}
