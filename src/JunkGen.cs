using UnityEngine;

/// <summary>
/// Spawns one junk part per sprite at this object's position, each scaled and tinted from the
/// inspector values.
/// </summary>
public class JunkGen : GdMonoBehaviour {
    [SerializeField] Sprite[] sprites;
    [SerializeField, Space(30)] GameObject pfbPart;
    [SerializeField] float scale = 1f;
    [SerializeField] Color spriteColor = Color.white;

    public void Generate (DamageGiver giver) {
        // When the damage came from DamageGiver.Other and the player skill allows junk attacks,
        // only the first three parts are marked as attackers. For example, five sprites give three
        // attackers and two plain parts.
        int junkNum = 3, curNum = 0;
        foreach (var s in sprites) {
            var ins = InstantiateGameObject(pfbPart, transform.position);
            ins.transform.localScale = new Vector2(scale, scale);
            var spr = ins.GetComponent<SpriteRenderer>();
            spr.sprite = s;
            spr.color = spriteColor;

            if (giver == DamageGiver.Other) {
                if (GdSingleton<PlayerSkill>.instance.canJunkAttack) {
                    if (curNum < junkNum) {
                        curNum++;
                        var part = ins.GetComponent<JunkPart>();
                        part.junkAttack = true;
                    }
                }
            }
        }
    }
}
