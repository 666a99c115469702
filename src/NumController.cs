/*
 * Shows a clamped integer as digit sprites. One separate image is used for single-digit values and
 * one image per digit otherwise. The imageRanks length, read in Awake, sets how many low digits
 * are kept.
 */
using UnityEngine;
using UnityEngine.UI;

//UIで数字を表示するための汎用クラス
public class NumController : GdMonoBehaviour {
  public int num {
    get {
      return _num;
    }
    set {
      if(value == lastNum) {
        return;
      }

      _num = value;
      _num = Mathf.Max(num, min);
      _num = Mathf.Min(num, max);
      lastNum = _num;

      // Counts decimal digits: 305 gives 3, and 0 gives 0, which the single-image branch below
      // still shows as the sprite for 0.
      int ranks = 0;
      int n2 = _num;
      while(n2 > 0) {
        n2 /= 10;
        ranks++;
      }

      n2 = _num;
      // Stores digits lowest first, so 305 becomes 5, 0, 3 in the first three slots.
      for(int i=0; i<eachNum.Length; ++i) {
        eachNum[i] = n2 % 10;
        n2 /= 10;
      }
      if(ranks <= 1) {
        for(int i=0; i<imageRanks.Length; ++i) {
          imageRanks[i].enabled = false;
        }
        imageRankOnly1.enabled = true;
        if(eachNum.Length > 0) {
          imageRankOnly1.sprite = numberSprites[eachNum[0]];
        }
        imageRankOnly1.SetNativeSize();
      }
      else {
        imageRankOnly1.enabled = false;
        for(int i=0; i<eachNum.Length; ++i) {
          imageRanks[i].enabled = (i < ranks);
          imageRanks[i].sprite = numberSprites[eachNum[i]];
          imageRanks[i].SetNativeSize();
        }
      }
    }
  }

  int _num = 0;
  int numRanks = 0;
  int[] eachNum;
  int lastNum = 0;

  [SerializeField]
  Image imageRankOnly1 = null;
  [SerializeField]
  Image[] imageRanks = null;
  [SerializeField]
  Sprite[] numberSprites = null;
  [Space(10)]
  [SerializeField]
  int min;
  [SerializeField]
  int max;

  void Awake() {
    numRanks = imageRanks.Length;
    eachNum = new int[numRanks];
  }
}
