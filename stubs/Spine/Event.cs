// Stand-in for the Spine runtime's Event: a named key that an animation fires at a time.
namespace Spine {
	public class Event {
		public string Name { get; private set; }
		// Seconds into the animation.
		public float Time { get; private set; }

		public Event(float time, string name) { Time = time; Name = name; }

		public override string ToString() { return Name; }
	}
}
