using UnityEngine;

/// <summary>
/// Removes its object once it leaves the play area widened by the margins below: a pool object
/// goes back to its pool (GdPoolObject.DestroyObject), anything else is destroyed.
/// </summary>
public class WithinBorder : MonoBehaviour {
	// Margins beyond the play area, one per side.
	public float limitXMin = 1f;
	public float limitXMax = 1f;
	public float limitYMin = 1f;
	public float limitYMax = 1f;

	GdPoolObject poolObj;

	void Awake() {
		poolObj = GetComponent<GdPoolObject>();
	}

	void Update() {
		// The play area is GameParam.xLimit wide on each side and as high as the camera's view.
		Vector2 pos = transform.position;
		float x = GameParam.xLimit;
		float y = Camera.main.orthographicSize;
		if (pos.x >= -x - limitXMin && pos.x <= x + limitXMax &&
			pos.y >= -y - limitYMin && pos.y <= y + limitYMax) {
			return;
		}

		if (poolObj != null) {
			poolObj.DestroyObject();
		}
		else {
			Destroy(gameObject);
		}
	}
}
