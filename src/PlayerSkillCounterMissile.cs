/*
 * Skill entry whose Apply enables the counter missile on the PlayerSkill singleton; its display
 * name is Payback and its sprite key MissilePayback, both independent of the class name.
 */
using UnityEngine;

public class PlayerSkillCounterMissile : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillCounterMissile()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Only sets the flag; the 30 missiles named in the descriptions are display text and are
		// not used by this class.
		GdSingleton<PlayerSkill>.instance.EnableCounterMissile(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "MissilePayback"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ペイバック"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Payback"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "シールドが破壊されると\n即座にミサイルが３０発射される"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "30 missiles launch when shield broken"; }
	}
}
