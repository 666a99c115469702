/*
 * Enum of three spacing modes: Length, Fixed and Percent.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
