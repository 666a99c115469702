/*
 * Three missile hit outcomes: no hit, hit, or misfire.
 */
using UnityEngine;
using UnityEngine.Assertions;

public enum MissileHitResult
{
	None,
	Hit,
	// 命中したが怯ませられなかった (相殺)
	Misfire,
}
