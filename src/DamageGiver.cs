/*
 * Five damage sources: main and backup missiles, bomb, other, enemy.
 */
using UnityEngine;
using UnityEngine.Assertions;

public enum DamageGiver
{
	MainMissile,
	BackupMissile,
	Bomb,
	Other,
	Enemy,
}
