/*
 * Keeps run-wide player statistics in static properties that any code can raise through the Add
 * and Set methods, each clamping its counter at a fixed ceiling instead of letting it grow without
 * limit. Awake on the singleton zeroes every counter, so values start fresh whenever an instance
 * wakes. Reads are public, but writes go only through these methods. OnGUI can overlay the numbers
 * on screen when printInfo is set and the debug symbol is defined.
 */
using System.Diagnostics;
using UnityEngine;

//----------------------------------------------------------------------
/** @brief
 *  プレイヤーの敵の撃破数、取得経験値等をマネジメントする
 */
public class PlayerProgressManager : GdSingleton<PlayerProgressManager>
{
	public static int kills { get; private set; }				//倒した敵の数
	public static int maxCombo { get; private set; }			//最大コンボ数
	public static int cntHitToWall { get; private set; }		//壁に当たった回数
	public static int cntDamage { get; private set; }			//ダメージを受けた回数
	public static int cntHealHp { get; private set; }			//HPを回復した回数
	public static int cntShot { get; private set; }				//ショットを発射した回数
	public static int cntShieldBreak { get; private set; }		//シールドを壊された回数
	public static int exp { get; private set; }					//獲得した経験値の総量

	public static bool printInfo { get; set; } = false;

	//----------------------------------------------------------------------
	void Awake()
	{
		kills = 0;
		maxCombo = 0;
		cntHitToWall = 0;
		cntDamage = 0;
		cntHealHp = 0;
		cntShot = 0;
		cntShieldBreak = 0;
		exp = 0;
	}

	//----------------------------------------------------------------------
	public static void AddExp(int add)
	{
		// Adds when the sum stays under the cap, otherwise pins to it: exp 999990 plus 20 gives
		// 999999. A negative add is not rejected and lowers the total.
		if (exp + add < 999999) exp += add;
		else exp = 999999;
	}

	//----------------------------------------------------------------------
	public static void AddKills(int add = 1)
	{
		// Same clamping as AddExp with a cap of 99999; the default argument makes a bare call
		// count one kill.
		if (kills + add < 99999) kills += add;
		else kills = 99999;
	}

	//----------------------------------------------------------------------
	public static void SetMaxCombo(int combo)
	{
		// Only a larger combo replaces the record, which is then capped: a record of 50 and a
		// combo of 12000 store 9999.
		if (combo > maxCombo)
		{
			maxCombo = combo;
			maxCombo = Mathf.Min(maxCombo, 9999);
		}
	}

	//----------------------------------------------------------------------
	public static void AddCntHitToWall()
	{
		// Counts up by one until 999 and then stays there; the shot and shield-break counters
		// below stop at 9999 instead.
		if (cntHitToWall < 999) cntHitToWall++;
	}

	//----------------------------------------------------------------------
	public static void AddCntDamage()
	{
		if (cntDamage < 999) cntDamage++;
	}

	//----------------------------------------------------------------------
	public static void AddCntHealHp()
	{
		if (cntHealHp < 999) cntHealHp++;
	}

	//----------------------------------------------------------------------
	public static void AddCndShot()
	{
		if (cntShot < 9999) cntShot++;
	}

	//----------------------------------------------------------------------
	public static void AddCntShieldBreak()
	{
		if (cntShieldBreak < 9999) cntShieldBreak++;
	}

	#region デバッグ関連

	void OnGUI()
	{
		if (printInfo)
		{
			DebugDrawProgress();
		}
	}

	/// <summary>
	/// Calls to this method are removed at compile time unless
	/// ENABLE_DEBUG_DRAW_PLAYERPROGRESSMANAGER is defined, so printInfo alone draws nothing without
	/// that symbol.
	/// </summary>
	[Conditional("ENABLE_DEBUG_DRAW_PLAYERPROGRESSMANAGER")]
	void DebugDrawProgress()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendFormat(
			"kills        [{0}]\n" +
			"maxCombo     [{1}]\n" +
			"cntHitToWall [{2}]\n" +
			"cntDamage    [{3}]\n" +
			"cntHealHp    [{4}]\n" +
			"cntShot      [{5}]\n" +
			"cntShieldB   [{6}]\n" +
			"exp          [{7}]",
			kills,
			maxCombo,
			cntHitToWall,
			cntDamage,
			cntHealHp,
			cntShot,
			cntShieldBreak,
			exp
		);
		// Draws all eight counters as one multi-line label at screen position 100,100.
		GdDebugDraw.DrawLabelOnScreen(new Vector2(100, 100), builder.ToString());
	}
	#endregion
}
