/*
 * Moves the player by relative touch drags. Each frame the drag delta, divided by the game screen
 * width and screen height and scaled by coef, the per-axis coefficients and the touch sensitivity
 * setting, shifts an aim point clamped to plus or minus limitX and limitY. The position then eases
 * toward that aim.
 */
using UnityEngine;

public class PlayerMove : GdMonoBehaviour {
    [SerializeField] private float moveXsmooth;//X360度タッチと、機体
    [SerializeField] private float difXCoef;//X360度タッチの、機体への反映具合
    [SerializeField] private float difYCoef;//Y360度タッチの、機体への反映具合
    [SerializeField] private float limitX, limitY;//移動限界
    [SerializeField] private float coef;

    private Vector2 aim, lastAim;
    private float defY;

    private bool touchBegan;

    public float difX { get; private set; }
    public float difY { get; private set; }
    public bool enableControl { get; set; }

    public void Reset() {
        touchBegan = false;
        aim = transform.position;
    }

    private void Awake() {
        // 初期値
        defY = transform.position.y;
    }
    private void Start() {
        aim.x = transform.position.x;
        aim.y = transform.position.y;
        enableControl = true;
    }
    private void UpdateX() {
        // タッチ値
        Vector2 curTouchPos = MMInput.moveTouchPos;

        // 位置取得
        if (MMInput.moveTouchBegan) {
            // A new touch restarts the aim at the current position, so dragging never jumps the
            // ship to the finger.
            aim.x = transform.position.x;
            aim.y = transform.position.y;
            touchBegan = true;
        }
        else if (MMInput.moveTouch) {
            if (!touchBegan) { touchBegan = true; }
            Vector2 dif = curTouchPos - MMInput.lastMoveTouchPos;
            dif.x /= UIBorder.gameScreenWidth;
            dif.y /= Screen.height;
            dif *= coef;
            // プレイヤーへの反映具合
            float senseCoef = 1 + GdSingleton<MMSettings>.instance.touchSenseRate;
            aim.x += dif.x * difXCoef * senseCoef;
            aim.y += dif.y * difYCoef * senseCoef;
        }
        // 移動限界チェック
        aim.x = Mathf.Clamp(aim.x, -limitX, limitX);
        aim.y = Mathf.Clamp(aim.y, -limitY, limitY);

        // 操作無効
        if (!enableControl) {
            // With control off the aim follows the ship, so it stays in place, and difX and difY
            // report that change in aim.
            aim = transform.position;
        }

        // 位置更新
        float smooth = moveXsmooth * Time.deltaTime;
        Vector3 pos = transform.position;

        pos.x = Mathf.Lerp(pos.x, aim.x, smooth);
        transform.SetPositionX(pos.x);
        pos.y = Mathf.Lerp(pos.y, aim.y, smooth);
        transform.SetPositionY(pos.y);

        // 横移動量
        difX = aim.x - lastAim.x;
        difY = aim.y - lastAim.y;

        lastAim.x = aim.x;
        lastAim.y = aim.y;
    }
    private void UpdateY() {
        float min = defY;

        float spd = 4 * Time.deltaTime;
        float posY = Mathf.Lerp(transform.position.y, min, spd);
        transform.SetPositionY(posY);

        if (posY < -6.5f) {
            Destroy(gameObject);
        }
    }
    private void Update() { UpdateX(); }
}
