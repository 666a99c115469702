using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Flies a debris piece along a gravity arc with a random launch velocity and spin, and removes it
/// once it falls to y −15. A part flagged junkAttack before Start gets a smoke child and damages
/// every enemy overlapping a box the size of its sprite bounds; on a hit the sprite is hidden
/// before removal. LoopMain calls UpdateMain each frame, and UpdateMain switches the coroutine to
/// LoopWaitEffect on either exit.
/// </summary>
public class JunkPart : GdMonoBehaviour {
    public static float gravity = -30f;

    [SerializeField] GameObject pfbJunkSmoke;

    public Vector2 velocity { get; set; }
    public float rotZ { get; set; }
    public bool junkAttack { get; set; }

    Vector2 colSize;
    GameObject goSmoke;
    SpriteRenderer spr;
    GdCoroutine mainLoop = new GdCoroutine();

    void Start () {
        float spdMax = 5f;
        float upMax = 15f;
        var vec = velocity;
        // x is uniform in −5..5 and y in 0..15, so parts burst sideways and upward only. For
        // example, a value of 0.2 gives x = 5·0.4 − 5 = −3.
        vec.x = spdMax * UnityEngine.Random.value * 2 - spdMax;
        vec.y = upMax * UnityEngine.Random.Range(0f, 1f);
        velocity = vec;

        float rotRandMax = 360f;
        rotZ = rotRandMax * UnityEngine.Random.value;
        // The spin sign is opposite to the x direction, so a part moving right turns clockwise.
        if (velocity.x > 0) { rotZ *= -1; }

        // junkAttack must be set before Start runs, because the sprite reference, box size and
        // smoke are set up only here.
        if (junkAttack) {
            spr = GetComponent<SpriteRenderer>();
            var rdr = GetComponent<Renderer>();
            colSize = rdr.bounds.size;

            float magnification = rdr.bounds.size.x;
            // The smoke follows the sprite's width, held between 0.25 and 0.56.
            magnification = Mathf.Clamp(magnification, 0.25f, 0.56f);
            goSmoke = InstantiateGameObjectAsChild(pfbJunkSmoke);
            goSmoke.transform.localScale = Vector3.one * magnification;
        }
        mainLoop.Start(LoopMain());
    }

    void Update () {
        mainLoop.Update();
    }

    void UpdateMain () {
        var v = velocity;
        v.y += gravity * Time.deltaTime;
        velocity = v;

        var pos = (Vector2)transform.position;
        pos += velocity * Time.deltaTime;
        transform.position = pos;

        // 画面外に出たら削除
        if (pos.y <= -15f) {
            mainLoop.SetNext(LoopWaitEffect());
            // Returning skips the rotation and the damage check on the frame the part leaves.
            return;
        }
        else {
            var euler = transform.rotation.eulerAngles;
            euler.z += rotZ * Time.deltaTime;
            transform.rotation = Quaternion.Euler(euler);
        }

        // junk attack
        if (junkAttack) {
            EnemyManager.HitResult hitres;
            bool hit = EnemyManager.DamageAllEnemy(transform.position,
                colSize, out hitres, DamageGiver.Other);
            if (hit) {
                mainLoop.SetNext(LoopWaitEffect());
                return;
            }
        }
    }

    IEnumerator LoopMain () {
        while (true) {
            UpdateMain();

            yield return null;
        }
    }

    IEnumerator LoopWaitEffect () {
        if (junkAttack) {
            // Hiding only this sprite leaves the smoke child showing until the object is
            // destroyed.
            spr.enabled = false;
            yield return 1f;
        }

        Destroy(gameObject);
    }
}
