// Stand-in for the Spine runtime's MeshAttachment: a textured mesh.
namespace Spine {
	public class MeshAttachment : VertexAttachment {
		public MeshAttachment(string name) : base(name) { }
	}
}
