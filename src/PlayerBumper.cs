/*
 * Spawns the player's bumper and breaks it apart on demand. Create replaces any old bumper and
 * records the player position that LateUpdate uses to make the bumper lag behind movement; Crash
 * flings each unit sideways, then destroys the bumper.
 */
using UnityEngine;

public class PlayerBumper : GdMonoBehaviour {
    [SerializeField] private GameObject pfbBumper;
    [SerializeField] private float smoothSec;
    [SerializeField] private AudioClip seBreak;
    
    private GameObject bumper;
    // バンパー生成時の親の位置
    private Vector2 lastPlayerPos;
    // バンパー生成後の親の移動を相殺する処理で使用
    private Vector2 smoothVel;
    private PlayerBumperUnit[] units;

    public void Create() {
        // バンパー生成
        if (bumper != null) { Destroy(bumper); }
        bumper = InstantiateGameObjectAsChild(pfbBumper);
        units = bumper.GetComponentsInChildren<PlayerBumperUnit>();

        // 位置情報取得
        lastPlayerPos = GameManager.playerPos;
    }
    public void Crash() {
        if (bumper != null) {
            // バンパー破壊
            SoundPlayer.Play(seBreak, 1f);
            for (int i = 0; i < units.Length; ++i) {
                // ユニット毎に左右へ弾き飛ぶ
                int leftRight = (int)Mathf.Sign(units[i].transform.localPosition.x);
                units[i].Crash(leftRight);
            }
            Destroy(bumper);
        }
    }

    private void Start() {
    }
    private void LateUpdate() {
        // 子に対して親の座標移動を相殺する処理
        Vector2 moveDif = lastPlayerPos - GameManager.playerPos;
        // Cancelling the player's movement this frame and then damping toward zero makes the
        // bumper trail: if the player moves 1 unit right, the offset becomes -1 and eases back
        // over about smoothSec.
        Vector2 offsetPos = Vector2.SmoothDamp(
            moveDif + (Vector2)transform.localPosition,
            Vector2.zero,
            ref smoothVel,
            smoothSec
        );
        transform.localPosition = offsetPos;
        lastPlayerPos = GameManager.playerPos;
    }
}
