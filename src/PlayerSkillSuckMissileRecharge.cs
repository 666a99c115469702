/*
 * Suck skill variant whose Apply enables turning caught backup missiles into shorter shield
 * recharge time, through EnableSuckMissileForRecharge(true) on the PlayerSkill singleton, with a
 * matching sprite key and texts.
 */
using UnityEngine;

public class PlayerSkillSuckMissileRecharge : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillSuckMissileRecharge()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Only the recharge variant is enabled here; the EXP and shock wave variants go through
		// separate Enable methods.
		GdSingleton<PlayerSkill>.instance.EnableSuckMissileForRecharge(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "SuckRecharge"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "吸引-リチャージ"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Suck-Recharge"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "落ちてきた援護ミサイルを吸い込み\nシールドリチャージ時間を短縮する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Suck falling backup missiles to shorten shield recharge time"; }
	}
}
