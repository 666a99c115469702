/*
 * Component that only holds an Animator field; its Update is empty.
 */
using UnityEngine;

public class Title_UITest : MonoBehaviour {

	public Animator anm;

	void Update () 
	{
	}
}
