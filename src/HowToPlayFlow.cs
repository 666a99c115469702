/// <summary>
/// Turns on input and player control, opens the tutorial and waits for its ended flag, then turns
/// control off, hides the player and disables input. Update steps this and returns true once
/// finished.
/// </summary>
public class HowToPlayFlow {
    GdCoroutine loop = new GdCoroutine();
    public HowToPlayFlow () {
        loop.Start(Loop());
    }
    public bool Update () {
        loop.Update();
        return loop.ended;
    }
    System.Collections.IEnumerator Loop () {
        MMInput.instance.enabled = true;
        GameManager.enablePlayerControl = true;

        HowToPlay.Open();
        while (!HowToPlay.ended) {
            yield return null;
        }

        GameManager.enablePlayerControl = false;
        GameManager.player.gameObject.SetActive(false);
        MMInput.instance.enabled = false;
    }
}
