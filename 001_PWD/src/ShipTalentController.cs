/*
 * Defines a MonoBehaviour whose Start and Update are empty.
 */
using UnityEngine;

public class ShipTalentController : MonoBehaviour
{
	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
