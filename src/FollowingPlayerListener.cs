/*
 * Moves this object onto the player's position each frame while a player exists.
 */
using UnityEngine;

public class FollowingPlayerListener : MonoBehaviour
{
	void Update()
	{
		if( GameManager.player != null )
		{
			transform.position = GameManager.playerPos;
		}
	}
}
