/*
 * Animates the discarded laser gun: it hides its flare and energy effects, spins a child transform
 * at 180 degrees per second in a random direction, and drops from rest under gravity 20 with no
 * end condition.
 */
using UnityEngine;
using System.Collections;

public class PlayerLaserGunGarbage : GdMonoBehaviour {
    [SerializeField] private GameObject refEffFlare, refEffEnergy;
    [SerializeField] private Transform rootRot;

    private GdCoroutine mainLoop = new GdCoroutine();

    private void Start() {
        mainLoop.Start(MainLoop());
    }
    private void Update() {
        mainLoop.Update();
    }
    private IEnumerator MainLoop() {
        // 非表示
        refEffEnergy.SetActive(false);
        refEffFlare.SetActive(false);

        // ランダム回転
        float rotSpd = 180;
        rotSpd *= (Random.value > 0.5f) ? 1 : -1;

        // 落下処理
        float gravity = 20;
        float spdY = 0;

        while (true) {
            // Z回転
            float z = rootRot.rotation.eulerAngles.z;
            z += rotSpd * Time.deltaTime;
            // Rotation is applied to rootRot while position moves this transform, so the spin does
            // not swing the fall path.
            rootRot.rotation = Quaternion.Euler(Vector3.forward * z);

            // 落下
            spdY += - gravity * Time.deltaTime;
            float y = transform.position.y;
            y += spdY * Time.deltaTime;
            transform.SetPositionY(y);

            yield return null;
        }
    }
}
