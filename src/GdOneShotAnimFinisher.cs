using UnityEngine;
using System;

/// <summary>
/// Raises eventOnFinish once each time its Animator's one-shot state, stateName on the base layer, has
/// played to its end. Other states, such as one played before it, never raise it; an empty stateName
/// stands for any state.
/// </summary>
public class GdOneShotAnimFinisher : MonoBehaviour {



	[SerializeField] string stateName = "";

	public event Action eventOnFinish;

	Animator anim;
	bool finished;	// raised for the current play



	void Awake() {
		anim = GetComponent<Animator>();
	}

	void Update() {
		bool inState = stateName == ""
			|| anim.GetCurrentAnimatorStateInfo( 0 ).fullPathHash == Animator.StringToHash( "Base Layer." + stateName );
		if ( !inState || !GdUtil.IsEndOfAnim( anim ) ) {
			finished = false;
			return;
		}
		if ( !finished ) {
			finished = true;
			GdUtil.Call( eventOnFinish );
		}
	}
}
