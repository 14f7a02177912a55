/*
 * Turns this object toward target after each frame's updates, either snapping or easing with a
 * Slerp. The Slerp covers deltaTime times damping of the remaining turn, about 0.1 per frame at 6
 * and 60 fps.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour {
	
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;

	void LateUpdate () {
		if (target) {
			if (smooth) {
				Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			} else {
				transform.LookAt(target);
			}
		}
	}
	
	void Start () {
		if (rigidbody) {
			rigidbody.freezeRotation = true;
		}
	}
}
