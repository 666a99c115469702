/*
 * Runs a two-sided boss: Start wires both sides with shared prefabs and a death callback, and
 * Update refreshes the life bar, steps four GdCoroutine slots and destroys the boss once both
 * sides are gone. LoopEnter lowers the boss, then MainLoop starts centre attacks, MoveLoop and
 * BladeLoop. Each BladeLoop round drops the blade, lets the cannon fire while HoustonLoop spawns
 * enemies, raises the blade, then throws icicles. OnSideStartDead detaches a dying side, and when
 * the last one goes it stops every loop.
 */
using UnityEngine;
using System.Collections;

public class Stage3Boss : GdMonoBehaviour {

	void Start() {

		Stage3Boss_Side[] sides = {left, right};
		foreach(var side in sides) {
			side.eventOnStartDead += OnSideStartDead;
			side.seExplosion = seExplosion;
			side.pfbPropeller = pfbPropeller;
			side.pfbIcicle = pfbIcicle;
			side.pfbLaserLong = pfbLaserLong;
		}

		bodyLeft  = left.GetComponent<EnemyBody>();
		bodyRight = right.GetComponent<EnemyBody>();

		maxHp = bodyLeft.maxHp + bodyRight.maxHp;

		var joints = center.GetComponents<DistanceJoint2D>();
		// Index 0 is taken as the right joint and 1 as the left, so the order of the
		// DistanceJoint2D components on center matters.
		rightJoint = joints[0];
		leftJoint  = joints[1];

		UIBossLife.visible = true;
		UIBossLife.rate = 1f;

		nextLoop = LoopEnter();
	}

	void Update() {

		int hpSum = 0;
		if (left != null) {
			hpSum += bodyLeft.curHp;
		}
		if (right != null) {
			hpSum += bodyRight.curHp;
		}

		// e.g. maxHp 100 with 30 and 50 remaining gives a rate of 0.8; a destroyed side compares
		// equal to null in Unity and adds nothing.
		UIBossLife.rate = hpSum / (float)maxHp;


		mainLoop.Update();
		moveLoop.Update();
		bladeLoop.Update();
		houstonLoop.Update();

		if (nextLoop != null) {
			mainLoop.Start(nextLoop);
			nextLoop = null;
		}

		if (left == null && right == null) {
			Destroy(gameObject);
		}
	}



	void OnSideStartDead(Stage3Boss_Side side) {
		// エフェクタを動かす
		if (side == left) {
			// Unparenting lets the dying side move on its own, and disabling its joint releases it
			// from center.
			left.transform.SetParent(null);
			leftJoint.enabled = false;
			nextLoop = MainLoop2();
			moveXmin = -2f;
			moveXmax = -2f;
			if (right != null) {
				// The effector is shown only if the other side is still present, and is placed at
				// that side's x.
				effector.gameObject.SetActive(true);
				GdTransform.SetPositionX(effector.transform, right.transform.position.x);
			}
		}
		if (side == right) {
			right.transform.SetParent(null);
			rightJoint.enabled = false;
			nextLoop = MainLoop2();
			moveXmin = 2f;
			moveXmax = 2f;
			if (left != null) {
				effector.gameObject.SetActive(true);
				GdTransform.SetPositionX(effector.transform, left.transform.position.x);
			}
		}

		// sideCnt counts sides that have not started dying; reaching zero ends the fight and runs
		// the shutdown below.
		--sideCnt;
		if (sideCnt <= 0) {
			side.canGenExp = true;

			UIBossLife.visible = false;

			GetableExpGenerator.canGen = true;

			EnemyManager.BombDamageAllEnemy();

			GameManager.StopPlayerComboSecForBoss();

			moveLoop.Stop();
			bladeLoop.Stop();
			houstonLoop.Stop();
			blade.Dead();
			cannon.Dead();

			BgmPlayer.PlayJingleBeatBoss();
		}
	}

	IEnumerator LoopEnter() {
		GetableExpGenerator.canGen = false;

		while(true) {
			float ymin = 1.8f;
			Vector2 pos = transform.position;
			pos.y -= Time.deltaTime * 5;
			if (pos.y <= ymin) {
				pos.y = ymin;
				transform.position = pos;
				break;
			}
			transform.position = pos;
			yield return null;
		}

		nextLoop = MainLoop();
	}

	IEnumerator MainLoop() {
		center.StartAttacking();

		moveLoop.Start(MoveLoop());

		// 無限ループ
		bladeLoop.Start(BladeLoop());

		yield break;
	}

	IEnumerator BladeLoop() {
		while(true) {

			if (left != null) {
				left.StartAttacking();
			}
			if (right != null) {
				right.StartAttacking();
			}

			yield return blade.CorFall();

			cannon.enabledShoot = true;
			houstonLoop.Start(HoustonLoop());
			// The cannon may fire only during this 8 to 10 s phase, while the blade is down.
			yield return Random.Range(8f, 10f);

			// 刃が上がりきるのに勿体ぶった分だけホーストンを出す。
			houstonLoop.Stop();
			cannon.enabledShoot = false;
			yield return LoopSpawnBunchHouston(3);

			// 上がる
			yield return blade.CorUprise();

			// ランダム回数の氷柱の落下分
			int iciNum = Random.Range(1, 4);
			int i = 0;
			while (i < iciNum) {
				if (i + 1 == iciNum) {
					// 最後の氷柱を投げるフレーム開始の時に、プロペラ生成を止める。
					// たまに氷柱投げが終わってからもプロペラが生成されるので
					if (left != null) {
						left.StopAttacking();
					}
					if (right != null) {
						right.StopAttacking();
					}
				}


				float leftX = 0f;
				float rightX = 0f;

				// Each living side throws four icicles at 1 to 4 units outward from its own x, on
				// its own side.
				if (left != null  && left.alive) {
					leftX = left.transform.position.x;
					SpawnIcicleUnit(leftX - 1f);
					SpawnIcicleUnit(leftX - 2f);
					SpawnIcicleUnit(leftX - 3f);
					SpawnIcicleUnit(leftX - 4f);
				}
				if (right != null && right.alive) {
					rightX = right.transform.position.x;
					SpawnIcicleUnit(rightX + 1f);
					SpawnIcicleUnit(rightX + 2f);
					SpawnIcicleUnit(rightX + 3f);
					SpawnIcicleUnit(rightX + 4f);
				}

				yield return LoopSpawnBunchHouston(10);
				++i;
			}

			yield return 0.8f;
		}
	}

