/*
 * Coroutine patterns that spawn pooled EnemyAccShot bullets, configured by DescWhip and DescCloud.
 * Whip fires one shot per wait, aimed at the player's current position. Cloud fires every shot in
 * a single step toward a fixed aim.
 */
using UnityEngine;
using System.Collections;

public class EnemyShotFactory : GdMonoBehaviour
{
	public class DescWhip {
		public GameObject 	pfbAccShot;
		public int			num = 7;
		public float		initSpd = 1;
		public float		minSpd = 8;
		public float		maxSpd = 16;
		public float		accRate  = 3f; // acc = spd * accRate
		public float		waitSec = 0.05f;
	}
	public class DescCloud
	{
		public GameObject	pfbAccShot;
		public int			num = 10;
		public float		initSpd = 1;
		public Vector2		aim;
		public float		xGap 	 = 0.3f;
		public float		minSpdRate = 0.9f;
		public float		maxSpdRate = 1f;
		public float		maxSpd = 16;
		public float		acc    = 20f;
	}
	public IEnumerator Whip( DescWhip desc )
	{
		float inv = 1f / (desc.num-1);
		for (int i = 0; i < desc.num; ++i) {
			// Re-aimed for each shot, so the stream follows a moving player.
			Vector2 dir = GameManager.playerPos - transform.GetPos2d();
			dir.Normalize();

			// spdRate rises linearly from 0 for the first shot to 1 for the last. With num 7, shot
			// 3 gets (7-1-3)/6 = 0.5, so 1-0.5 = 0.5, giving a maxSpd of 12 and an acc of 36.
			float spdRate = (desc.num-1-i) * inv;
			spdRate = 1f - spdRate;

			EnemyAccShot s = CreatePoolingShot<EnemyAccShot>( desc.pfbAccShot, transform.GetPos2d() );
			s.dir = dir;
			s.spd = desc.initSpd;
			s.maxSpd = Mathf.Lerp( desc.minSpd, desc.maxSpd, spdRate );
			s.acc = s.maxSpd * desc.accRate;
			
			yield return desc.waitSec;
		}
	}
	public IEnumerator Cloud( DescCloud desc )
	{
		Vector2 orgDir = desc.aim - transform.GetPos2d();
		for (int i = 0; i < desc.num; ++i) {
			Vector2 dir = orgDir;
			dir.x += GdUtil.RndRange( desc.xGap );
			dir.Normalize();

			EnemyAccShot s = CreatePoolingShot<EnemyAccShot>( desc.pfbAccShot, transform.position );

			// One random rate scales the start speed, speed cap and acceleration together. With
			// the defaults, a rate of 0.95 gives 0.95, 15.2 and 19.
			float spdRate = Random.Range( desc.minSpdRate, desc.maxSpdRate );

			s.dir = dir;
			s.spd = desc.initSpd * spdRate;
			s.maxSpd = desc.maxSpd * spdRate;
			s.acc = desc.acc *spdRate;
		}
		yield break;
	}
	T CreatePoolingShot<T>( GameObject pfb, Vector2 pos )
	{
		GameObject obj = EnemyManager.InstantiateEnemyWithPool( pfb, pos );
		T shot = obj.GetComponent<T>();
		return shot;
	}
}
