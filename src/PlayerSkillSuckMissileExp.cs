/*
 * One of three suck skills that catch falling backup missiles; this one calls
 * EnableSuckMissileForExp(true) so caught missiles become EXP, with sprite key SuckExp and
 * bilingual texts.
 */
using UnityEngine;

public class PlayerSkillSuckMissileExp : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillSuckMissileExp()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Each suck variant has its own Enable method, so taking this one does not switch on the
		// recharge or shock wave variants from here.
		GdSingleton<PlayerSkill>.instance.EnableSuckMissileForExp(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "SuckExp"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "吸引-EXP"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Suck-EXP"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "落ちてきた援護ミサイルを吸い込み\n経験値に変換する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Suck falling backup missiles as EXP"; }
	}
}
