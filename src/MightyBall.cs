/*
 * Moves a ball downward at 10 units per second on Hard and 5 otherwise, with a fireball effect
 * attached as a child.
 */
using UnityEngine;

public class MightyBall : GdMonoBehaviour {

	[SerializeField]
	private GameObject	effFireball;

	public Vector2 velocity { get; set; }

	void Awake() {

		Vector2 vel = Vector2.zero;
		vel.y = GameManager.difficulty == Difficulty.Hard ? 10f : 5f;
		vel.y *= -1f;	// 下方向にベクトル
		velocity = vel;

		var eff = InstantiateGameObjectAsChild(effFireball);
		GdTransform.SetLocalPosY(eff.transform, -0.76f);	// ボールの球体の中心に合わせる
	}

	void Update() {
		transform.Translate(velocity * Time.deltaTime);
	}
}
