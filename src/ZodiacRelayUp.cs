/*
 * Moves the object upward at 20 units per second, scaled by frame time.
 */
using UnityEngine;

public class ZodiacRelayUp : GdMonoBehaviour 
{
	#region private method

	void Update()
	{
		transform.Translate(Vector2.up * 20.0f * Time.deltaTime);
	}

	#endregion
}
