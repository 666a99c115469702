/*
 * Plays the player's scripted movements: the stage-start jump in, sinking and then flying off the
 * top, and flying in from below. Each Begin method hands an iterator to loopActing, a GdCoroutine
 * advanced from Update, and actingEnded reports when it has run out. Awake registers the component
 * as GameManager.player.
 */
using UnityEngine;
using System.Collections;

public class Player : GdMonoBehaviour
{
    [SerializeField] AudioClip seEnter;

    /// <summary>
    /// startEnterY is where the entry jump begins, and startY is where it ends.
    /// </summary>
    public static readonly float startEnterY = -7;
    public static readonly float startY = -3;

    public bool actingEnded { get {return loopActing.ended;} }
    PlayerMissileHolder missileHolder;

    // 少し沈んでから画面外へ飛んでいく
    public void BeginActing_GoOutside()
    {
        StartActing(LoopActing_GoOutside());
    }

    // 画面下からステージインする
    public void BeginActing_GoInside()
    {
        StartActing(LoopActing_GoInside());
    }

    //=======

    // ステージ開始時の降下
    public void BeginActing_StartEnter()
    {
        var pos = transform.position;
        pos.y = startEnterY;
        transform.position = pos;

        StartActing(LoopActing_StartEnter());
    }

    //========

    GdCoroutine loopActing = new GdCoroutine();

    void Awake()
    {
        GameManager.player = this;
    }

    void Update()
    {
        loopActing.Update();
    }

    void StartActing(IEnumerator acting)
    {
        loopActing.Start(LoopActingBase(acting));
    }
    IEnumerator LoopActingBase(IEnumerator acting)
    {
        yield return acting;
    }

    IEnumerator LoopActing_StartEnter()
    {
        var anim = GetComponent<PlayerAnim>();
        anim.BeginJump();

        // 操作不可
        GameManager.enablePlayerControl = false;

        SoundPlayer.Play(seEnter);

        // 画面外から入ってくる
        float y = startEnterY;
        // The jump follows y = -7 + 20t - 12.5t²: it peaks at y 1 after 0.8 s and stops at startY
        // on the way down, at about 1.37 s.
        float spd = 20f;
        float g = 25f;
        {
	        GdTransform.SetPositionX(transform, 0);
            GdTransform.SetPositionY(transform, y);

            // startYまで下がる
            while(true)
            {
                y += spd*Time.deltaTime;
                spd -= g*Time.deltaTime;

                GdTransform.SetPositionY(transform, y);
                // The speed check ignores the first pass through startY on the way up; control is
                // re-enabled only after the landing.
                if(spd < 0 && y <= startY)
                {
                    GdTransform.SetPositionY(transform, startY);
                    break;
                }
                yield return null;
            }
        }

        GameManager.ResetPlayerMove();

        // 操作可能に
        GameManager.enablePlayerControl = true;
    }

    IEnumerator LoopActing_GoOutside()
    {
        Vector2 spd;
        float aimY, spdY;

        // 少しだけ沈む
        aimY = transform.position.y - 0.5f;
        // Sinks 0.5 units at 0.7 units per second, taking about 0.7 s.
        spdY = 0.7f;

        // 沈む
        spd = -Vector2.up*spdY;
        while(true)
        {
            transform.Translate(spd*Time.deltaTime);
            if(transform.position.y <= aimY)
                break;
            yield return null;
        }

        yield return 0.1f;

        // 飛んでいく
        aimY = 8;

        spd = Vector2.zero;

        while(true)
        {
            // Then accelerates upward at 20 units per second squared, capped at jetSpeed, until y
            // 8.
            spd.y += 20 * Time.deltaTime;
            spd.y = Mathf.Min(spd.y, jetSpeed);

            transform.Translate(spd*Time.deltaTime);
            if(transform.position.y >= aimY)
                break;
            yield return null;
        }
    }


    IEnumerator LoopActing_GoInside()
    {
        // Starts at y -7 and rises at jetSpeed until y -1.
        transform.position = new Vector2(0, -7);

        Vector2 spd;
        float aimY;

        // 飛んでいく
        aimY = -1f;
        spd = Vector2.up * jetSpeed;
        while(true)
        {
            transform.Translate(spd*Time.deltaTime);
            if(transform.position.y >= aimY)
                break;
            yield return null;
        }

        // 沈む
         {
             aimY = -2f;
             float spdY = -3f;
         
            // Speed is reset to jetSpeed and braked at 50 units per second squared, so the player
            // first overshoots by 4 units, to about y 3, then descends at no more than 3 per
            // second until y -2.
            spd = Vector2.up * jetSpeed;
            while(true)
            {
                spd.y -= 50 * Time.deltaTime;
                spd.y = Mathf.Max(spd.y, spdY);

                transform.Translate(spd*Time.deltaTime);
                 if(transform.position.y <= aimY)
                     break;
                 yield return null;
             }
         }
         // 浮上
         while(true)
         {
            // The float eases the downward speed back to zero at 6 units per second squared, so
            // from -3 the player sinks about 0.75 further over 0.5 s.
            spd.y += 6 * Time.deltaTime;
            if(spd.y >= 0)
                break;
            transform.Translate(spd*Time.deltaTime);
            yield return null;
        }
    }
    readonly float jetSpeed = 20f;
}
