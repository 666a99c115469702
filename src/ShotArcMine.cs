/*
 * Drives a fired arc mine through two phases. StartShot begins BeforeActive, where the mine spins,
 * moves at the given speed and arms on its first wall or enemy hit. That hit switches it once to
 * Active, where it sinks with growing speed, plays a looping sound, shakes and damages each
 * overlapping enemy collider at most once. Update advances both GdCoroutine loops, moves the
 * object by spd and runs the circle cast every frame; the state sets the radius, the layer mask
 * and the loop mainLoop runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/** @class ShotArcMine
 *  @brief アークマインのクラス
 *  
 */
public class ShotArcMine : GdMonoBehaviour
{
/** @enum State
 *  @brief 状態
 *  
 */
	enum State
	{
		BeforeActive,
		Active,
	}

	[SerializeField] private GameObject refEff;				//エフェクトの元
	[SerializeField] private Transform trnsArcmine;			//アークマインのTransform
	[SerializeField] private Transform trnsGlow;			//グローのTransform
	[SerializeField] private Transform trnsField;			//地雷原のTransform
	[SerializeField] private AudioSource audioSource;		//AudioSource
	[SerializeField] private float beforeRad;				//地雷の大きさ
	[SerializeField] private float afterRad;				//起爆時のサイズ
	[SerializeField] private float hoveringSec;				//どれだけの時間浮遊するのか
	[SerializeField] private float fallingSpd;				//落下速度
	[SerializeField] private float fallingAcc;				//落下速度の加速度
	[SerializeField] private AudioClip seShot;				//発射時の音
	[SerializeField] private AudioClip seActive;			//起爆時の音

	State state;          //現在の状態
	float rad;			  //地雷の大きさ
	float spd;			  //速度
	float defFieldScale;  //地雷原のスケール
	int mask;			  //当たり判定が有効になるレイヤーマスク

	GdCoroutine mainLoop = new GdCoroutine();
	GdCoroutine loopActiveAnim = new GdCoroutine();

	//ヒットしたオブジェクトのインスタンスIDを格納するリスト
	List<int> listHitInstance = new List<int>();

	//------------------------------------------------------------
	public void StartShot(float spd)
	{
		ChangeState(State.BeforeActive, spd);
	}

	//------------------------------------------------------------
	/** @brief
	 *  状態の変更
	 */
	void ChangeState(State next, float nextSpd)
	{
		//状態をnextに更新
		state = next;
		// Speed is set per state: StartShot passes the launch speed, the switch to Active passes
		// 0, and MainLoopActive then replaces that with the falling speed.
		spd = nextSpd;

		//選択中の状態によって次に適用する値を更新
		rad = (state == State.BeforeActive) ? beforeRad : afterRad;
		// Active tests enemies only, while BeforeActive also includes the Wall layer, so walls can
		// stop the mine only before it arms.
		mask = (state == State.Active) ? EnemyDefault.enemyLayerMask : EnemyDefault.enemyLayerMask | LayerMask.GetMask("Wall");

		//状態別のループ処理を開始
		mainLoop.Start((state == State.BeforeActive) ? MainLoopBeforeActive() : MainLoopActive());
	}


	#region override methods

	//------------------------------------------------------------
	void Start()
	{
		//地雷原の半径を保持しておく
		if (trnsField)
			defFieldScale = trnsField.localScale.x;
	}

	//------------------------------------------------------------
	void Update()
	{
		// The loops run before the move, so a speed change a loop makes this frame is used by the
		// Translate and the cast right after.
		mainLoop.Update();
		loopActiveAnim.Update();

		//移動
		transform.Translate(spd * Vector2.up * Time.deltaTime, Space.World);

		//当たり判定
		HitCheck();	
	}

	#endregion

	#region private methods

