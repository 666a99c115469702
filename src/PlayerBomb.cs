/*
 * Runs the player's bomb blast. The player is made invulnerable, and after a 0.3 s pause and the
 * charge sound, all enemies take bomb damage at 85% of the animation. The camera shakes if any
 * enemy was hit, then invulnerability ends, and the object is destroyed when the animation
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class PlayerBomb : GdMonoBehaviour
{
    [SerializeField] AudioClip seCharge;

    Animator anmBomb;

    //--------

    void Start()
    {
        anmBomb = GetComponentInChildren<Animator>();

        // 敵との当たり判定
        StartCoroutine(MainLoop());

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 360*Random.value));
    }

    IEnumerator MainLoop()
    {
        // しばらくプレイヤーを無敵にする
        GameManager.playerMuteki = true;

        // 落差を作る
        yield return new WaitForSeconds(0.3f);

        // アニメーションの終了まである程度待つ
        {
            // SE
            SoundPlayer.Play(seCharge);

            while(anmBomb.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.85f)
                yield return null;

            bool damage = EnemyManager.BombDamageAllEnemy();

            // ダメージを受けたなら
            if(damage == true)
                CameraShake.RandomShake(0.8f, 0.18f);

            GameManager.playerMuteki = false;

            while(anmBomb.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                yield return null;
        }
        
        // 削除
        Destroy(gameObject);
    }
}
