// Stand-in for the Spine runtime's SkeletonAnimation: a SkeletonRenderer whose AnimationState plays each frame.
using UnityEngine;

namespace Spine.Unity {
	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation {
		// Runtime state: a new state for each instance, not copied by Instantiate.
		[System.NonSerialized] public AnimationState state = new AnimationState();
		// Speed of the whole state, multiplied with the frame's delta.
		public float timeScale = 1f;
		// The animation looped on track 0 when the component wakes.
		[SerializeField] string _animationName;

		public event UpdateBonesDelegate UpdateLocal;
		public event UpdateBonesDelegate UpdateWorld;
		public event UpdateBonesDelegate UpdateComplete;

		// Track 0's animation; setting a different one starts it looping, setting null or "" clears the track.
		public string AnimationName {
			get {
				TrackEntry e = state.GetCurrent(0);
				return e == null ? null : e.AnimationName;
			}
			set {
				TrackEntry e = state.GetCurrent(0);
				_animationName = value;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else if (e == null || e.AnimationName != value || !e.Loop) state.SetAnimation(0, value, true);
			}
		}

		void Awake() {
			if (!string.IsNullOrEmpty(_animationName) && state.GetCurrent(0) == null) state.SetAnimation(0, _animationName, true);
		}

		void Update() {
			state.Update(Time.deltaTime * timeScale);
			if (UpdateLocal != null) UpdateLocal(this);
			if (UpdateWorld != null) UpdateWorld(this);
			if (UpdateComplete != null) UpdateComplete(this);
		}
	}
}
