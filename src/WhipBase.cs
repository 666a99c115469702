/*
 * Builds a chain of whip joints and is the entry point for whole-whip commands. Awake nests each
 * new joint under the previous one, so a joint's rotation carries every joint after it. Rebirth
 * and pause start at the root and walk down, and explosion starts at the tip and walks up. The tip
 * reports back through ReportFinishRebirth.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class WhipBase : GdMonoBehaviour {
	[SerializeField] private GameObject pfbJoint;
	private WhipJoint root;
	private WhipJoint tip;
	public enum Side { L, R }
	[SerializeField] private Side side = Side.R;

	public float whipDegSpd = 60.0f;
	public float whipAmpDeg = 20.0f;
	public float childDelaySec = 0.5f;

	[Range(0.0f, 1.0f)] public float sinPositiveScale = 1.0f; //正の値の時に使用されるsinのスケール
	[Range(0.0f, 1.0f)] public float sinNegativeScale = 1.0f; //負の値の時に使用されるsinのスケール

	//========

	private readonly float len = 0.2f;
	private readonly int num = 10;

	public event Action eventOnFinishRebirth;

	public Transform GetTip() {
		return tip.transform;
	}

	public void Rebirth() {
		root.Rebirth();
	}

	//=============================
	// public func
	//=============================

	public void ReportFinishRebirth() {
		GdUtil.Call(eventOnFinishRebirth);
		// Starts the root's sway, which passes down the chain one childDelaySec at a time.
		root.StartWhipMove();
	}

	public void Pause(bool b) {
		root.Pause(b);
	}

	public void Explode() {
		tip.Explode();
	}

	//=============================
	// private func
	//=============================

	private void Awake() {
		var parentTf = this.transform;
		WhipJoint jointPrev = null;
		for(int i = 0; i < this.num; i++) {
			var goJoint = InstantiateGameObjectAsChild(this.pfbJoint);
			var joint = goJoint.GetComponent<WhipJoint>();
			joint.SetBase(this);
			goJoint.transform.SetParent(parentTf);
			// Each joint sits len (0.2) from its parent along x, to the right for R and to the
			// left for L.
			joint.SetSide(side, len);
			parentTf = goJoint.transform;

			if(jointPrev != null) {
				jointPrev.SetChild(joint);
			}
			jointPrev = joint;
			if(i == 0) {
				this.root = joint;
			}
			else if(i == this.num-1) {
				this.tip = joint;
			}
		}
	}
}
