// Stand-in for the Spine runtime's Skeleton: the posed skeleton; its bones and slots are art, not here.
namespace Spine {
	public class Skeleton {
		// Mirrors the skeleton horizontally when drawn.
		public bool flipX;
	}
}
