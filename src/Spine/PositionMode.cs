/*
 * Enum of two position modes, Fixed and Percent.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
