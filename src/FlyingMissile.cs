/*
 * Drives one pooled missile that is either an item or a shot. ReuseObject clears all per-use state
 * and starts UpdateNormal on corUpdate; a StartItem, StartHoming, StartBoost or StartRapier call
 * after it sets the behaviour for that use. Each frame Update steps corUpdate and corFall.
 * UpdateNormal moves the missile by suction, item gravity, homing or boost, then calls HitCheck.
 * HitCheck damages enemies, reports kills through eventOnDestroyEnemy, and on a wall or failed hit
 * calls Misfire, which hands the next update coroutine to Update through nextUpdate.
 */
using System.Collections;
using UnityEngine;



public class FlyingMissile : GdPoolObject {




	[SerializeField] GameObject	effSmoke;
	[SerializeField] GameObject	effFlare;

	[Space(10)]
	[SerializeField] AudioClip	seShotByPlayer;
	[SerializeField] AudioClip	seShot;
	[SerializeField] AudioClip	seMisfire;

	[Space(10)]
	[SerializeField] float		suckRad;
	[SerializeField] float		suckSpd;

	[Space(10)]
	[SerializeField] float minVelY;				// 下降する際の最低速度
	[SerializeField] float floatingVelY;		// 浮遊バーナー時の下降最低速度

	[Space(10)]
	[SerializeField] ParticleSystem particleSmoke;

	[Header("Homing")]
	[SerializeField] Vector2 homingRange;
	[Range(0f, 1f)]
	[SerializeField] float maxHomingRate;
	[SerializeField] float addHomingRate;
	[Range(0f, 1f)]
	[SerializeField] float cancelHomingRate;
	[Range(0f, 1f)]
	[SerializeField] float enableHomingSpdRate;



	// 移動
	Vector2 dir;
	/// <summary>
	/// Speed at launch, set only by StartItem; canHoming compares vertical speed against it.
	/// </summary>
	float initSpd;
	float spd;
	float curSuckSpd;
	/// <summary>
	/// Countdown that limits PassThrought to one effect every 0.1 seconds; Update lowers it each
	/// frame.
	/// </summary>
	float passThroughSec;

	// 当たり判定
	BoxCollider2D col;
	int addExp;
	LayerMask layerHit;
	/// <summary>
	/// Hits left before the missile is removed; ReportHit and the rapier branch of HitCheck lower
	/// it.
	/// </summary>
	int hp;

	// ホーミング
	bool homing;
	GameObject homingTarget;
	float homingRate;

	// ブースト
	bool boost;
	float boostMaxSpeed;

	// レイピア
	bool rapier;

	// アイテム用の重力
	float g;
	float aimY;
	float yOfApplyingG;
	bool canApplyingG;
	float minVel;

	Vector2 defScale;
	WithinBorder within;
	/// <summary>
	/// Coroutine queued by Misfire; Update starts it only after the current coroutines have
	/// stepped, so the running one is never replaced partway through a step.
	/// </summary>
	IEnumerator nextUpdate;

	/// <summary>
	/// Stays Reset until the first enemy hit; HitCheck then sets it to Add, so rewards, camera
	/// shake and eventOnMiss apply only before that first hit.
	/// </summary>
	HitCombo combo = HitCombo.Reset;
	bool canHit = true;
	bool canMisfire = true;
	bool canHitEnemy = true;
	bool canHitWall = true;

	GdCoroutine corUpdate = new GdCoroutine();
	GdCoroutine corFall = new GdCoroutine();

	
	// ------------------------------------------------
	// プロパティ
	// ------------------------------------------------

	// 敵を倒した時のイベント
	public event System.Action<int, Vector2, HitCombo> eventOnDestroyEnemy;

	// 外れた時のイベント
	public event System.Action eventOnMiss;


	// ミサイルの種類
	public enum Type {
		Item,	// アイテムの種類を選ぶやつとか
		Shot,	// プレイヤーとか敵の使う弾
	}
	public Type type { get; set; }


	// 跳ね返るか
	public bool canReflect { get; set; }


	// 吸い付け中か
	public bool sucked { get; private set; }



