/*
 * Plays a flying exp icon: a short upward hop, then a tween to the target while it shrinks to
 * nothing, then destruction.
 */
using UnityEngine;
using System.Collections;

public class FlyingExp : GdMonoBehaviour
{
	[SerializeField]
	float		spd;
	[SerializeField]
	float		pathOfs;

	GdCoroutine mainLoop = new GdCoroutine();

	#region public method

	public void StartFlying(Vector3 aim)
	{
		mainLoop.Start(MainLoop(aim));
	}

	/// <summary>
	/// g and v0 make the icon rise exactly h and stop at time t. With h 100 and t 0.3, g is about
	/// 2222 and v0 about 667; the loop runs to 0.36 so it falls back a little. The tween time is
	/// distance divided by spd.
	/// </summary>
	IEnumerator MainLoop(Vector3 aim)
	{
		float h = 100.0f;
		float t = 0.3f;
		float g = 2.0f * h / (t * t);
		float v0 = t * g * 0.5f + h / t;
		float v = v0;
		float curT = 0.0f;
		while (curT < t * 1.2f) {
			transform.Translate(Vector2.up * v * Time.deltaTime);
			v -= g * Time.deltaTime;
			curT += Time.deltaTime;
			yield return null;
		}

      float length = (aim - transform.position).magnitude;
      float sec = length / spd;
      iTween.MoveTo(gameObject, iTween.Hash("position", aim, "time", sec, "easetype", "easeOutCubic"));
      iTween.ScaleTo(gameObject, iTween.Hash("time", sec * 0.8f, "easetype", "easeInCubic", "scale", Vector3.zero));
      Destroy(gameObject, sec);

		yield break;
	}
	#endregion

	#region private method

	void Start()
	{
	}

	void Update()
	{
		mainLoop.Update();
	}
	#endregion
}
