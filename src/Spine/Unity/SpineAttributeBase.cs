/*
 * Abstract property-attribute base with two string settings, both empty by default.
 */
using UnityEngine;
namespace Spine.Unity {
	public abstract class SpineAttributeBase : PropertyAttribute {
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
	}
}
