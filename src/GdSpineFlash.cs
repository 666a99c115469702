using UnityEngine;
using Spine.Unity;

/// <summary>
/// Flashes a Spine skeleton: the renderer's colour is drawn toward flashColor by flashColor's alpha,
/// and is given back when the alpha is 0.
/// </summary>
public class GdSpineFlash : MonoBehaviour {



	public Color flashColor = new Color( 1f, 1f, 1f, 0f );

	Renderer rend;
	Color baseColor;
	bool tinted;



	// Flashes r instead of the skeleton's renderer.
	public void SetRenderer( Renderer r ) {
		Restore();
		rend = r;
	}

	void Awake() {
		if ( rend == null ) {
			SkeletonRenderer skeleton = GetComponentInChildren<SkeletonRenderer>();
			rend = skeleton != null ? skeleton.GetComponent<Renderer>() : null;
			if ( rend == null ) rend = GetComponentInChildren<Renderer>();
		}
	}

	void LateUpdate() {
		if ( flashColor.a <= 0f ) {
			Restore();
			return;
		}
		if ( rend == null || rend.material == null ) return;
		if ( !tinted ) {
			baseColor = rend.material.color;
			tinted = true;
		}
		Color c = Color.Lerp( baseColor, flashColor, flashColor.a );
		c.a = baseColor.a;
		rend.material.color = c;
	}

	void Restore() {
		if ( tinted && rend != null && rend.material != null ) {
			rend.material.color = baseColor;
		}
		tinted = false;
	}
}
