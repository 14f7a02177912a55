/*
 * Fires shells once the recharge time has passed. Fire checks readiness, plays the sound, spawns a
 * shell pushed with force scaled between the minimum and maximum, records the time and notifies
 * LevelLogic. Start finds the muzzle, cannon and controller by name and must run before Fire.
 */
using UnityEngine;

public class FireScript : MonoBehaviour {

    public Transform shell;
	public AudioClip fireSound;

	public float rechargeTime = 2f;
	/// <summary>
	/// Set far in the past so the first shot is allowed at once.
	/// </summary>
	private float lastFireTime = -100f;

	public float minimumForce = 6000f;
	public float maximumForce = 21000f;

	private Transform muzzleTransform;
	private GameObject cannon;
	private LevelLogic levelLogic;
	
	void Start () {
		this.muzzleTransform = GameObject.Find ("Muzzle").transform;
		this.cannon = GameObject.Find ("Cannon");
		this.levelLogic = GameObject.Find("Cannon-Controller").GetComponent<LevelLogic>();
	}	

	// Returns from 0f (not ready) to 1f (ready), to animate the button
	public float GetRechargeState() {
		
		float timeSinceUse = Time.time - this.lastFireTime;
		// For example, rechargeTime 2 and a shot 0.5 s ago give 0.25.
		return timeSinceUse > this.rechargeTime ? 1f : timeSinceUse / this.rechargeTime;
	}

	// Return true if the cannon is ready to fire
	public bool IsReady() {
		return Time.time >= this.lastFireTime + this.rechargeTime;		
	}

	// Fires a cannon ball, and return true, or return false if it's not ready to fire
    public bool Fire(float forceScale) {
		
		if (IsReady()) {
			audio.PlayOneShot(fireSound, 4f);
			SpawnNewShell(forceScale);
			lastFireTime = Time.time; 
			this.levelLogic.ShotMade();
			return true;
		} else {
			// Not ready to fire
			return false;
		}
    }
	
	// Spawns a new shell 
	void SpawnNewShell(float forceScale) {
		 // Create a new shell
	    Vector3 newShellPosition = muzzleTransform.position;
	    Vector3 newShellRotation = muzzleTransform.rotation.eulerAngles;
	    // Pitch is zeroed for the spawn rotation only; the flight direction comes from the force
	    // below.
	    newShellRotation.x = 0;
	    Transform newShell = Instantiate(shell, newShellPosition, Quaternion.Euler(newShellRotation)) as Transform;
		
		// With the defaults, forceScale 0 gives 6000, 0.5 gives 13500 and 1 gives 21000.
		float force = minimumForce + ((maximumForce - minimumForce)*forceScale);
		
		// Apply physical force to new shell
		Vector3 throwForce = (newShellPosition - cannon.transform.position).normalized * force; // direction is same as muzzle
		newShell.rigidbody.AddForce (throwForce); // Fire
	}
	
}
