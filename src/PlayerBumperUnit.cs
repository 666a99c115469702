/*
 * Makes one bumper piece detach and tumble away when the bumper breaks; Crash starts the fall
 * coroutine, which Update steps through loopFall.
 */
using UnityEngine;
using System.Collections;

public class PlayerBumperUnit : GdMonoBehaviour {
    private GdCoroutine loopFall = new GdCoroutine();

    private void Update() {
        loopFall.Update();
    }
    public void Crash(int leftRight) {
        // Detaching first keeps the piece alive when its bumper is destroyed right after.
        transform.SetParent(null);
        loopFall.Start(LoopFall(leftRight));
        ExplosionManager.CreateMisfire(transform.position, true);
    }
    private IEnumerator LoopFall(int leftRight) {
        leftRight = (int)Mathf.Sign(leftRight);

        Vector2 vel = new Vector2(2f, 0);
        float gravity = 20;
        vel.x *= leftRight;

        // 回転速度
        float rotSpd = 180 * Random.Range(0.8f, 1.2f);

        while (true) {
            // 落下処理
            vel.y -= gravity * Time.deltaTime;

            // 回転処理
            float rotz = transform.eulerAngles.z;
            // Spin is 144 to 216 degrees per second, opposite in sign to leftRight, so a piece
            // flying right turns clockwise.
            rotz -= leftRight * rotSpd * Time.deltaTime;
            transform.eulerAngles = Vector3.forward * rotz;

            // 座標移動
            transform.Translate(vel * Time.deltaTime, Space.World);

            yield return null;
        }
    }
}
