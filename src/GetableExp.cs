/*
 * Moves a pooled experience pickup. After a random pop it falls under gravity and bounces on a
 * floor at y -5.8 a set number of times. Once it has started falling and comes within range of the
 * player, it switches for good to homing toward GameManager.playerPos with growing speed.
 * ReuseObject resets the motion state for each reuse, the vol setter sizes the item by amount, and
 * HitCheck awards the amount through GameManager.EventOnGetExp and returns the object to the pool.
 */
using UnityEngine;

public class GetableExp : GdPoolObject 
{
    // 点滅
    [SerializeField] GdBlinkRenderer blinker;

    // 吸収
    [Space(10)]
    [SerializeField] float suckRad; // 吸収範囲
    [SerializeField] float suckAcc; // 吸収加速度
    // 跳ねる
    [Space(10)]
    [SerializeField] float g; // 重力
    [SerializeField] int boundNum; // 跳ねる回数
    [SerializeField] float boundSpd; // 跳ねる速さ
    // 射出
    [SerializeField] float popYSpd; // 初期速度
    [SerializeField] float popXSpd;

    //--------
    Rigidbody2D rb;
    int _vol; // 経験値量 
    public int vol {
        set{
            _vol = value;

            float scale = 1.2f;
            // Amounts below bigVol (20) get scale 0.45, others 1.2; ReuseObject writes _vol
            // directly, so a reset leaves the scale as it was.
            if(_vol < bigVol) // 小なら
                scale = 0.45f; // 小さく
            transform.localScale = Vector2.one * scale;
        }
        get {
            return _vol;
        }
    }
    public static readonly int bigVol = 20;

    //--------
    
    public void ForceSuck()
    {
        suck = true;
    }

    /// <summary>
    /// Resets the state for reuse from the pool, the bounce count included.
    /// </summary>
    public override void ReuseObject()
    {
        _vol = 0;
        // Bounces decrement boundNum, so it is restored from defBoundNum, the inspector value
        // captured in Awake.
        boundNum = defBoundNum;
        canSuck = false;
        suck = false;
        suckSpd = 0;
        curBoundSpd = 0;
        spd = 0;
        dir = Vector2.zero;

        // Each reuse pops upward at 40-100% of popYSpd, with a random sideways speed of up to
        // popXSpd either way.
        vel.y = popYSpd * Random.Range(0.4f, 1f);
        vel.x = Random.Range(-popXSpd, popXSpd);
        curBoundSpd = boundSpd * Random.Range(0.8f, 1f);

        blinker.blink = false;
    }
    
    //--------

    void Awake()
    {
        var col = GetComponent<BoxCollider2D>();
        colSize = col.size;

        rb = GetComponent<Rigidbody2D>();
        defBoundNum = boundNum;
    }

    bool canSuck = false; // 吸収可能
    bool suck = false; // 吸収中
    float suckSpd; // 吸収速度
    float curBoundSpd;
    int defBoundNum;
    Vector2 vel; // 速度
    Vector2 colSize;
    float spd; // 速さ
    Vector2 dir;

    void Update()
    {
        // 横方向に減速
        vel.x *= 0.99f;

        Vector2 dif = GameManager.playerPos - rb.position;
        float dist = dif.magnitude;
        // dif becomes the unit direction to the player and dist the distance; both feed the range
        // test and the homing step.
        dif /= dist;

        // 吸収状態でないなら
        if(suck == false)
        {
            // 経験値の吸収可能化
            if(vel.y < 0)
                canSuck = true;

            // 吸収開始
            {
                // 拡張アビリティなら吸収範囲広げる
                float rad = suckRad;
                // The range doubles with the expansion skill; canSuck is set only once the item
                // falls, so a fresh pop rises before it can be caught.
                if(GdSingleton<PlayerSkill>.instance.canExpandSuckingExp)
                    rad *= 2;

                // プレイヤーに近づくと経験値を吸収
                if(canSuck && dist <= rad)
                {
                    suck = true;
                    // Homing starts at the current speed, keeping the pop's momentum.
                    suckSpd = vel.magnitude;
                }
            }

            // 移動
            {
                // 重力が下向きに加算される
                vel.y -= g * Time.deltaTime;

                // 経験値の位置を変更
                rb.MovePosition(rb.position + vel*Time.deltaTime);
            }
            
            // 速さ、向きを更新
            spd = vel.magnitude;
            dir = vel/spd;

            // 跳ねる
            if( rb.position.y <= -5.8f // 地面に下りてきて
                && vel.y < 0 // 落ちてて
                && boundNum > 0) // 跳ねる回数が残ってるなら
            {
                // 地面を下回らない
                float defY = - 5.8f;
                // Landing while falling snaps y to -5.8 and sends the item back up at curBoundSpd,
                // which drops 20% per bounce (5, 4, 3.2 for a start of 5); with no bounces left it
                // falls through and is finished below -7.
                Vector2 v = rb.position;
                v.y = defY;
                rb.MovePosition(v);

                // 跳ねる回数を減らす
                boundNum--;

                // 上へ移動させる
                vel.y = curBoundSpd;

                // 跳ねる速度を弱くする
                curBoundSpd *= 0.8f; 
            
                // 最後に跳ねるとき点滅させる
                blinker.blink = boundNum <= 0;
            }

            // 画面下に行ったなら消える
            if(rb.position.y <= -7f)
                FinishPoolObj();
        }
        else // suck == true
        {
            // 吸収速度が加速する
            suckSpd += suckAcc * Time.deltaTime;
            // 速さが上限を超えない
            suckSpd = Mathf.Min(suckSpd, suckAcc);

            // suckSpd grows by suckAcc per second and is capped at suckAcc itself, so full speed
            // is reached within a second.
            Vector2 mov = dif * suckSpd;

            // 経験値の位置を変更
            rb.MovePosition(rb.position + mov*Time.deltaTime);

            // 速さ、向きを更新
            spd = suckSpd;
            dir = dif;
        }
    }

    // プレイヤーとの当たり判定
    void HitCheck()
    {
        // The box is cast backwards over this frame's travel, so contact along the path just
        // covered counts, not only contact at the end point.
        var hit = Physics2D.BoxCast(rb.position,
                                colSize, 0, -dir, spd*Time.deltaTime,
                                LayerMask.GetMask("Player"));
        if(hit)
        {
            // 経験値を与える
            GameManager.EventOnGetExp(vol);

            // このオブジェクトを非表示に
            FinishPoolObj();
        }
    }
}
