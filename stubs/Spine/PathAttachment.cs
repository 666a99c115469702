// Stand-in for the Spine runtime's PathAttachment: a path that constrains bones.
namespace Spine {
	public class PathAttachment : VertexAttachment {
		public PathAttachment(string name) : base(name) { }
	}
}
