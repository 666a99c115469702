/*
 * Pressing A clears all relays, then restarts the ZodiacLaserGen sequence on this object.
 */
using UnityEngine;

public class ZodiacTest : GdMonoBehaviour
{
	ZodiacLaserGen gen;

	#region private method

	void Start()
	{
		gen = GetComponent<ZodiacLaserGen>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A)) {
			gen.Clear();
			gen.Begin();
		}
	}

	#endregion
}
