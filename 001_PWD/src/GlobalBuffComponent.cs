/*
 * Unity behaviour whose Start and Update hooks are empty, so it does nothing.
 */
using UnityEngine;

public class GlobalBuffComponent : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
