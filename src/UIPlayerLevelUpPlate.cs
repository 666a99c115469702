/*
 * Destroys its own GameObject once the first child Animator's layer-0 state reaches normalized
 * time 1, meaning it has played through once.
 */
using UnityEngine;

public class UIPlayerLevelUpPlate : GdMonoBehaviour {

	private Animator anim;

	void Awake() {
		this.anim = this.GetComponentInChildren<Animator>();
	}

	void Update() {
		if( this.anim != null ) {
			if( this.anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ) {
				Destroy(this.gameObject);
			}
		}
	}
}
