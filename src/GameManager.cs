/*
 * Static front for the game-wide settings and the current player. Setting player stores the
 * player's PlayerMissileHolder, PlayerDamage and PlayerMove components. The other accessors check
 * player first and, when it is null, do nothing or return a fixed default, such as position (0,
 * -10), a combo of 0 or an experience bonus of 1. Other code reaches the player's missiles,
 * health, experience and combo through these calls.
 */
using UnityEngine;
using System;





public class GameManager : GdSingleton<GameManager> {




	#region Editor
	[SerializeField] GameObject uiComboBonus;
	#endregion



	#region Constants



	/// <summary>
	/// Starts as Hard until other code sets it.
	/// </summary>
	public static Difficulty	difficulty = Difficulty.Hard;
	public static bool isNormal {
		get { return difficulty == Difficulty.Normal; }
	}
	public static bool isHard {
		get { return difficulty == Difficulty.Hard; }
	}




	public static Lang lang;
	#endregion







	Player _player;
	PlayerMissileHolder playerMissileHolder;
	PlayerDamage playerDamage;
	PlayerMove playerMove;





	#region Properties
	public static Player player {
		get { return instance._player; }
		set {
			instance._player = value;

			// Components are looked up only for a player that is not null; clearing player leaves
			// the old references, but every accessor checks player first.
			if ( player != null ) {
				instance.playerMissileHolder = player.GetComponent<PlayerMissileHolder>();
				instance.playerDamage = player.GetComponent<PlayerDamage>();
				instance.playerMove = player.GetComponent<PlayerMove>();
			}
		}
	}


	public static PlayerMissileHolder missileHolder {
		get { return instance.playerMissileHolder; }
	}


	// プレイヤー位置
	public static Vector2 playerPos {
		get {
			if ( player != null )
				return player.transform.position;

			// Default position used when there is no player; GetToPlayer also measures from it.
			return new Vector2( 0f, -10f );
		}
	}


	// プレイヤーＸ位置をリセット
	public static void ResetPlayerPosX() {
		if ( player != null ) {
			player.transform.SetLocalPosX( 0f );
		}
	}




	// 盾の位置
	public static Vector2 playerShieldPos {
		get {
			if ( player != null ) {
				// Reads the shield position from the stored missile holder, and falls back to the
				// player position when there is no player.
				return missileHolder.shieldPos;
			}

			return playerPos;
		}
	}

	// プレイヤーを操作できるか
	public static bool enablePlayerControl {
		set {
			// The input flag is set even when there is no player.
			MMInput.enableControlPlayer = value;
			if ( player != null ) {
				instance.playerMove.enableControl = value;
				// Resetting movement here clears any motion left over when control is turned on or
				// off.
				instance.playerMove.Reset();
			}
		}
	}




	// プレイヤーが行動を終えているなら true
	public static bool playerActingEnded {
		get {
			if ( player != null )
				return player.actingEnded;
			return true;
		}
	}





	// プレイヤーのコンボ数
	public static int playerCombo {
		get {
			if ( player != null )
				return instance.playerMissileHolder.curCombo;
			return 0;
		}
	}





	// プレイヤームテキ
	public static bool playerMuteki {
		get {
			if ( player != null )
				return !instance.playerDamage.enableHit;
			return false;
		}
		set {
			if ( player != null ) {
				instance.playerDamage.enableHit = !value;
			}
		}
	}





	// プレイヤー経験値ボーナス
	public static float playerExpBonus {
		get {
			if ( player != null ) {
				return instance.playerMissileHolder.expBonus;
			}
			return 1f;
		}
	}




	// プレイヤーが使うＵＩ更新を有効に出来るか
	public static bool enablePlayerMissileHolder {
		set {
			if ( player != null ) {
				instance.playerMissileHolder.enabled = value;
			}
		}
	}