	// 速度ベクトル
	public Vector2 velocity {
		get { return dir * spd; }
		// Direction and speed are stored apart and the direction is kept unit length; setting
		// (3,4) gives spd 5 and dir (0.6,0.8).
		set { dir = value; spd = dir.magnitude; dir /= spd; }
	}


	// 破壊力
	public int power { get; set; }





	// 
	// オーバーライド
	// 
	public override void ReuseObject() {

		// Subscribers from the previous use are dropped.
		eventOnDestroyEnemy = null;
		// Subscribers from earlier uses are dropped here, before the caller adds new ones.
		eventOnMiss = null;


		// ミサイル情報をリセット
		dir		= Vector2.zero;
		initSpd	= 0;
		spd		= 0;

		curSuckSpd = 0;
		passThroughSec = 0f;
		combo = HitCombo.Reset;
		addExp = 0;
		hp = 0;
		
		boostMaxSpeed	= 0;

		g = 0;
		aimY = 0;
		yOfApplyingG	= 0;
		minVel	= 0;

		canHit = true;
		canMisfire = true;
		canHitEnemy = true;
		canHitWall = true;

		canApplyingG = false;
		sucked = false;
		boost = false;
		rapier = false;
		homing = false;
		ResetHomingTarget();

		// フレア再表示
		effFlare.SetActive( true );

		// 角度リセット
		transform.rotation = Quaternion.identity;

		// サイズリセット
		transform.localScale = defScale;

		// 破壊力
		power = 10;


		// コライダ取得
		col = GetComponent<BoxCollider2D>();

		// 当たる対象
		layerHit = LayerMask.GetMask ("Player", "Wall");
		// Enemy layers are added on top of Player and Wall, so the single cast in HitCheck finds
		// all three kinds.
		layerHit = layerHit | EnemyDefault.enemyLayerMask;


		// パーティクル再開
		particleSmoke.loop = true;


		// コルーチン開始
		corUpdate.Start( UpdateNormal() );
		// corFall is stopped so a falling spin left over from the previous use cannot carry on.
		corFall.Stop();
	}







	// 
	// メソッド
	// 
	public void StartItem( float speed, float y ) {

		// 狙う目標位置
		aimY = y;


		// 縦向き速度
		speed = Mathf.Min( speed, 14f );
		// Speed is clamped to the range 0.1 to 14 before it is used in the braking distance.
		speed = Mathf.Max( speed, 0.1f );
		velocity = new Vector2( 0f, speed );
		initSpd = speed;


		// Gをかけ始める位置
		g = -21f;
		// Distance an object rising at this speed needs to stop under g, from v² / (2|g|); at
		// speed 14 that is 196 / 42, about 4.67. Gravity therefore starts about 4.67 below aimY,
		// and under constant g the rise would stop near aimY.
		float addY1 = ( speed * speed ) / ( 2f * Mathf.Abs( g ) );
		yOfApplyingG = aimY - addY1;


		// 下降時の最低速度を入れる
		minVel	= GdSingleton<PlayerSkill>.instance.canFloatingBurner ? floatingVelY : minVelY;


		// 攻撃種類はアイテム
		type = Type.Item;
		power = 2;



		// がんばるスキル：でっかいえんどう
		if ( GdSingleton<PlayerSkill>.instance.canGiantPea ) {
			power = 4;
			transform.localScale = Vector2.one * 1.5f;
		}
	}


	public void StartHoming() {
		homing = true;

		homingTarget = FindHomingTarget();
	}


	public void StartBoost() {
		boost = true;

		// With boost the speed restarts near zero and UpdateNormal raises it by 3 × boostMaxSpeed
		// per second. At speed 10 the cap is 15, the start speed is 0.01, and the cap is reached
		// after about a third of a second.
		float boosterSpd = velocity.magnitude;
		boostMaxSpeed = boosterSpd * 1.5f;

		velocity /= boosterSpd;
		velocity *= boosterSpd * 0.001f;
	}




	public void StartRapier() {
		rapier = true;

		// HitCheck lowers hp once for a hit that does not kill and ReportHit lowers it again. With
		// 2, a killing hit leaves 1 and the missile goes on, while a hit that does not kill uses
		// up both. Without rapier hp is 0, so the first hit removes it.
		hp = 2;
	}




