namespace Spine {
	/// <summary>
	/// The interface for all timelines.
	/// </summary>
	public interface Timeline {
		/// <summary>
		/// Applies this timeline to the skeleton.
		/// </summary>
		/// <param name="skeleton">The skeleton the timeline is being applied to.</param>
		/// <param name="lastTime">The time in seconds the skeleton was last applied at.
		/// Timelines such as EventTimeline trigger only at specific times rather than every frame. In that case, the timeline triggers
		/// everything between lastTime (exclusive) and time (inclusive).</param>
		/// <param name="time">The time in seconds the skeleton is being applied at.</param>
		/// <param name="events">If any events are fired, they are added to this list. Can be null to ignore fired events or if the timeline
		/// does not fire events.</param>
		/// <param name="alpha">1 applies the full timeline, 0 leaves the pose unchanged, values in between mix the two.</param>
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
