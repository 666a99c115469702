/*
 * Skill entry whose Apply enables the missile curtain on the PlayerSkill singleton, described as
 * firing all backup missiles at once, with the sprite key and bilingual texts coming from the
 * overrides.
 */
using UnityEngine;

public class PlayerSkillMissileCurtain : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillMissileCurtain()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Applying only sets the flag; no launch is triggered from this class.
		GdSingleton<PlayerSkill>.instance.EnableMissileCurtain(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "MissileCurtain"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ミサイルカーテン"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Missile Curtain"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "全ての援護ミサイルを一斉に発射する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Launch all backup missiles at once"; }
	}
}
