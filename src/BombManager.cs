/*
 * Spawns the napalm prefab at a given 2D position through the singleton instance.
 */
using UnityEngine;

public class BombManager : GdSingleton<BombManager>
{
	[SerializeField]
	private GameObject pfbNapalm;

	public static void CreateNapalm( Vector2 pos )
	{
		GdMonoBehaviour.InstantiateGameObject( GdSingleton<BombManager>.instance.pfbNapalm, pos );
	}
}
