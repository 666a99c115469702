/*
 * One credit element. Awake caches the first child Animator. The element comes in by activating
 * itself and enabling that Animator, and leaves by playing the "EndrollPartOut" state. The
 * coroutine forms wait until the current animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndrollRoot : MonoBehaviour {
	private void Awake() {
		anim = GetComponentInChildren<Animator>();
	}

	public void StartInAnim() {
		gameObject.SetActive(true);
		// Enabling the Animator lets it run from its default state, which serves as the in
		// animation.
		anim.enabled = true;
	}

	public void StartOutAnim() {
		anim.Play("EndrollPartOut");
	}

	public IEnumerator StartAndWaitInAnim() {
		StartInAnim();
		yield return WaitAnim();
	}

	public IEnumerator StartAndWaitOutAnim() {
		StartOutAnim();
		yield return WaitAnim();
	}

	public IEnumerator WaitAnim() {
		yield return GdUtil.WaitEndOfAnim(anim);
	}

	Animator anim;
}
