/*
 * Skill entry whose texts describe a trade-off, a shorter shield recharge but no wall protection
 * from the shield; Apply enables it on the PlayerSkill singleton in a single call.
 */
using UnityEngine;

public class PlayerSkillPaleSkin : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillPaleSkin()
	{

	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Both sides of the trade-off hang on this one flag; the class itself changes no recharge
		// time.
		GdSingleton<PlayerSkill>.instance.EnablePaleSkin(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "PaleSkin"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ペイルスキン"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Pale Skin"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "シールドリチャージ時間を短縮するが\nシールドが壁ダメージを防げなくなる"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Less shield recharge time but shield no longer absorbs wall damage"; }
	}
}