	// 外れる
	public void Misfire() {

		// 当たり判定を消す
		canMisfire = false;
		canHitWall = false;
		canHitEnemy = false;


		// The miss event fires only if this missile has hit nothing, and it is cleared so it fires
		// at most once.
		if ( combo == HitCombo.Reset && eventOnMiss != null ) {
			eventOnMiss();
			eventOnMiss = null;
		}


		// プレイヤー弾なら回転しながら落下し、アイテムなら下降する
		if ( type == Type.Shot ) {

			ExplosionManager.CreateMisfire( transform.position, true );

			// The shot keeps its current update until Update swaps in the spinning fall.
			nextUpdate = UpdateMisfire();

		} else if ( type == Type.Item ) {

			// ナパームを召喚するスキルを持っている場合
			if ( GdSingleton<PlayerSkill>.instance.canNapalm ) {
				BombManager.CreateNapalm( transform.position );
				FinishPoolObj();

			// 下降させる
			} else {
				ExplosionManager.CreateMisfire( transform.position, true );
				canApplyingG = true;
				// The falling item gets gravity and a floor of 1.5 × the scroll speed, and starts
				// falling at scroll speed.
				minVel	= -GameParam.scrollSpeed * 1.5f;
				velocity = Vector2.up * -GameParam.scrollSpeed;
			}

		}
	}




	// 強制で吸い付ける
	public void ForceSuck() {
		StartSucked();
	}




	// 吸い付きを開始
	void StartSucked() {
		sucked = true;
		// Suction starts from the current speed, so the pull into the player has no jump in speed.
		curSuckSpd = velocity.magnitude;
	}





	// 
	// 当たった報告
	// 
	void ReportHit() {
		if ( type == Type.Shot ) {
			// ノーコンボヒットのカメラ演出
			if ( combo == HitCombo.Reset || combo == HitCombo.Stay ) {
				// Shake applies only to a shot's first hit on an enemy.
				CameraShake.RandomShake( 0.18f, 0.25f );
			}
		}

		// コンボヒットで報酬
		if ( combo == HitCombo.Reset || combo == HitCombo.Stay ) {
			// Reward goes out only for the first hit, because HitCheck sets combo to Add
			// afterwards.
			GdUtil.Call( eventOnDestroyEnemy, addExp, transform.position, combo );
		}

		// 力が残っていれば敵に当たった時点では消えない
		hp--;
		if ( hp <= 0 ) {
			canHit = false;
			DumpSmoke();
			// Setting canHit to false first stops the loop in HitCheck from handling further
			// colliders in this frame.
			FinishPoolObj();
		}
	}

	public void ShotSE( bool byPlayer ) {
		if ( byPlayer )
			SoundPlayer.Play( seShotByPlayer, 0.5f );
		else
			SoundPlayer.Play( seShot, 0.3f );
	}

	public void SetPassThrough() {
		// 煙をミサイル用のソーティングレイヤーにする
		Renderer ren = effSmoke.GetComponent<Renderer>();
		// Only the smoke renderer's sorting layer is changed; passThroughSec is not touched here.
		ren.sortingLayerName = "Missile";
	}





	void Awake() {
		// 初期スケールを保持
		defScale = transform.localScale;

		// 境界
		within = GetComponent<WithinBorder>();
	}
	void DumpSmoke() {
		// パーティクル終了
		particleSmoke.loop = false;
	}



	void Update() {

		if ( passThroughSec > 0f ) {
			// Only counts down while the value is positive, so the time left can end slightly
			// below zero.
			passThroughSec -= Time.deltaTime;
		}

		corUpdate.Update();
		corFall.Update();

		// 更新コルーチンを入れ替える
		if ( nextUpdate != null ) {
			corUpdate.Start( nextUpdate );
			nextUpdate = null;
		}
	}






