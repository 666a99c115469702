/*
 * Animates one joint of a whip chain and passes each animation on to its neighbour. Sway,
 * explosion and rebirth all run in the whipMove slot, so starting one replaces the one before.
 * whipDelay only times when the child starts swaying, and swaying keeps a sway already in progress
 * from restarting.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class WhipJoint : GdMonoBehaviour {
	[SerializeField] private AudioClip seGore;
	private WhipBase whipBase;
	private WhipJoint child;
	private WhipJoint parent;
	private SpriteRenderer spr;

	private float defLocalX;
	private bool swaying;

	private GdCoroutine whipMove = new GdCoroutine();
	private GdCoroutine whipDelay = new GdCoroutine();

	//========

	//=============================
	// public func
	//=============================

	public void SetSide(WhipBase.Side side, float len) {
		// Signed rest offset: +len for R, -len for L; rebirth slides the joint out from 0 to this
		// value.
		this.defLocalX = (side == WhipBase.Side.R ? 1 : -1) * len;
		if(side == WhipBase.Side.L) {
			//オブジェクトを回転した時に後述のGdTransformのメソッドに
			//悪影響を及ぼすので、見た目は回転ではなくflipXで実現する。
			var spre = GetComponentInChildren<SpriteRenderer>();
			spre.flipX = true;
		}
	}

	public void SetBase(WhipBase whipBase) {
		this.whipBase = whipBase;
	}

	public void SetChild(WhipJoint child) {
		this.child = child;
	}

	public void Pause(bool b) {
		// Pausing stops only the sway slot; a child start still pending in whipDelay is not
		// paused.
		whipMove.paused = b;
		if(this.child != null) {
			this.child.Pause(b);
		}
	}

	public void StartWhipMove() {
		// A running sway is not restarted, so repeated rebirth reports do not reset the phase; a
		// rebirth still in its last step is replaced.
		if(!swaying) {
			swaying = true;
			whipMove.Start(WhipMove());
		}
	}

	public void Explode() {
		swaying = false;
		whipMove.Start(WhipExplode());
	}

	public void Rebirth() {
		swaying = false;
		whipMove.Start(WhipRebirth());
	}

	//=============================
	// private func
	//=============================

	private void Start() {
		spr = GetComponentInChildren<SpriteRenderer>();
		// Stays null for the first joint when its parent object has no WhipJoint, which ends the
		// explosion chain there.
		parent = transform.parent.GetComponent<WhipJoint>();
	}

	private void Update() {
		whipMove.Update();
		whipDelay.Update();
	}

	private IEnumerator WhipMove() {
		whipDelay.Start(WhipDelay());
		var whipDeg = 0.0f;
		while(true) {
			// Phase advances whipDegSpd degrees per second. With the defaults of 60 and 20, it
			// takes 1.5 s to reach 90°, where the joint leans 20°, and 6 s for a full swing.
			whipDeg += whipBase.whipDegSpd * Time.deltaTime;
			whipDeg = GdUtil.NormalizeDegree(whipDeg);
			var s = Mathf.Sin(whipDeg * Mathf.Deg2Rad);
			if(s >= 0.0f) {
				s *= whipBase.sinPositiveScale;
			} else {
				s *= whipBase.sinNegativeScale;
			}
			var r = s * whipBase.whipAmpDeg;
			transform.localRotation = Quaternion.Euler(0.0f, 0.0f, r);
			yield return null;
		}
	}

	private IEnumerator WhipExplode() {
		// Cancels a child start still waiting, so a joint that explodes mid-delay does not set its
		// child swaying.
		whipDelay.Stop();
		spr.enabled = false;
		ExplosionManager.CreateBloodExplosion(transform.position);
		SoundPlayer.Play(seGore, 0.5f);
		if(parent != null) {
			// Waits one frame per joint, so the blast travels from the tip up to the root.
			yield return null;
			parent.Explode();
		}
	}

	private IEnumerator WhipRebirth() {
		spr.enabled = true;
		if(child != null) {
			// Each joint below begins its own rebirth in the same frame.
			child.Rebirth();
		}
		var t = 0.0f;
		GdTransform.SetLocalPosX(transform, 0);
		transform.localRotation = Quaternion.identity;
		while(true) {
			yield return null;
			// t rises 3 per second, so the slide takes about 1/3 s; at t = 0.5 a joint with len
			// 0.2 sits at x = 0.1.
			t += 3.0f * Time.deltaTime;
			t = Mathf.Min(t, 1.0f);
			var x = transform.localPosition.x;
			x = Mathf.Lerp(0.0f, defLocalX, t);
			GdTransform.SetLocalPosX(transform, x);
			if(t >= 1.0f) {
				break;
			}
		}
		// Only the tip, having no child, reports completion.
		if(child == null) {
			whipBase.ReportFinishRebirth();
		}
	}

	private IEnumerator WhipDelay() {
		yield return whipBase.childDelaySec;
		if(child != null) {
			child.StartWhipMove();
		}
	}
}
