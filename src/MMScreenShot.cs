/*
 * A debug helper: Escape toggles the time scale between 0 and 1. While S is held, a numbered
 * screenshot is saved every frame, enlarged by size.
 */
using UnityEngine;

//スクリーンショット用
public class MMScreenShot : MonoBehaviour {
	static private int cnt = 0;

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (Time.timeScale == 1f) Time.timeScale = 0f;
			else Time.timeScale = 1f;
		}
		if (Input.GetKey(KeyCode.S)) {
			Application.CaptureScreenshot("mm_ss_" + cnt + ".png", size);
			cnt++;
		}
	}

	[SerializeField] int size;
}