	// ミスった時の挙動
	IEnumerator UpdateMisfire() {

		// もう当たり判定は無い
		canHit = false;


		DumpSmoke();

		// フレアを消す
		effFlare.SetActive( false );


		while ( true ) {

			// ちょっと回転
			Vector3	rot = transform.rotation.eulerAngles;
			// The missed shot spins at 90°/s, falls at 1.1× the scroll speed and shrinks by one
			// scale unit per second, stopping at 0. The loop never ends, so it runs until the
			// object is reused.
			rot.z += 90f * Time.deltaTime;
			transform.rotation = Quaternion.Euler( rot );


			// 落下
			Vector3	pos = transform.position;
			pos.y -= GameParam.scrollSpeed * 1.1f * Time.deltaTime;
			transform.position = pos;


			// 小さくしていく
			float s = transform.localScale.x;
			s -= 1f * Time.deltaTime;
			s = Mathf.Max( s, 0f );
			transform.SetScaleX( s );
			transform.SetScaleY( s );


			yield return null;
		}
	}




	// ホーミング追尾する敵を探す
	GameObject	FindHomingTarget() {

		Vector2	rangeX_lb_to_rb = Vector2.one * homingRange.x;
		// The square box has side homingRange.x and is swept upward by homingRange.y, so only
		// enemies ahead of the missile are candidates.
		RaycastHit2D[] hits = Physics2D.BoxCastAll( transform.position, rangeX_lb_to_rb, 0, Vector2.up, homingRange.y, EnemyDefault.enemyLayerMask );

		float	closest = System.Single.MaxValue;
		GameObject target = null;
		foreach (RaycastHit2D hit in hits) {

			// ホーミング可能な敵かどうかチェック
			EnemyBody enemyBody = hit.collider.GetComponent<EnemyBody>();
			if ( enemyBody == null || enemyBody.canBeHitByMissile == false )
				continue;


			// もっとも近い横距離なら記録する
			float	distNow = Mathf.Abs( transform.position.x - hit.collider.transform.position.x );
			// The closest target is chosen by horizontal gap alone; vertical distance inside the
			// swept area is ignored.
			if ( distNow < closest ) {
				closest = distNow;
				target = hit.collider.gameObject;
			}
		}

		return target;
	}




	// ホーミング可能な速度か
	bool	canHoming() {
		// If StartItem was not called since reuse, initSpd is 0, and this only needs vertical
		// speed to be zero or upward.
		return velocity.y >= initSpd * enableHomingSpdRate;
	}


	// ホーミング目標をリセット
	void	ResetHomingTarget() {
		homingTarget = null;
		// homingRate restarts at 0, so each newly chosen target is turned toward slowly at first.
		homingRate = 0;
	}


	// ホーミング目標更新
	void	UpdateHoming() {

		// 目標を探す
		if ( canHoming() ) {
			homingTarget = FindHomingTarget();
		} else {
			ResetHomingTarget();
		}


		// 目標が存在しない
		if ( homingTarget == null ) {

			// 真上か真下を向く
			Vector2	upOrDown = Vector2.up;
			if ( velocity.y <= 0 ) {
				upOrDown *= -1;
			}

			// With no target, the direction is blended each frame toward straight up or straight
			// down, whichever way it is moving vertically.
			dir = Vector2.Lerp( dir, upOrDown, cancelHomingRate );
			return;
		}


		// すでに追い抜いている
		if ( transform.position.y >= homingTarget.transform.position.y ) {
			// Once the missile is level with or above the target, it stops steering toward it.
			ResetHomingTarget();
			return;
		}


		// 目標へ向く
		Vector2	toTgt = homingTarget.transform.position - transform.position;
		float tgtDist = toTgt.magnitude;
		toTgt /= tgtDist;

		dir = Vector2.Lerp( dir, toTgt, homingRate );
		// The turn rate grows by addHomingRate per second up to maxHomingRate, so the steering
		// gets stronger over time.
		homingRate += addHomingRate * Time.deltaTime;
		homingRate = Mathf.Min( homingRate, maxHomingRate );
	}


