/*
 * A falling piece of debris for the ending. On Awake it picks a random sprite, adds a smoke child
 * sized to the sprite's width, and starts at y 7 with a random x, a random upward speed of 0 to 8,
 * a random spin and a random angle. Update applies a downward acceleration of 8 units per second
 * squared and spins it.
 */
using UnityEngine;

public class EndrollDebri : GdMonoBehaviour {
	Vector2 vel;
	float rot;

	void Awake() {
		var spriteRendererInDebri = GetComponentInChildren<SpriteRenderer>();
		//スプライトを選択
		{
			int no = Random.Range(0, sprites.Length);
			spriteRendererInDebri = GetComponentInChildren<SpriteRenderer>();
			spriteRendererInDebri.sprite = sprites[no];
		}

		//煙を生成
		float size = spriteRendererInDebri.bounds.size.x;
		// A sprite 1 unit wide still gets smoke at scale 0.56; a very thin one gets 0.25.
		size = Mathf.Clamp(size, 0.25f, 0.56f);
		GameObject goSmoke = InstantiateGameObjectAsChild(effJunkSmoke);
		goSmoke.transform.localScale = Vector3.one * size;

		//最初の位置
		transform.position = new Vector2(Random.Range(-3f, 3f), 7f);
		//最初の回転
		rot = Random.Range(-100f, 100f);
		//最初の速度
		vel.y = Random.Range(0f, 8f);

		//ランダム姿勢で配置
		transform.rotation = Quaternion.Euler(0f, 0f, 360f * Random.value);
	}

	void Update() {
		//移動
		vel.y -= 8f * Time.deltaTime;
		transform.Translate(vel * Time.deltaTime, Space.World);

		//回転
		transform.Rotate(Vector3.forward * rot * Time.deltaTime);
	}

	[SerializeField] Sprite[] sprites;
	[SerializeField] GameObject effJunkSmoke;
}
