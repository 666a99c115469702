/*
 * Enum of three rotate modes: Tangent, Chain and ChainScale.
 */
namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
