using UnityEngine;

/// <summary>
/// Makes the renderers on its object and below blink: while blink is on they turn off and on every
/// interval seconds of game time; off shows them.
/// </summary>
public class GdBlinkRenderer : MonoBehaviour {



	[SerializeField] float interval = 0.05f;

	Renderer[] renderers;
	bool blinking;
	bool visible = true;
	float sec;



	#region Properties
	public bool blink {
		get { return blinking; }
		set {
			if ( blinking == value ) return;
			blinking = value;
			sec = 0f;
			Show( true );
		}
	}
	#endregion



	void Update() {
		if ( !blinking ) return;
		sec += Time.deltaTime;
		if ( sec < interval ) return;
		sec -= interval;
		Show( !visible );
	}

	void Show( bool on ) {
		if ( renderers == null ) {
			renderers = GetComponentsInChildren<Renderer>( true );
		}
		visible = on;
		foreach ( Renderer r in renderers ) {
			if ( r != null ) r.enabled = on;
		}
	}
}