	// プレイヤーへのイベント通知
	// プレイヤーへの外部からのアクセスはイベントのみ
	public static void EventOnGetMissile() {
		if ( player != null ) {
			instance.playerMissileHolder.OnGetMissile();
		}
	}
	public static void EventOnGetExp( int value ) {
		if ( player != null ) {
			instance.playerMissileHolder.OnGetExp( value );
		}
	}
	public static void AddEventOnShoot( Action<float> e ) {
		if ( player != null ) {
			instance.playerMissileHolder.eventOnShoot += e;
		}
	}
	public static void RemoveEventOnShoot( Action<float> e ) {
		if ( player != null ) {
			instance.playerMissileHolder.eventOnShoot -= e;
		}
	}
	public static void BeginPlayer() {
		if ( player != null ) {
			instance.playerMissileHolder.Begin();
		}
	}






	// 外部はこれを使ってください
	// プレイヤーベクトル
	public static Vector2 GetToPlayer( Vector2 v ) {
		// Returns the vector from v to the player; FlyingMissile normalizes it to steer suction
		// and squares it for the range test.
		return playerPos - v;
	}




	// シールドを回復
	// 常に光ってるのでアプリケーション演出を行わない
	public static void RechargePlayerShield() {
		if ( player != null ) {
			// The shield is restored with the second flag false, and the bumper is turned on as
			// well.
			instance.playerMissileHolder.SetShield( true, false );
			instance.playerMissileHolder.SetBumper( true );
		}
	}
	


	// プレイヤーＨＰ回復
	public static void RecoverPlayerHp( int add = 1 ) {
		if ( player != null )
			instance.playerMissileHolder.RecoverHp( add );
	}
	public static void RecoverPlayerHpFull() {
		if ( player != null )
			instance.playerMissileHolder.RecoverHpFull();
	}




	// プレイヤーＨＰ上限増加
	public static void GainPlayerMaxHp() {
		if ( player != null )
			instance.playerMissileHolder.GainMaxHp();
	}





	// プレイヤー経験値増加
	public static void AddPlayerExp( int add ) {
		if ( player != null )
			instance.playerMissileHolder.AddExp( add );
	}





	// プレイヤーコンボ増加
	public static void AddPlayerCombo( int add ) {
		if ( player != null )
			instance.playerMissileHolder.AddCombo( add, false );
	}
	// コンボ時間停止
	public static void StopPlayerComboSec() {
		if ( player != null )
			instance.playerMissileHolder.enableDecComboSec = false;
	}
	public static void StopPlayerComboSecForBoss() {
		StopPlayerComboSec();
		// The combo bonus UI is hidden even with no player.
		instance.uiComboBonus.SetActive( false );
	}
	public static void ResumePlayerComboSec() {
		if ( player != null ) {
			instance.playerMissileHolder.enableDecComboSec = true;
			// Turning the combo timer back on also shows the bonus UI again, but only when a
			// player exists.
			instance.uiComboBonus.SetActive( true );
		}
	}





	// プレイヤーコンボリセット
	public static void ResetPlayerCombo() {
		if ( player != null )
			instance.playerMissileHolder.ResetCombo();

		// The bonus UI is shown again whether or not a player exists.
		instance.uiComboBonus.SetActive( true );
	}




	// プレイヤー経験値最大量
	public static int GetPlayerMaxExp() {
		if ( player != null ) {
			return missileHolder.maxExp;
		}

		return 0;
	}




	// プレイヤーの移動をリセットする
	public static void ResetPlayerMove() {
		if ( player != null )
			instance.playerMove.Reset();
	}







	public static void BeginPlayerActing_GoOutside() {
		if ( player != null ) {
			player.BeginActing_GoOutside();
		}
	}
	public static void BeginPlayerActing_GoInside() {
		if ( player != null ) {
			player.BeginActing_GoInside();
		}
	}



	// プレイヤー弾スピード
	public static float playerShotSpeed {
		get {
			if ( player != null )
				return GdSingleton<PlayerSkill>.instance.curShotSpeed;
			// The speed comes from PlayerSkill, but it reads 0 when there is no player.
			return 0;
		}
	}


	// いま持っている弾の中で最も高い位置を返す
	public static float backupMissileMaxY {
		get {
			if ( player != null ) {
				return instance.playerMissileHolder.backupMissileMaxY;
			}
			// Returns -10 with no player, matching the fallback y of playerPos.
			return -10f;
		}
	}
	#endregion







}
