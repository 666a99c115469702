/*
 * Falls with gravity. When a missile hits it, it shatters into one spawned object per piece
 * prefab, gives each a sideways velocity and then destroys itself.
 */
using UnityEngine;

public class EnemyIcicle : GdMonoBehaviour
{
	[SerializeField] private float initSpd;
	[SerializeField] private float g;
	[SerializeField] private float riseSpd;
	[SerializeField] private float pushSpd;
	[SerializeField] private float waitSecForPieces;
	[SerializeField] private int hp;
	[Space(10)][SerializeField] private GameObject[] pfbPiece;
	[Space(10)][SerializeField] private AudioClip seBegin;
	[SerializeField] private AudioClip seShutter;

	int curHp;
	Vector2 vel;

	float curWaitSec;

	void OnHitMissile( Vector2 pos, DamageGiver giver )
	{
		SoundPlayer.Play( seShutter, 3f );
		int pieceCount = pfbPiece.Length;
		float width = 1f;
		float pieceWidth = width / 2f;
		// With three prefabs, the pieces spawn at x offsets of -0.3, 0 and 0.3 with x speeds of
		// -0.5, 0 and 0.5, so they spread apart from the centre.
		Vector2 spd = new Vector2( -pieceWidth * 1f, 0f );
		Vector2 pos0 = transform.position;
		float posGap = 0.3f;
		pos0.x -= posGap;
		for( int i=0; i<pieceCount; i++ ){
			GameObject obj = EnemyManager.InstantiateEnemy( pfbPiece[i], pos0 );
			EnemyIciclePiece piece = obj.GetComponent<EnemyIciclePiece>();
			piece.velocity = spd;
			spd.x += pieceWidth;
			pos0.x += posGap;
		}
		Destroy( gameObject );
		hp --;
	}

	void Start()
	{
		// Starts moving straight down, and Update adds g each second, so the fall keeps speeding
		// up.
		vel.y = -initSpd;
		MissileHitable hitable = GetComponent<MissileHitable>();
		hitable.eventOnHit += OnHitMissile;

		SoundPlayer.Play( seBegin, 1f );
	}
	void Update()
	{
		vel.y -= g * Time.deltaTime;
		transform.Translate(vel*Time.deltaTime,Space.World);

		curWaitSec -= Time.deltaTime;
		curWaitSec = Mathf.Max( 0f, curWaitSec );
	}
}
