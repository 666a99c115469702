/*
 * Points an AreaEffector2D along the horizontal direction the boss center is moving. It also plays
 * a swing sound when something named "Cannon" enters the trigger while boss.sideNum is 1.
 */
using UnityEngine;

public class Stage3Boss_Effector : GdMonoBehaviour {

	[SerializeField]
	Rigidbody2D rbCenter;
	[SerializeField]
	Stage3Boss	boss;
	[SerializeField]
	AudioClip	seSwing;

	AreaEffector2D	areaEffector;

	void Start() {
		areaEffector = GetComponent<AreaEffector2D>();
	}

	void Update() {
		if ( rbCenter.velocity.x > 0f ) {
			// Force points right while the center moves right; it points left otherwise, including
			// when the center is still.
			areaEffector.forceAngle = 0;
		} else {
			areaEffector.forceAngle = 180;
		}
		
	}

	void OnTriggerEnter2D( Collider2D col ) {
		if ( boss.sideNum == 1 && col.name == "Cannon" ) {
			SoundPlayer.Play( seSwing, 0.5f );
		}
	}

}
