// Stand-in for the Spine runtime's VertexAttachment: an attachment made of vertices.
namespace Spine {
	public abstract class VertexAttachment : Attachment {
		protected VertexAttachment(string name) : base(name) { }
	}
}
