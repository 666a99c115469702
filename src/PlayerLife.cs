/*
 * Mirrors the player's PlayerMissileHolder state in the HUD every frame: heart animators, the life
 * panel sprite, a shield-recharge slider that follows the player, and a danger frame. Start caches
 * the holder and subscribes to its death and damage events. On death the recharge slider and the
 * boss life bar are hidden. Each damage event spawns a popup at the player's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLife : MonoBehaviour {

	[SerializeField] Animator[] anmLife;
	[SerializeField] Animator animPanel;
	[SerializeField] Image imgPanel;
	[SerializeField] Sprite[] sprPanel;
	[SerializeField] Slider shieldRecharge;
	[SerializeField] GameObject dangerFrame;
	[SerializeField] GameObject pfbUiDamage;

	PlayerMissileHolder missileHolder;

	void Start() {
		missileHolder = GameManager.player.GetComponent<PlayerMissileHolder>();
		SetHp(missileHolder.curHp, missileHolder.maxHp);
		// Setting enableShieldRecharge to false makes SetShield return early, so Update can no
		// longer reactivate the slider after death.
		missileHolder.eventOnDead += () => { enableShieldRecharge = false; shieldRecharge.gameObject.SetActive(false); UIBossLife.visible = false; };
		dangerFrame.SetActive(false);

		PlayerMissileHolder player = GameManager.player.GetComponent<PlayerMissileHolder>();
		player.eventOnDamage += OnDamage;
	}

	void OnDamage() {
		GameObject go = GameCanvas.instance.InstantiateGameObjectAsChild(pfbUiDamage);
		go.transform.position = GameManager.playerPos;
		go.transform.localScale = Vector2.one;
	}

	bool enableShieldRecharge = true;

	void Update() {
		SetHp(missileHolder.curHp, missileHolder.maxHp);
		SetShield();

		// The danger frame shows only at exactly 1 HP with no shield.
		dangerFrame.SetActive(missileHolder.curHp == 1 && !missileHolder.hasShield);
	}


	void SetShield() {
		if (!enableShieldRecharge) { return; }
		if (missileHolder.canHaveShield && !missileHolder.hasShield) {
			shieldRecharge.gameObject.SetActive(true);
			shieldRecharge.value = missileHolder.shieldRechargeRate;
		} else {
			shieldRecharge.gameObject.SetActive(false);
		}

		// The slider is placed at the player's world position and then moved 25 units down in its
		// parent's local space.
		shieldRecharge.transform.position = GameManager.playerPos;
		Vector3 pos = shieldRecharge.transform.localPosition;
		pos.y -= 25;
		shieldRecharge.transform.localPosition = pos;
	}

	void SetHp(int hp, int maxHp) {
		if (maxHp == 3) {
			animPanel.Play("Life_plate_3");
		}
		else {
			animPanel.Play("Life_plate_4");
		}
		// The fourth heart is shown only when maxHp is 4, so anmLife needs at least four entries;
		// any maxHp other than 3 plays the 4-slot plate.
		anmLife[3].gameObject.SetActive(maxHp == 4);
		hp = Mathf.Clamp(hp, 0, maxHp);
		for (int i = 0; i < maxHp; ++i) {
			// At hp 1 the first heart plays the last-life animation; for example, hp 2 of 4 turns
			// hearts 0 and 1 on and hearts 2 and 3 off.
			if (i == 0 && hp == 1) {
				LastLife();
			}
			else {
				LifeAnm(i, i < hp);
			}
		}

		if (hp == 1) {
			imgPanel.sprite = sprPanel[1];
		}
		else {
			imgPanel.sprite = sprPanel[0];
		}
	}

	void LifeAnm(int idx, bool onoff) {
		anmLife[idx].Play(onoff ? "Life_heart_on" : "Life_heart_off");
	}

	void LastLife() {
		anmLife[0].Play("Life_heart_last");
	}
}
