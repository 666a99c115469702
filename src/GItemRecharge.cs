/*
 * Pickup whose effect recharges the player's shield through GameManager.
 */
using UnityEngine;

public class GItemRecharge : GetableItem {
    protected override void ApplyEffect () {
        GameManager.RechargePlayerShield();
    }
}