	//------------------------------------------------------------
	void HitCheck()
	{
		// Cast length is the distance moved this frame, |spd| * deltaTime, with radius and mask
		// taken from the current state.
		var hits = Physics2D.CircleCastAll(transform.position, rad, Vector2.up * -Mathf.Sign(spd), Mathf.Abs(spd) * Time.deltaTime, mask);
		bool removeBullet = false;
		foreach (RaycastHit2D h in hits)
		{
			if (h.collider.tag == "Wall")
			{//当たったのが壁だったら
				removeBullet = true;
				continue;
			}
			if (state == State.Active)
			{
				int iid = h.collider.GetInstanceID();
				// In Active, an instance ID already in the list is skipped, so each collider is
				// damaged once per mine; the list is never cleared, so this holds for the whole
				// Active phase.
				if (listHitInstance.Contains(iid) == true) continue;
				listHitInstance.Add(iid);		//当たったオブジェクトのインスタンスIDを保存しておく
			}
			//弾に当たった
			EnemyManager.MissileHitInfo info = EnemyManager.DamageEnemyByMissile(h.collider.gameObject, h.point, 5, DamageGiver.MainMissile);
			// Any result other than None counts as a hit, which in BeforeActive arms the mine
			// below.
			if(info.result != MissileHitResult.None) removeBullet = true;

			//敵にダメージを与え、そのときに敵が保持していたシールドが有効だった場合
			if (info.result == MissileHitResult.Hit)
			{
				GameManager.AddPlayerCombo(1);
			}
			//倒れたか
			if (info.destroy)
			{
				// A destroyed enemy launches a missile with the current combo passed in and adds
				// one kill.
				GdSingleton<MissileGenerator>.instance.LaunchMissile(GameManager.playerCombo);

				PlayerProgressManager.AddKills();
			}
		}

		if (removeBullet == true)
		{
			// Only BeforeActive switches state; in Active the flag has no effect, so the mine
			// keeps going after hits.
			if (state == State.BeforeActive)
			{//一度しか地雷になれない
				ChangeState(State.Active, 0);
			}
		}
	}

	//------------------------------------------------------------
	IEnumerator MainLoopBeforeActive()
	{
		//音を再生
		audioSource.clip = seShot;
		audioSource.loop = false;
		audioSource.volume = 0.5f;
		audioSource.pitch = 1.3f;
		audioSource.Play();

		//回転を続ける
		while (true)
		{
			float z = trnsArcmine.eulerAngles.z;
			// Spins at 1000 degrees per second; at 60 fps an angle of 350 becomes 366.7 and wraps
			// to 6.7.
			z += 1000 * Time.deltaTime;
			while (z > 360) z -= 360;
			trnsArcmine.eulerAngles = Vector3.forward * z;
			yield return null;
		}
	}

	//------------------------------------------------------------
	/** @brief
	 *  エフェクトのスケールを更新する
	 */
	void UpdateEffScale()
	{
		float scale = refEff.transform.localScale.x;
		scale += 10.0f * Time.deltaTime;
		// Growth of 10 per second capped at 1 takes the effect from 0 to full size in 0.1 s.
		scale = Mathf.Min(scale, 1.0f);
		refEff.transform.localScale = Vector2.one * scale;
	}

	//------------------------------------------------------------
	IEnumerator MainLoopActive()
	{
		trnsArcmine.eulerAngles = Vector3.zero;

		//音
		audioSource.clip = seActive;
		audioSource.loop = true;
		audioSource.volume = 0.7f;
		audioSource.pitch = 1.0f;
		audioSource.Play();

		//エフェクト
		refEff.SetActive(true);

		// Replaces the 0 set by ChangeState, so the mine moves down at fallingSpd even during the
		// hover period.
		spd = -fallingSpd;

		loopActiveAnim.Start(LoopActiveAnim());

		//一定時間待機
		float sec = hoveringSec;
		// For hoveringSec seconds the speed stays constant; afterwards each frame subtracts
		// fallingAcc * deltaTime, so with fallingSpd 1 and fallingAcc 2 the speed is -3 one second
		// after hovering ends.
		while (sec > 0)
		{
			UpdateEffScale();
			sec -= Time.deltaTime;
			yield return null;
		}

		//落下
		while (true)
		{
			UpdateEffScale();
			spd -= fallingAcc * Time.deltaTime;
			yield return null;
		}
	}

	//------------------------------------------------------------
	IEnumerator LoopActiveAnim()
	{
		// This loop only starts after a hit found in Update, by which time Start has stored
		// defFieldScale.
		while (true)
		{
			//地雷原のスケールを揺らす
			const float maxRate = 0.02f;
			// Random.value in 0..1 maps to -1..1, so the field scale jitters within defFieldScale
			// ± 0.02 each frame.
			float scale = defFieldScale + maxRate * (2 * Random.value - 1);
			trnsField.localScale = new Vector2(scale, scale);

			//横揺れする
			const float maxShake = 0.02f;
			float x = Random.Range(-maxShake, maxShake);
			float y = Random.Range(-maxShake, maxShake);
			// Offsets the mine body by up to 0.02 on each axis around its local origin, with a
			// fresh offset every frame.
			trnsArcmine.localPosition = new Vector2(x, y);

			yield return null;
		}
	}
	#endregion
}
