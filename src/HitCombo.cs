using UnityEngine;
using UnityEngine.UI;

public enum HitCombo
{
	Add,//さっきまでなかった
	Stay,//さっきまでもあった
	Reset,//さっきまであった
}