	IEnumerator HoustonLoop() {

		while (true) {

			// While only one side remains, each burst has three spawns 0.8 s apart instead of one,
			// followed by a 1 to 2 s pause.
			int num = sideNum == 1 ? 3 : 1;
			int i = 0;
			while (i < num) {
				EnemyManager.InstantiateEnemy(pfbHouston, ObjectGenerator.objPos);
				yield return 0.8f;
				++i;
			}

			yield return Random.Range(1f, 2f);
		}
	}

	void SpawnIcicleUnit(float x) {
		Vector2 pos = ObjectGenerator.instance.transform.position;
		pos.x = x;
		EnemyManager.InstantiateEnemy(pfbIcicle, pos);
	}

	/// <summary>
	/// Spreads num spawns over evenly spaced slots from x = -4, visited in shuffled order every
	/// 0.25 s; with num 4, addx is 2 and the slots are -4, -2, 0 and 2.
	/// </summary>
	IEnumerator LoopSpawnBunchHouston(int num) {

		int[] idx = new int[num];
		for (int i = 0; i < num; ++i) {
			idx[i] = i;
		}
		GdUtil.Shuffle(idx);

		float minx = -4f;
		float addx = 8f / num;

		Vector2 pos = ObjectGenerator.instance.transform.position;
		for (int i = 0; i < num; ++i) {
			pos.x = minx + addx * idx[i];
			EnemyManager.InstantiateEnemy(pfbHouston, pos);
			yield return 0.25f;
		}
	}

	// 2体になった以降のメインループ
	IEnumerator MainLoop2() {

		while (true) {
			yield return null;
		}
	}

	/// <summary>
	/// Wanders between x targets at 0.5 units/s, resting 2 to 3 s after each leg.
	/// </summary>
	IEnumerator MoveLoop() {
		// 左右分のX座標に移動して攻撃していく
		moveXmin = -2f;
		moveXmax =  2f;
		float minY = 2f;
		float maxY = 3f;

		moveSpd = 0.5f;

		while (true) {
			Vector2 aim = Vector2.zero;
			// 真ん中から始まったら、左右どちらかに行く
			if (transform.position.x == 0f) {
				aim.x = Random.Range(moveXmin, moveXmax);
			// 左右から始まったら、反対方向に行く
			} else {
				// Heads toward the limit on the far side of the midpoint at 50 to 100 percent of
				// it; e.g. at x 1.3 with limits ±2, aim.x falls in [-2, -1].
				float midX = (moveXmin + moveXmax) * 0.5f;
				float xLimit = transform.position.x > midX ? moveXmin : moveXmax;
				aim.x = Random.Range(0.5f, 1f) * xLimit;
			}
			aim.y = Random.Range(minY, maxY);

			Vector2 dir = aim - (Vector2)transform.position;
			float dis = dir.magnitude;
			// Travel time is distance over speed, so a 2-unit leg takes 4 s of per-frame steps
			// along the unit dir.
			float sec = dis / moveSpd;
			dir /= dis;
			while (sec > 0) {
				sec -= Time.deltaTime;
				transform.Translate(dir * moveSpd * Time.deltaTime, Space.World);
				yield return null;
			}

			yield return Random.Range(2f, 3f);
		}
	}

	IEnumerator MoveLoop2() {
		while (true) {
			yield return null;
		}
	}



	[SerializeField]
	private Stage3Boss_Center	center;

	[SerializeField]
	private Stage3Boss_Side		left;
	[SerializeField]
	private Stage3Boss_Side		right;

	[SerializeField]
	private Stage3Boss_Effector	effector;
	[SerializeField]
	private Stage3Boss_Blade	blade;
	[SerializeField]
	private Stage3Boss_Cannon	cannon;

	[Header("pfb")]
	[SerializeField]
	private GameObject	pfbPropeller;
	[SerializeField]
	private GameObject	pfbIcicle;
	[SerializeField]
	private GameObject	pfbGuillotine;
	[SerializeField]
	private GameObject	pfbLaserLong;
	[SerializeField]
	private GameObject	pfbHouston;

	[Header("SE")]
	[SerializeField]
	private AudioClip	seExplosion;

	private EnemyBody bodyLeft;
	private EnemyBody bodyRight;

	private DistanceJoint2D leftJoint;
	private DistanceJoint2D rightJoint;

	IEnumerator		nextLoop;

	private int	maxHp;

	public int sideNum { get{ return sideCnt; } }
	private int sideCnt = 2;

	private float	moveSpd;
	private float	moveXmin;
	private float	moveXmax;

	private GdCoroutine mainLoop = new GdCoroutine();
	private GdCoroutine moveLoop = new GdCoroutine();
	private GdCoroutine bladeLoop = new GdCoroutine();
	private GdCoroutine houstonLoop = new GdCoroutine();
}
