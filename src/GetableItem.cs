/*
 * Base for pickups: each frame it checks for overlap between a box the size of its collider and
 * the Player layer, and on a hit runs the subclass ApplyEffect and destroys itself. Pickup is
 * blocked until the item is armed and while the static canGet is false.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class GetableItem : GdMonoBehaviour {
    public static bool canGet = true;

    BoxCollider2D col;
    bool can;

    void Start () {
        col = GetComponent<BoxCollider2D>();
        // An item with a FlyingItemMove is armed only when its rise ends, so it cannot be taken in
        // flight; other items are armed at once.
        var flyingMove = GetComponent<FlyingItemMove>();
        if (flyingMove != null) {
            flyingMove.eventOnFinishRising += () => can = true;
        } else {
            can = true;
        }
    }

    void Update () {
        if (can && canGet) {
            // A zero cast distance turns this into an overlap test at the item's position with no
            // rotation.
            var hit = Physics2D.BoxCast(transform.position, col.size, 0f,
                Vector2.up, 0f, LayerMask.GetMask("Player"));
            if (hit) {
                ApplyEffect();

                Destroy(gameObject);
            }
        }
    }

    protected abstract void ApplyEffect ();
}
