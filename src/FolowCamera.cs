/*
 * Copies the main camera's world X onto this object in LateUpdate, keeping Y and Z.
 */
using UnityEngine;

public class FolowCamera : MonoBehaviour
{
	/* ========================================
	 * methods
	 * ======================================== */
	void LateUpdate()
	{
        transform.SetPositionX(Camera.main.transform.position.x);
	}
}
