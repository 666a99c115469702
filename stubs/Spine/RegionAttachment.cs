// Stand-in for the Spine runtime's RegionAttachment: a textured quad.
namespace Spine {
	public class RegionAttachment : Attachment {
		public RegionAttachment(string name) : base(name) { }
	}
}
