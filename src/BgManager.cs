/*
 * Scrolls a vertical loop of background sprites and manages which background prefab is shown.
 * BGScroll moves its lead sprite each frame by spd times the shared static
 * BgManager.scrollSpdRate. It then restacks the other sprites at a fixed spacing from the lead and
 * wraps the lead to the far end once it passes minY. The sign of the rate at Start picks the
 * direction. BgManager keeps one background child, replaces it when the selected number changes,
 * and runs the SpeedUp coroutine, which raises the shared rate and the ambient pitch together and
 * then fades the volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGScroll : MonoBehaviour {
	public GameObject[] sprites; // 長さ３ぐらい
	public float spd;

	private int curTop;
	private float height;
	private float minY;

	void Start () {
		if ( BgManager.scrollSpdRate >= 0f ) {
			curTop = 0;
			// Spacing comes from the second sprite's local y, so at least two sprites are needed;
			// minY, one spacing below zero, is where the lead sprite wraps.
			height = sprites[1].transform.localPosition.y;
			minY = -height;
		} else {
			// For reverse scrolling the last sprite leads and wraps once it rises above one
			// spacing.
			curTop = sprites.Length-1;
			height = sprites[1].transform.localPosition.y;
			minY = height;
			for ( int i = 0; i < sprites.Length; ++i ) {
				// The stack is laid out top-down: with three sprites and height 10 they sit at 20,
				// 10 and 0.
				float y = ( sprites.Length-1-i )*height;
				GdTransform.SetLocalPosY( sprites[i].transform, y );
			}
		}
	}

	void Update() {
		float add = spd * BgManager.scrollSpdRate;
		// Only the lead sprite moves with time; every other sprite is placed from it below, so the
		// gaps cannot drift.
		Vector2 pos = sprites[curTop].transform.localPosition;
		pos.y -= add*Time.deltaTime;
		sprites[curTop].transform.localPosition = pos;

		if ( BgManager.scrollSpdRate >= 0f ) {
			for ( int i = 1; i < sprites.Length; ++i) { // 最上位の１つ下、から
				// Indices wrap: with curTop 2 of 3, the sprites placed are 0 and then 1.
				int idx = curTop + i;
				if (idx >= sprites.Length) {
					idx -= sprites.Length;
				}
				pos.y += height;
				sprites[idx].transform.localPosition = pos;
			}

			// With height 10 and three sprites, a lead at -10.5 jumps to 19.5, and the next index
			// becomes the lead.
			if ( sprites[curTop].transform.localPosition.y < minY ) {
				pos = sprites[curTop].transform.localPosition;
				pos.y += height * sprites.Length;
				sprites[curTop].transform.localPosition = pos;
				curTop++;
				if ( curTop >= sprites.Length ) {
					curTop = 0;
				}
			}
		} else {
			for ( int i = 1; i < sprites.Length; ++i ) { // 最上位の１つ下、から
				int idx = curTop - i;
				if ( idx < 0 ) {
					idx += sprites.Length;
				}
				pos.y -= height;
				sprites[idx].transform.localPosition = pos;
			}
		
			// Mirror of the forward case: a lead above minY drops by height times the count, and
			// the previous index becomes the lead.
			if ( sprites[curTop].transform.localPosition.y > minY ) {
				pos = sprites[curTop].transform.localPosition;
				pos.y -= height * sprites.Length;
				sprites[curTop].transform.localPosition = pos;
				curTop--;
				if ( curTop < 0 ) {
					curTop = sprites.Length-1;
				}
			}
		}
	}
}
public class BgManager : GdSingleton<BgManager> {
	[SerializeField] GameObject[] bgs;

	AudioSource adAmbient;


	GameObject goCurBg;

	GameObject refSpeedLine;

	public static int dbgBgNo = 1;

	int curBgNo = -1;

	/// <summary>
	/// Shared by every BGScroll; SpeedUp, _ResetScrollSpeed and SetScrollSpeedRate write it.
	/// </summary>
	public static float scrollSpdRate { get; private set; }


	public static void SetupBg() {
		instance._SetupBg();
	}
	public static void SetupBg(int bgIdx) {
		instance._SetupBg(bgIdx);
	}
	public static void ScrollSpeedUp() {
		instance._ScrollSpeedUp();
	}
	public static void ResetScrollSpeed() {
		instance._ResetScrollSpeed();
	}
	public static void SetScrollSpeedRate(float rate) {
		scrollSpdRate = rate;
	}


	void _ScrollSpeedUp() {
		StartCoroutine(SpeedUp());
	}

	void _ResetScrollSpeed() {
		scrollSpdRate = 1.0f;
		adAmbient.volume = 0.15f;
		adAmbient.pitch = 1f;
	}




	// stageが変化するときは、呼ばないこと
	void SetupBgFor1stTime() {
		dbgBgNo = 1;

		instance.curBgNo = -1;
		instance._ResetScrollSpeed();
		instance._SetupBg();
	}


	// -------------------
	//   MonoBehaviour
	// -------------------
	void Awake() {
		adAmbient = GetComponent<AudioSource>();
		refSpeedLine = transform.Find("Speed_line").gameObject;

		SetupBgFor1stTime();
	}


	// -------------------

	void _SetupBg() {
		// If the loaded number equals dbgBgNo, the destroy and rebuild are skipped.
		if ( curBgNo == dbgBgNo ) return;

		if ( goCurBg != null )
			GameObject.Destroy( goCurBg );

		curBgNo = dbgBgNo;
		// dbgBgNo is 1-based; a value outside 1..bgs.Length falls back to 1.
		if ( curBgNo < 1 || bgs.Length < curBgNo ) curBgNo = 1;


		refSpeedLine.SetActive( curBgNo != 4 );


		int goIdx = curBgNo-1;
		goCurBg = InstantiateGameObjectAsChild(bgs[goIdx]);
	}

	void _SetupBg(int bgIdx) {

		if ( goCurBg != null )
			GameObject.Destroy( goCurBg );

		// Setting -1 makes the next parameterless SetupBg rebuild even if dbgBgNo is unchanged.
		// Here bgIdx is 0-based.
		curBgNo = -1;

		goCurBg = InstantiateGameObjectAsChild(bgs[bgIdx]);
	}

	// -------------------
	//   Elements
	// -------------------
	IEnumerator SpeedUp() {
		float sec = 2f;

		{
			float maxSpd = 2f;
			// Rate and pitch rise linearly and reach their maximums together after sec seconds:
			// from rate 1, addSpd is 0.5 per second.
			float addSpd = (maxSpd-scrollSpdRate)/(sec);

			float maxPitch = 5f;
			float addPitch = (maxPitch-adAmbient.pitch) / (sec);

			while ( true ) {
				scrollSpdRate += addSpd * Time.deltaTime;
				adAmbient.pitch += addPitch * Time.deltaTime;

				if ( scrollSpdRate >= maxSpd ) {
					scrollSpdRate = maxSpd;
					// The loop stops on the rate, so the pitch is snapped to its maximum here.
					adAmbient.pitch = maxPitch;
					break;
				}
				yield return null;
			}
		}

		// ピッチがマックスになったら、音を小さくしていく
		{
			yield return new WaitForSeconds(1.5f);
			float fadeSec = 1.0f;

			float minVol = 0.01f;
			// After a 1.5 s hold, the volume falls linearly to 0.01 over one second;
			// _ResetScrollSpeed restores 0.15 and pitch 1.
			float volSpd = (adAmbient.volume-minVol) / fadeSec;

			while ( true ) {
				adAmbient.volume -= volSpd*Time.deltaTime;

				if ( adAmbient.volume <= minVol ) {
					adAmbient.volume = minVol;
					break;
				}
				yield return null;
			}
		}
	}
}
