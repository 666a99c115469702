/*
 * Main canvas singleton; PlayerLife spawns damage effects through its shared instance.
 */
using UnityEngine;
public class GameCanvas : GdSingleton<GameCanvas> {
}