	// アイテム専用行動
	void	UpdateItem() {

		Vector2	v = velocity;


		// 設定した高さに達したら下向きのＧをかける
		// Ｇがかかったら下向き速度に最低速度が発生する
		if ( transform.position.y >= yOfApplyingG ) {
			// Once set, canApplyingG stays true, so gravity keeps applying after the item drops
			// below the start height.
			canApplyingG = true;
		}
		if ( canApplyingG ) {
			v.y += g * Time.deltaTime;
			v.y = Mathf.Max( v.y, minVel );

		}


		// 下降状態なら上向きエフェクト（煙とフレア）を消す
		// 最初の一回だけ落下コルーチンを始める
		if ( v.y <= 0 ) {
			DumpSmoke();
			// corFall.ended stops CorFall from being restarted every frame once it is running;
			// floating burner never starts it.
			if ( corFall.ended && !GdSingleton<PlayerSkill>.instance.canFloatingBurner ) {
				corFall.Start( CorFall() );
			}
		}


		// velocityの更新を反映
		velocity = v;
		if ( corFall.ended && !GdSingleton<PlayerSkill>.instance.canFloatingBurner ) {
			// The nose follows the velocity only until the falling spin takes over rotation.
			Quaternion	quat = Quaternion.FromToRotation(Vector2.up, velocity);
			transform.rotation = quat;
		}



		// がんばるスキル：ミサイル吸い付け
		if ( GdSingleton<PlayerSkill>.instance.canSuckMissile ) {
			// Suction is checked only while falling and only once; the radius is doubled with the
			// expand skill.
			if ( velocity.y < 0f && !sucked ) {
				Vector2 toPl = GameManager.GetToPlayer( transform.position );
				float suckRad2 = suckRad;
				if ( GdSingleton<PlayerSkill>.instance.canExpandSuckingExp )
					suckRad2 *= 2f;

				if ( toPl.sqrMagnitude <= ( suckRad2*suckRad2 ) ) {
					StartSucked();
				}
			}
		}
	}
	// アイテム専用コルーチン：落下時の挙動
	IEnumerator CorFall() {

		// 炎のエフェクトを消す
		effFlare.SetActive( false );


		// 回転開始
		float spd = 180f;


		// 最初が 0 度ならランダムで回転、そうじゃないなら 0 度への角距離から回転
		float rotZ = transform.rotation.eulerAngles.z;
		// At exactly 0° the spin has a random direction and 60 to 100 percent of 180°/s. Otherwise
		// it turns toward 0° along the shorter way given by DeltaAngle. The loop never ends;
		// ReuseObject stops it.
		if ( rotZ == 0f ) {
			spd *= ( Random.value > 0.5f ) ? 1f : -1f;
			spd *= Random.Range( 0.6f, 1f );
		} else {
			float d = Mathf.DeltaAngle( rotZ, 0f );
			spd *= Mathf.Sign( d );
		}



		while ( true ) {
			float z = transform.rotation.eulerAngles.z;
			z += spd * Time.deltaTime;

			transform.rotation = Quaternion.Euler( Vector3.forward * z );

			yield return null;
		}
	}



	// 更新コルーチン
	IEnumerator UpdateNormal() {

		while (true) {

			// 吸い付け中なら吸い込まれる
			if ( sucked ) {

				// 速度加算
				curSuckSpd += 2.7f * suckSpd * Time.deltaTime;

				// 上限にキャップ
				const float maxSpd = 20f;
				// Suction speed grows by 2.7 × suckSpd per second, capped at 20, and always points
				// at the player's current position.
				curSuckSpd = Mathf.Min( curSuckSpd, maxSpd );


				// プレイヤーの方角へ吸い込まれていく
				Vector2	v = GameManager.GetToPlayer( transform.position );
				v.Normalize();
				v *= curSuckSpd;
				// Velocity is kept up to date during suction so the sweep in HitCheck uses the
				// real movement.
				velocity = v;
				transform.Translate( v * Time.deltaTime, Space.World );
	
			// 行動
			} else {

				// アイテムの専用行動
				if ( type == Type.Item ) {
					UpdateItem();
					

				// ホーミング有効
				} else if ( homing ) {
					UpdateHoming();
				}

				// ブースト加算
				if ( boost ) {
					spd += boostMaxSpeed * 3f * Time.deltaTime;
					spd = Mathf.Min( spd, boostMaxSpeed );
				}


				// プレイヤー弾はＹ方向のスクロール速度と比べて横ブレ範囲を小さくする
				// （ある程度からズレる場合も当然ある。プレイヤー側で打消ししたり、カーブしたりするので）
				if ( type == Type.Shot ) {
					// A shot's allowed vertical limit is tied to its current speed at 2 × spd.
					within.limitYMax = spd * 2f;
				}

				// 移動
				transform.Translate( velocity * Time.deltaTime, Space.World );
			}



			// 当たり判定チェック
			HitCheck();


			yield return null;
		}
	}



