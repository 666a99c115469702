using UnityEngine;

/// <summary>
/// Marker: colliders carrying it are skipped by the giant laser (AsteroidLaser).
/// </summary>
public class AsteroidLaserIgnore : MonoBehaviour {
}
