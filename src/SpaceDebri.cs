/*
 * Drifting debris. Awake picks a random sprite and places it at y 6 with x between -3 and 3. It
 * gets a slight sideways drift, a downward speed of 0.5 to 3 units per second, a random spin and a
 * random angle. Update moves and rotates it each frame. SetInScreen instead moves it to a random
 * spot with x within ±3 and y within ±6.
 */
using UnityEngine;

public class SpaceDebri : GdMonoBehaviour {
	public void SetInScreen() {
		Vector2 pos = new Vector2(Random.Range(-3f, 3f), Random.Range(-6f, 6f));
		transform.position = pos;
	}

	void Awake() {
		//スプライトを選択
		{
			int no = Random.Range(0, sprites.Length);
			rend = GetComponentInChildren<SpriteRenderer>();
			rend.sprite = sprites[no];
		}
		//最初に生成される位置
		{
			Vector2 pos = new Vector2(Random.Range(-3f, 3f), 6f);
			transform.position = pos;
		}
		//最初の移動
		vel.x = Random.Range(-0.1f, 0.1f);
		vel.y = -Random.Range(0.5f, 3f);
		//最初の回転
		rot = Random.Range(-100f, 100f);

		//ランダム姿勢で配置
		transform.rotation = Quaternion.Euler(0f, 0f, 360f * Random.value);
	}

	void Update() {
		//移動
		transform.Translate(vel * Time.deltaTime, Space.World);

		//回転
		transform.Rotate(Vector3.forward * rot * Time.deltaTime);
	}

	[SerializeField] Sprite[] sprites;

	SpriteRenderer rend;
	Vector2 vel;
	float rot;
}
