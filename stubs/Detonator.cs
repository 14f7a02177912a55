/*
 * Stand-in for the Detonator explosion-effects plugin: no effect is drawn; an explosion is logged.
 */
using UnityEngine;

public class Detonator : MonoBehaviour {
	public void Explode() {
		Debug.Log("Detonator: explosion at " + transform.position);
	}
}
