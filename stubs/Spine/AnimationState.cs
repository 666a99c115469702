// Stand-in for the Spine runtime's AnimationState: the animation playing on each track, stepped over time.
using System.Collections.Generic;

namespace Spine {
	public class AnimationState {
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		// Plays the animation on the track from its start, replacing whatever played there.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			if (string.IsNullOrEmpty(animationName)) throw new System.ArgumentException("animationName cannot be null or empty.");
			while (tracks.Count <= trackIndex) tracks.Add(null);
			TrackEntry entry = new TrackEntry(animationName, loop);
			tracks[trackIndex] = entry;
			return entry;
		}

		// The entry playing on the track, or null.
		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex) {
			if (trackIndex < tracks.Count) tracks[trackIndex] = null;
		}

		// Advances every track; a non-looping animation is cleared once it has played to its end.
		public void Update(float delta) {
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry e = tracks[i];
				if (e == null) continue;
				e.Time += delta * e.timeScale;
				if (!e.Loop && e.Time >= e.EndTime) tracks[i] = null;
			}
		}
	}
}
