/*
 * Spawns a flying exp icon on the upper canvas and sends it toward expCollector.
 */
using UnityEngine;

public class ExpManager : GdSingleton<ExpManager>
{
	[SerializeField]
	GameObject 		pfbExp;
	[SerializeField]
	RectTransform	expCollector;

	#region public method

	public static void	CreateExp(Vector2 pos)
	{
		GameObject go = GdSingleton<GameCanvasUpper>.instance.InstantiateGameObjectAsChild(GdSingleton<ExpManager>.instance.pfbExp);
		// The world point is converted to screen space with the main camera, because the icon
		// lives on the canvas.
		go.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
		FlyingExp fe = go.GetComponent<FlyingExp>();
		fe.StartFlying(GdSingleton<ExpManager>.instance.expCollector.position);
	}
	#endregion

	#region private method

	void Start()
	{
	}
	#endregion
}
