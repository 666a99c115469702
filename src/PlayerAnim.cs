/*
 * Drives the player's Spine animation as a chain of states (move, shot, jump and dead), each an
 * iterator run by corUpdate. Begin methods only queue the next state through SetNext, and Update
 * starts it after the current one has stepped, so a state may queue its successor from inside
 * itself. The shoot and dead events of PlayerMissileHolder start the shot and death states, and
 * once death is queued no later state can replace it. Each frame also shows the missile, arc mine
 * or laser cannon for PlayerShotGenerator.nextSp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnim : GdMonoBehaviour
{
    // スパインのパラメータ
    [SerializeField, Range(-1.0f, 1.0f)] float mix;
    [SerializeField] float threshold; // しきい値
    [SerializeField] float mixSmooth;

    [Space(10)]
    // SE
    [SerializeField] AudioClip seFinishReload;

    Spine.Unity.SkeletonAnimation sklAnim;
    
    Spine.TrackEntry track0;
    Spine.TrackEntry track1;
    /// <summary>
    /// Name of the animation on track 1, compared so that a move animation is not restarted every
    /// frame.
    /// </summary>
    string subAnim = string.Empty;

    public bool dirRight { get { return !sklAnim.skeleton.flipX; } }

    // ミサイル関連
    Vector2 defMisPos;
    Transform missileRoot;
    SpriteRenderer rendMissile;
    GameObject missile;
    // 特殊射撃関連
    GameObject arcMine, arcMineSight;
    GameObject laserShotCannon, laserShotSight;

	// PLAYER MOVEのコンポーネント
    PlayerMove move;
    PlayerMissileHolder missileHolder;

    GdCoroutine corUpdate = new GdCoroutine();
    IEnumerator nextUpdate;
    bool lockNextUpdate;

    //----------

    public void BeginJump()
    {
        SetNext(UpdateJump());
    }

    //----------

    void Awake()
    {
        // コンポーネント取得
        move = GetComponent<PlayerMove>();
        missileHolder = GetComponent<PlayerMissileHolder>();
        missileHolder.eventOnShoot += BeginShot;
        missileHolder.eventOnDead += BeginDead;

        sklAnim = transform.FindChild("PlayerSpineRoot").GetComponentInChildren<Spine.Unity.SkeletonAnimation>();

        // ミサイル情報取得
        missileRoot = transform.FindChild("MissileRoot");

        missile = missileRoot.Find("Missile").gameObject;
        rendMissile = missile.GetComponent<SpriteRenderer>();
        arcMine = missileRoot.Find("ShotArcMine").gameObject;
        arcMineSight = arcMine.transform.Find("Sight").gameObject;
        laserShotCannon = missileRoot.Find("PlayerLaserShotCannon").gameObject;
        laserShotSight = laserShotCannon.transform.Find("Sight").gameObject;

        // Rest position of the missile root, restored after a shot or a jump.
        defMisPos = missileRoot.transform.localPosition;
    }
    
    void Start()
    {
        BeginMove();
    }

    //-----------

    void BeginMove()
    {
        SetNext(UpdateMove());
    }

    void BeginShot(float shotSec)
    {
        SetNext(UpdateShot(shotSec));
    }

    void BeginDead()
    {
        var damager = GetComponent<PlayerDamage>();
        damager.enableHit = false;
        damager.enableHitEffect = false;

        SetNext(UpdateDead());
        // The lock is set after SetNext, so the death state itself still gets queued.
        lockNextUpdate = true;
    }

    void SetNext(IEnumerator next)
    {
        if(!lockNextUpdate)
            nextUpdate = next;
    }

    //==================

    void Update()
    {
        UpdateMissileFigure();

        corUpdate.Update();
        if(nextUpdate != null)
        {
            corUpdate.Start(nextUpdate);
            nextUpdate = null;
        }
    }

    void UpdateMissileFigure()
    {
        var shot = PlayerShotGenerator.nextSp;

        bool arc = (shot == PlayerShotGenerator.SpShot.Arc);
        bool laser = (shot == PlayerShotGenerator.SpShot.Laser);

        missile.SetActive(!(arc || laser));
        arcMine.SetActive(arc);
        arcMineSight.SetActive(arc);
        laserShotCannon.SetActive(laser);
        laserShotSight.SetActive(laser);
    }

	IEnumerator UpdateMove()
    {
        track0 = sklAnim.state.SetAnimation(0, "idle", true);

        while(true)
        {
			// 進行方向に合わせてミックスを動かす
            float aimMix = move.difX / threshold;
			// The target blend is move.difX over threshold, clamped to ±1; with threshold 0.5, a
			// difX of 0.25 gives 0.5, and Lerp eases mix toward it at mixSmooth per second.
			aimMix = Mathf.Min(aimMix, 1f);
			aimMix = Mathf.Max(aimMix, -1f);

			mix = Mathf.Lerp(mix, aimMix, mixSmooth * Time.deltaTime);

			// A mix of exactly 0 keeps whichever move animation was last chosen.
			if(mix > 0f)
				ChangeIdleAnim(true);
            else if(mix < 0f)
				ChangeIdleAnim(false);

            float realMix = Mathf.Abs(mix);

            // Track weights split by the blend's size; mix -0.3 gives idle 0.7 and the move
            // animation 0.3.
            track0.Mix = 1f - realMix;
            if(track1 != null)
                track1.Mix = realMix;

			yield return null;
        }
    }

    void ChangeIdleAnim(bool right)
    {
        string anim;

		// When the skeleton is flipped, the two move animations swap, so the choice follows the
		// sign of mix rather than the skeleton's facing.
		if(dirRight)
		{
			if(right)
                anim = "move_right";
			else
                anim = "move_left";
		}
		else
		{
			if(right)
                anim = "move_left";
			else
                anim = "move_right";
        }

        if(subAnim != anim)
        {
            subAnim = anim;
            track1 = sklAnim.state.SetAnimation(1, subAnim, true);
        }
    }

    //------------

    IEnumerator UpdateShot(float shotSec)
    {
        sklAnim.state.SetAnimation(0, "shot3", true);
        sklAnim.timeScale = 1;
        track1 = null;
        sklAnim.state.ClearTrack(1);
        // Each shot turns the skeleton to face the other way.
        sklAnim.skeleton.flipX = !sklAnim.skeleton.flipX;
        
		// 発射
		float sec = shotSec;
        while(sec > 0)
        {
            sec -= Time.deltaTime;
            sec = Mathf.Max(sec, 0);

            // ミサイル移動
            float t = 1 - sec/shotSec;

            // t runs from 0 to 1 over shotSec, moving the missile from y -7 up to its rest height
            // under the player and fading it from transparent black to white.
            float startY = -7; // 画面下
            // endY is recomputed every frame, so the missile follows the player while it rises.
            float endY = transform.position.y + defMisPos.y; // 機体少し下
            float curY = Mathf.Lerp(startY, endY, t);
            GdTransform.SetPositionY(missileRoot, curY);
            rendMissile.color = Color.Lerp(defStartColor, Color.white, t);
            
            yield return null;
        }

		// ミサイル
		missileRoot.localPosition = defMisPos;

        // SE
        SoundPlayer.Play(seFinishReload);

        // The move state resumes after the reload sound.
        BeginMove();
    }
    readonly Color defStartColor = new Color(0,0,0,0);

    //--------

    IEnumerator UpdateJump()
    {
		// ミサイル
		missileRoot.localPosition = defMisPos;
        rendMissile.color = Color.white;

        sklAnim.state.SetAnimation(0, "shot3", true);
        sklAnim.timeScale = 1;
        track1 = null;
        sklAnim.state.ClearTrack(1);

        yield return 0.3f;

        BeginMove();
    }

    //-------------

    IEnumerator UpdateDead()
    {
        move.enableControl = false;
        sklAnim.state.SetAnimation(0, "die", true);
        track1 = null;
        sklAnim.state.ClearTrack(1);
        missileRoot.gameObject.SetActive(false);

        // スローモーションをかける
        GdTimeManager.BeginSlowMotion(0, 0.5f);
        yield return GdTimeManager.WaitSlowmotion();
        GdTimeManager.BeginFadeSlowMotion(1.5f);
        yield return GdTimeManager.WaitSlowmotion();

        // 画面外へ行く
        gameObject.AddComponent<ScrollMove>();

        // 降下完了まで待機
        while(true)
        {
            // The player object is destroyed only once its y reaches -7.
            if(transform.position.y <= -7)
                break;
            yield return null;
        }

        Destroy(gameObject);
    }
}
