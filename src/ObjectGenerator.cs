/*
 * Picks spawn positions between walls at the height of this object's transform. GetGenerateRange
 * casts rays along the x axis against the Wall layer to find the open span. objPos and GetObjPos
 * pick a random x inside that span and fall back to other positions when either ray hits nothing.
 */
using UnityEngine;

//オブジェクトの出現位置を管理する。
public class ObjectGenerator : GdSingleton<ObjectGenerator> {
  //レアモノ出現ポイント
  static public Vector2 rarePos {
    get {
      return instance.rare.position;
    }
  }
  //画面范囲内　ランダム位置
  static public Vector2 objPos {
    get {
      Vector2 orgPos = instance.transform.position;
      Vector2 min, max;
      bool res = instance.GetGenerateRange(orgPos, out min, out max);

      // Trims 30% of the span from each side and then limits it to -4..4. For example, a span from
      // -5 to 5 becomes -2 to 2.
      float narrow = (max.x - min.x) * 0.3f;
      min.x += narrow;
      max.x -= narrow;

      float xExt = 4f;
      min.x = Mathf.Max(-xExt, min.x);
      max.x = Mathf.Min( xExt, max.x);

      Vector2 pos;
      if(res) {
        pos = new Vector2(Random.Range(min.x, max.x), min.y);
      }
      else {
        // With no walls found, x is taken near the player and clamped to the stage limits, while y
        // stays at this object's height.
        pos = orgPos;
        pos.x = GameManager.playerPos.x + GdUtil.RndRange(0.5f);
        pos.x = Mathf.Clamp(pos.x, -GameParam.xLimit, GameParam.xLimit);
      }
      return pos;
    }
  }
  //必要な幅を申告すると、それに合致した座標を返す
  static public Vector2 GetObjPos(float width) {
    Vector2 orgPos = instance.transform.position;
    Vector2 min, max;
    bool res = instance.GetGenerateRange(orgPos, out min, out max);

    Vector2 pos;
    if(res) {
      // Shrinks the span by half the width on each side so an object that wide fits. For example,
      // -3..3 with width 2 gives -2..2.
      min.x += width * 0.5f;
      max.x -= width * 0.5f;
      pos = new Vector2(Random.Range(min.x, max.x), min.y);
    }
    else {
      pos = orgPos;
    }
    return pos;
  }

  //オブジェクトの生成
  public GameObject CreateObject(GameObject pfb, bool front = true) {
    return InstantiateGameObject(pfb, objPos);
  }

  //  指定したＬａｙｅｒＭａｓｋのレイヤから  オブジェクトのＧｅｎｅｒａｔｅ可能な範囲を取得
  public bool GetGenerateRange(Vector2 orgPos, out Vector2 min, out Vector2 max) {
    min = orgPos;
    max = orgPos;

    //  orgPosの左の方向を調査
    RaycastHit2D[] hitsL = Physics2D.RaycastAll(
        orgPos + Vector2.right * -1000f,
        Vector2.right,
        float.PositiveInfinity,
        LayerMask.GetMask(new string[] { "Wall"})
      );
    if(hitsL.Length == 0) {
      return false;
    }

    // The largest hit x of the rightward ray becomes max.x, and the smallest hit x of the leftward
    // ray below becomes min.x.
    float posMax = float.MinValue;
    foreach(var hit in hitsL) {
      if(hit.point.x > posMax) {
        posMax = hit.point.x;
      }
    }
    max.x = posMax;

    //  orgPosの右の方向を調査
    RaycastHit2D[] hitsR = Physics2D.RaycastAll(
        orgPos + Vector2.right * 1000f,
        -Vector2.right,
        float.PositiveInfinity,
        LayerMask.GetMask(new string[] { "Wall"})
      );
    // If this second ray finds nothing, max.x keeps the value already set above.
    if(hitsR.Length == 0) {
      return false;
    }

    float posMin = float.MaxValue;
    foreach(var hit in hitsR) {
      if(hit.point.x < posMin) {
        posMin = hit.point.x;
      }
    }
    min.x = posMin;

    return true;
  }

  [SerializeField]
  Transform rare = null;

  void OnDrawGizmos() {
    if(Application.isPlaying == false) {
      return;
    }
    //  出現する座標（の左右端）を赤と青の球で描く
    Vector2[] mins = new Vector2[2];
    Vector2[] maxs = new Vector2[2];


    //  一般オブジェクト生成位置
    GetGenerateRange(transform.position, out mins[0], out maxs[0]);

    //  レアオブジェクト生成位置
    GetGenerateRange(rare.position   , out mins[1], out maxs[1]);

    for(int i=0; i<2; ++i) {
      Gizmos.color = Color.red;
      Gizmos.DrawSphere(mins[i], 0.1f);

      Gizmos.color = Color.blue;
      Gizmos.DrawSphere(maxs[i], 0.1f);
    }
  }
}
