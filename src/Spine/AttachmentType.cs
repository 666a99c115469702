/*
 * Kinds of attachment: region, bounding box, mesh, linked mesh, path.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
