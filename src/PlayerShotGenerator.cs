/*
 * Spawns one player volley and then removes itself: Shot picks missile count and power from
 * PlayerSkill and runs MainLoop once, which fires one missile, two offset missiles, or a queued
 * special shot. A static stack shared by every generator holds special shots; OnCombo pushes onto
 * it when the combo crosses a threshold, OnFinishCombo trims it to its top entry, and the next
 * MainLoop pops one. Missiles come from the pool and get the static enemy-destroyed callback
 * attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerShotGenerator : GdMonoBehaviour {
	public static System.Action		eventMissAll = null;
	public static System.Action<int, Vector2, HitCombo>		eventOnDestroyEnemy = null;

	[SerializeField]
	private GameObject	pfbMissile = null;		// ミサイル
	[SerializeField]
	private GameObject	pfbArcMine = null;		// アークマイン
	[SerializeField]
	private GameObject	pfbLaser = null;		// レーザー
	[SerializeField]
	private GameObject	pfbMissileHitChecker = null;
	private MissileHitChecker	checker = null;

	private GdCoroutine		mainLoop = null;
	private int				power = 0;

	private int				shotNum = 0;

	public enum SpShot {
		None,
		Arc,
		Laser,
	}
	static Stack<SpShot>	stackSpShot = new Stack<SpShot>();
	/// <summary>
	/// Combo counts that award a special shot; past the last one, thresholds repeat every (last
	/// minus second-to-last), so 20, 30, 40 and so on.
	/// </summary>
	static readonly int[]	spShotCombo = {5, 10, 20};
	public static SpShot	nextSp {
		get {
			if( stackSpShot.Count > 0 ) {
				return stackSpShot.Peek();
			} else {
				return SpShot.None;
			}
		}
	}

	public static void ResetSpShot() {
		stackSpShot.Clear();
	}

	/// <summary>
	/// A threshold counts when it lies in (prevCombo, curCombo], so one large add that skips
	/// several still pushes only once. Example: curCombo 22, add 3 gives prev 19; since 22 &gt;=
	/// 20, next starts at 20, 30 &gt; 22 stops the loop, and 19 &lt; 20 &lt;= 22 pushes.
	/// </summary>
	public static void OnCombo(int curCombo, int add) {
		//	１つ前のコンボ数
		int prevCombo = curCombo - add;

		bool doPush = false;

		//	スペシャルショットを用意したコンボ数かどうか調べる
		if( curCombo < spShotCombo[spShotCombo.Length-1] ) {
			foreach( int combo in spShotCombo ) {
				if( prevCombo < combo && combo <= curCombo ) {
					doPush = true;
					break;
				}
			}
		} else {
			int next = spShotCombo[spShotCombo.Length-1];
			int d = next - spShotCombo[spShotCombo.Length-2];
			while( next + d <= curCombo ) {
				next += d;
			}

			doPush = prevCombo < next && next <= curCombo;
		}

		//	スペシャルショットに積む
		if( doPush || GdSingleton<PlayerSkill>.instance.dbgShotSpAlways ) {
			// Laser is pushed after Arc, so when both skills are held the laser sits on top and is
			// fired first.
			if( GdSingleton<PlayerSkill>.instance.canArcMine ) {
				stackSpShot.Push(SpShot.Arc);
			}
			if( GdSingleton<PlayerSkill>.instance.canLaserShot ) {
				stackSpShot.Push(SpShot.Laser);
			}
		}
	}

	public static void OnFinishCombo() {
		//	一番上のSPショットだけ残す
		if( stackSpShot.Count > 0 ) {
			SpShot	sp = stackSpShot.Peek();

			stackSpShot.Clear();

			if( sp != SpShot.None ) {
				stackSpShot.Push(sp);
			}
		}
	}

	void ShootMissile(float speed, float xOfs) {
		// ミサイル発射
		FlyingMissile missile = CreateMissile(new Vector2(0f, speed), GdSingleton<PlayerSkill>.instance.canPassThroughShot, xOfs);
		if( GdSingleton<PlayerSkill>.instance.canBoost ) {
			missile.StartBoost();
		}
		if( GdSingleton<PlayerSkill>.instance.canRapier ) {
			missile.StartRapier();
		}
	}

	void ShootArcMine(float speed) {
		GameObject arcMineObj = InstantiateGameObject(pfbArcMine, GameManager.playerPos);
		ShotArcMine arcMine = arcMineObj.GetComponent<ShotArcMine>();
		arcMine.StartShot(speed);
	}

	void ShootLaser() {
		GameObject	obj = InstantiateGameObject(pfbLaser, GameManager.playerPos);
		PlayerLaser laser = obj.GetComponent<PlayerLaser>();
		laser.power = basicShotPower;
	}

	IEnumerator MainLoop() {
		float speed = GdSingleton<PlayerSkill>.instance.curShotSpeed;

		//	積まれたスペシャルショットがあれば取り出す
		SpShot	spShot = SpShot.None;
		if( stackSpShot.Count > 0 ) {
			shotNum = 1;
			spShot = stackSpShot.Pop();
		}

		switch( spShot ) {
		case SpShot.None:
			if( shotNum == 1 ) {
				ShootMissile(speed, 0f);
			} else {
				// Two missiles placed 0.13 units either side of the player's x.
				const float		xOfs = 0.13f;
				ShootMissile(speed, xOfs);
				ShootMissile(speed, -xOfs);
			}
			break;
		case SpShot.Arc:
			ShootArcMine(speed);
			break;
		case SpShot.Laser:
			ShootLaser();
			break;
		}

		yield break;
	}
	
	// Update is called once per frame
	void Update () {
		// If Shot was never called, mainLoop stays null and the object is removed on its first
		// Update.
		if ( mainLoop != null ) {
			mainLoop.Update();
			// 終わってたら自分を削除
			if ( mainLoop.ended ) {
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}

	int	basicShotPower {
		get {
			return 10;
		}
	}

	public void Shot() {
		shotNum = 1;
		power = basicShotPower;
		// Double shot overrides power to 3 per missile; boost then scales by 1.4 with truncation,
		// e.g. 10 becomes 14 and 3 becomes 4.
		if ( GdSingleton<PlayerSkill>.instance.canDoubleShot ) {
			power = 3;
			shotNum = 2;
		}

		if ( GdSingleton<PlayerSkill>.instance.canBoost ) {
			power = (int)(power * 1.4f);
		}

		mainLoop = new GdCoroutine();
		mainLoop.Start(MainLoop());
	}

	FlyingMissile CreateMissile(Vector2 velocity, bool passThrough, float xOfs = 0f) {
		Vector2	position = GameManager.playerPos;
		position.x	+= xOfs;

		// 親が消えても大丈夫な様に、普通のミサイル生成関数を
		// ポップして使わせる
		GameObject	obj = GdPoolManager.ReuseObject(pfbMissile, position);
		FlyingMissile missile = obj.GetComponent<FlyingMissile>();
		missile.ShotSE(true);		// ミサイル発射SE
		missile.velocity = velocity;
		// Combines the static callback as it is at this moment; listeners added to
		// eventOnDestroyEnemy later don't reach this missile.
		missile.eventOnDestroyEnemy += eventOnDestroyEnemy;

		missile.type = FlyingMissile.Type.Shot;
		
		missile.power = power;

		if ( passThrough ) {
			missile.SetPassThrough();
		}

		return missile;
	}

	void ShotWay(float speed, MissileHitChecker checker) {
		speed = speed * 0.7f;
		const int	wayNum = 2;

		float	eulerAngle = -15f;

		for( int i=0; i<wayNum; ++i ) {
			// 方向
			Vector2			velocity = Vector2.up * speed;
			Quaternion		q = Quaternion.AngleAxis(eulerAngle, Vector3.forward);
			velocity = q*velocity;

			FlyingMissile	missile = CreateMissile(velocity, GdSingleton<PlayerSkill>.instance.canPassThroughShot);
			checker.Add(missile);

			eulerAngle += 30f;
		}
	}
}
