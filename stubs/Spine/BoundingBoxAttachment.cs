// Stand-in for the Spine runtime's BoundingBoxAttachment: a polygon for hit tests.
namespace Spine {
	public class BoundingBoxAttachment : VertexAttachment {
		public BoundingBoxAttachment(string name) : base(name) { }
	}
}
