/*
 * Moves an item straight up at 10 units per second until its y reaches 5.5, fires
 * eventOnFinishRising, then drifts it slowly with a sine bob, reversing each axis past ±5 in x or
 * ±5.5 in y. Start records the base position and starts MainLoop; each Update steps that loop
 * first and then UpdatePosition, which moves basePos by velocity and writes basePos plus the bob
 * to the transform. MainLoop sets velocity and enableSin, and UpdatePosition reads them.
 */
using UnityEngine;
using System.Collections;
using System;

public class FlyingItemMove : MonoBehaviour {
    Vector2 velocity;
    bool enableSin;
    float deg;
    /// <summary>
    /// Position without the bob. Velocity moves this point, and the bob offset is added only when
    /// the transform is written.
    /// </summary>
    Vector2 basePos;
    public event Action eventOnFinishRising;

    GdCoroutine mainLoop = new GdCoroutine();

    void Start () {
        basePos = transform.position;
        mainLoop.Start(MainLoop());
    }

    void Update () {
        mainLoop.Update();
        UpdatePosition();
    }

    void UpdatePosition () {
        if (enableSin) {
            // The angle is in radians at 3 per second, so one bob lasts about 2.1 s. The wrap at
            // one turn bounds the value without a jump in the sine.
            deg += 3f * Time.deltaTime;
            deg = Mathf.Repeat(deg, Mathf.PI * 2f);
        }

        // Until enableSin is set, deg stays 0, so sin is 0 and the rise has no bob.
        float sin = Mathf.Sin(deg);
        float sinLen = 0.6f;

        basePos += velocity * Time.deltaTime;
        Vector3 pos = basePos;
        pos.y += sin * sinLen;

        transform.position = pos;
    }

    IEnumerator MainLoop () {
        velocity = Vector2.up * 10f;
        var limit = new Vector2(5f, 5.5f);
        while (transform.position.y < limit.y) {
            yield return null;
        }

        if (eventOnFinishRising != null) eventOnFinishRising();

        // sinで動かす
        // 一定の範囲から出ないように反射を繰り返す
        enableSin = true;
        // Resynced from the transform so the drift starts where the rise stopped, while the bob is
        // still near zero.
        basePos = transform.position;

        float maxSpd = 2f;
        float minSpd = 1f;
        velocity.y = UnityEngine.Random.Range(minSpd, maxSpd);
        // Drift always starts downward at 1 to 2 units per second on each axis, with the x
        // direction picked by a coin flip.
        velocity.y *= -1f;
        velocity.x = UnityEngine.Random.Range(minSpd, maxSpd);
        velocity.x *= UnityEngine.Random.value > 0.5f ? 1f : -1f;
        while (true) {
            // x limit
            if ((velocity.x > 0f && transform.position.x > limit.x) ||
                (velocity.x < 0f && transform.position.x < -limit.x)) {
                // Flipping only while moving outward stops the sign from toggling every frame
                // while the item is still beyond the limit.
                velocity.x *= -1f;
            }

            // y limit
            if ((velocity.y > 0f && transform.position.y > limit.y) ||
                (velocity.y < 0f && transform.position.y < -limit.y)) {
                velocity.y *= -1f;
            }

            yield return null;
        }
    }
}
