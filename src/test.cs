/*
 * Each frame, Loop fills two new GdSegment values from two Segment components' positions and
 * vectors. Segment rebuilds its vector each frame from its world-rotated right axis, scaled by its
 * local x-scale.
 */
using UnityEngine;

public class Loop : GdMonoBehaviour
{
	[SerializeField]
	Segment seg0;
	[SerializeField]
	Segment seg1;
	private void Update()
	{
		var s1 = new GdSegment();
		var s2 = new GdSegment();

		s1.p = seg0.transform.position;
		s1.v = seg0.v;

		s2.p = seg1.transform.position;
		s2.v = seg1.v;
	}
}
public class Segment : MonoBehaviour
{
	public Vector2 v;
	private void Update()
	{
		// ローカル座標次第なのだが右向きベクトルをワールド座標に変換する
		Vector2 dir = transform.rotation * Vector2.right;
		// スケール込でベクトルを作っておくといいかもしれない
		v = dir * transform.localScale.x;
	}
}