	// 当たり判定チェック：物体との衝突
	void HitCheck() {

		// もう当たらない
		if ( !canHit )
			return;

		// 今回の移動範囲も対象に入れる
		RaycastHit2D[] hits = Physics2D.BoxCastAll( transform.position, col.size, transform.rotation.eulerAngles.z, -dir, spd*Time.deltaTime, layerHit );


		// ダメージ付与者の決定
		DamageGiver damGiver = ( type == Type.Shot ) ? DamageGiver.MainMissile : DamageGiver.BackupMissile;


		// 壁に当たった or 当たれない
		bool hitWall = false;


		// 敵に当たった
		bool hitEnemy = false;



		foreach (RaycastHit2D hit in hits) {

			// もう当たらない
			if ( !canHit )
				break;

			// 自分は除外
			if ( hit.collider.gameObject.Equals( gameObject ) )
				continue;



			// 種類ごとに挙動が異なる
			// プレイヤーに当たった
			if ( hit.collider.tag == "Player" ) {

				switch ( type ) {
				// 自分の弾は当たらない
				case Type.Shot:
					// Shots ignore the player and go on to the next collider.
					continue;

				// アイテムはプレイヤーが吸い込んだら消滅
				case Type.Item:
					if ( sucked ) {
						GameManager.EventOnGetMissile();
						FinishPoolObj();
						// A sucked item touching the player is collected and returns at once, so
						// nothing else is processed.
						return;
					}
					break;
				}
			}




			// 壁
			if ( canHitWall && hit.collider.tag == "Wall" ) {

				// がんばるスキル：ウォールメイス
				if ( type == Type.Shot && GdSingleton<PlayerSkill>.instance.canPassThroughShot ) {
					// With the wall pass skill a shot goes through walls instead of counting a
					// wall hit.
					PassThrought();
				// 壁に当たって消滅
				} else {
					hitWall = true;
				}



			// 敵
			} else if ( canHitEnemy ) {


				// こちらの破壊力
				int power = this.power;


				// ダメージ付与
				EnemyManager.MissileHitInfo	info = EnemyManager.DamageEnemyByMissile( hit.collider.gameObject, transform.position, power, damGiver );


				// レイピア：倒しきれなかったら耐久を減らす
				if ( rapier && !info.destroy ) {
					hp--;
				}

				switch ( info.result ) {

				// 当たった
				case MissileHitResult.Hit:
					addExp = info.exp;
					hitEnemy = true;
					ReportHit();
					// Set after ReportHit so this hit still counts as the first.
					combo = HitCombo.Add;
					break;

				// すり抜けた
				case MissileHitResult.Misfire:
					// がんばるスキル：ウォールメイス
					if ( type == Type.Shot && GdSingleton<PlayerSkill>.instance.canPassThroughShot ) {
						PassThrought();
					// 壁に当たって消滅
					} else {
						hitWall = true;
					}
					break;
				}
			}
		}



		// 敵に当たらず壁に当たったので外れのリアクションをする
		if ( hitEnemy == false ) {
			// Misfire runs only when there was no enemy hit this frame, a wall or failed hit
			// happened, and the missile has not misfired before.
			if ( hitWall ) {
				if ( canMisfire ) {
					Misfire();
				}
			}
		}
	}




	void PassThrought() {
		if ( passThroughSec <= 0f ) {
			ExplosionManager.CreatePassThrough( transform.position );

			power = 1;
			// After the first pass-through, hits are made with power 1 for the rest of this use.
			passThroughSec = 0.1f;
		}
	}
}
