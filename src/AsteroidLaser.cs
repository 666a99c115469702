/*
 * A beam that plays a warning animation and sound, then fires for laserSec seconds, checks for
 * hits every frame, and destroys itself once the firing sound has stopped. Start runs MainLoop2 on
 * a GdCoroutine that Update steps. Each frame HitCheck box-casts the laser's area against walls
 * and enemies. It skips the laser itself, anything added through AddIgnoreTarget and anything with
 * AsteroidLaserIgnore. Targets that implement AsteroidLaserReceive get Hit, and the rest are
 * exploded and removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//小惑星に実装した光線の火力を実装
public class AsteroidLaser : GdMonoBehaviour {
	public void AddIgnoreTarget(GameObject go) {
		listIgnore.Add(go);
	}

	void Start() {
		sight.SetActive(false);
		laser.SetActive(false);
		// Cached for MainLoop, which reads and changes the sight's alpha.
		rendSight = sight.GetComponent<SpriteRenderer>();

		mainLoop.Start(MainLoop2());
	}

	void Update() {
		mainLoop.Update();
	}

	IEnumerator MainLoop2() {
		//予告
		audioSource.clip = sePredict;
		audioSource.Play();
		CameraShake.RandomShake(0.1f, 0.7f);
		animPredict.speed = 2f;
		animPredict.gameObject.SetActive(true);
		// The warning plays at double speed, and firing waits until it ends.
		yield return GdUtil.WaitEndOfAnim(animPredict);
		animPredict.gameObject.SetActive(false);

		//発射
		yield return 0.01f;
		audioSource.clip = seLaser;
		audioSource.Play();
		CameraShake.WaveShake(1f, -Vector2.up, 4000f, 0.2f);
		animLaser.gameObject.SetActive(true);
		laser.SetActive(true);

		//発射し続けるよ
		float sec = laserSec;
		while (sec > 0f) {
			sec -= Time.deltaTime;
			HitCheck();
			yield return null;
		}

		//終わった
		laser.SetActive(false);
		// Waits for the firing clip to finish, because destroying the object would also destroy
		// its AudioSource and cut the sound off.
		while (true) {
			yield return null;
			if (!audioSource.isPlaying) break;
		}

		Destroy(gameObject);
	}

	//自爆用から流用
	IEnumerator MainLoop() {
		//照準を表示
		sight.SetActive(true);
		//少ししてから発射
		float defScaleX = sight.transform.localScale.x;
		float defAlpha = rendSight.color.a;
		float sec = chargeSec;
		while (sec > 0f) {
			sec -= Time.deltaTime;
			sec = Mathf.Max(sec, 0f);
			// scaleT falls from 1 to 0 over the charge. The sight's x scale shrinks, but not below
			// 10% of its start, while alpha moves from its start value toward 1. With chargeSec 2
			// and 1 second left, the scale is halved and alpha is midway.
			float scaleT = sec / chargeSec;
			float alphaT = scaleT;
			scaleT = Mathf.Max(scaleT, 0.1f);
			GdTransform.SetScaleX(sight.transform, defScaleX * scaleT);
			Color col = rendSight.color;
			col.a = Mathf.Lerp(1f, defAlpha, alphaT);
			rendSight.color = col;
			yield return null;
		}

		//発射
		sight.SetActive(false);
		laser.SetActive(true);

		//発射し続けるよ
		sec = laserSec;
		while (sec > 0f) {
			HitCheck();
			sec -= Time.deltaTime;
			yield return null;
		}

		Destroy(gameObject);
	}

	//当たり判定とダメージ
	void HitCheck() {
		int mask = LayerMask.GetMask("Wall");
		//敵レイヤーを足しとく
		mask |= EnemyDefault.enemyLayerMask;

		// A cast with zero distance works as an overlap test: a box the size of the laser's world
		// scale, rotated to this object's z angle, checked against wall and enemy layers.
		RaycastHit2D[] result = Physics2D.BoxCastAll(
			laser.transform.position,
			laser.transform.lossyScale,
			transform.rotation.eulerAngles.z,
			Vector2.up,
			0f, mask);
		foreach (var hit in result) {
			//自分ならスルー
			if (hit.collider.gameObject == laser.gameObject) continue;
			//無視対象ならスルー
			if (listIgnore.Contains(hit.collider.gameObject)) continue;
			//小惑星レーザー無視属性ならスルー
			if (hit.collider.GetComponent<AsteroidLaserIgnore>()) continue;

			//当たられたい判定持ってるならダメージ
			var lr = hit.collider.GetComponent<AsteroidLaserReceive>();
			// Receivers handle their own reaction. Everything else gets a big explosion and is
			// returned through GdPoolObject if it has one, or is destroyed otherwise.
			if (lr != null) {
				lr.Hit();
			} else {
				//小惑星を砕く
				ExplosionManager.Create(hit.collider.transform.position, 1f, ExplosionManager.Size.Big, 1f,true);
				//普通はないと思うけど、プレイヤー（子要素に当たり判定がある）が当たった場合
				GdPoolObject po = hit.collider.GetComponent<GdPoolObject>();
				if (po != null) po.DestroyObject();
				else Destroy(hit.collider.gameObject);
			}
		}
	}

	[SerializeField] float chargeSec;//照準から発射までの時間
	[SerializeField] float laserSec;//レーザーを発射する時間
	[SerializeField] GameObject sight;//発射準備中の照射範囲（赤いとこ）
	[SerializeField] GameObject laser;
	[SerializeField] Animator animPredict;
	[SerializeField] Animator animLaser;
	[SerializeField] AudioSource audioSource;
	[SerializeField] AudioClip sePredict;
	[SerializeField] AudioClip seLaser;

	SpriteRenderer rendSight;

	GdCoroutine mainLoop = new GdCoroutine();

	//ダメージ無視リスト
	List<GameObject> listIgnore = new List<GameObject>();
}
