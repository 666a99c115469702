/*
 * Skill entry for napalm: Apply enables it on the PlayerSkill singleton, and the texts say backup
 * missiles hitting walls raise fire pillars.
 */
using UnityEngine;

public class PlayerSkillNapalm : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillNapalm()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableNapalm(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "Napalm"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ナパーム"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Napalm"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		// The \n breaks the Japanese description into two lines; descEn carries the same meaning
		// on one line.
		get { return "援護ミサイルが壁に衝突すると\n火柱が発生する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Fire pillars arise when backup missiles hit walls"; }
	}
}
