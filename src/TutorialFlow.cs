using System.Collections;

/// <summary>
/// Component on the tutorial prefab: runs the tutorial with the player in control, and ended turns
/// true when it is over so the owner can destroy it.
/// </summary>
public class TutorialFlow : GdMonoBehaviour {
	/// <summary>
	/// The same saved flag as HowToPlay's (key played_tutorial).
	/// </summary>
	public static bool hasPlayed { get { return HowToPlay.hasPlayed; } }

	/// <summary>
	/// When true the player is hidden and control and input are turned off afterwards; when false
	/// they stay on for the game that follows.
	/// </summary>
	public bool deactivatePlayerAfter = true;

	public bool ended { get { return loop.ended; } }

	GdCoroutine loop = new GdCoroutine();

	void Awake() {
		// Started here so ended is false from the start; the first step runs in Update.
		loop.Start(Loop());
	}

	void Update() {
		loop.Update();
	}

	IEnumerator Loop() {
		MMInput.instance.enabled = true;
		GameManager.enablePlayerControl = true;

		HowToPlay.Open();
		while (!HowToPlay.ended) {
			yield return null;
		}

		if (deactivatePlayerAfter) {
			GameManager.enablePlayerControl = false;
			GameManager.player.gameObject.SetActive(false);
			MMInput.instance.enabled = false;
		}
	}
}
