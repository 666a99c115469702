/*
 * Pickup that restores player HP and shows a life-up UI element, placed at the player's world
 * position converted to screen coordinates through the main camera.
 */
using UnityEngine;

public class GItemLife : GetableItem {
    [SerializeField] GameObject pfbUiLifeUp;

    protected override void ApplyEffect () {
        GameManager.RecoverPlayerHp();

        var go = GameCanvas.instance.InstantiateGameObjectAsChild(
            pfbUiLifeUp);
        go.transform.position = RectTransformUtility.WorldToScreenPoint(
            Camera.main, GameManager.playerPos);
        go.transform.localScale = Vector2.one;
    }
}
