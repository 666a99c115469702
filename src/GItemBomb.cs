/*
 * Pickup whose effect spawns the pfbBomb prefab at the item's position.
 */
using UnityEngine;

public class GItemBomb : GetableItem {
    [SerializeField] GameObject pfbBomb;

    protected override void ApplyEffect () {
        InstantiateGameObject(pfbBomb, transform.position);
    }
}
