/*
 * Handles a fired shell's first contact. On a Target it reports the hit to a shared LevelLogic,
 * explodes, hides itself and destroys the target. On Terrain it plays a distant sound, leaves dust
 * and sometimes a crater, then destroys itself. Shells that sink below the ground are removed
 * every frame.
 */
using UnityEngine;

public class BallCollideScript : MonoBehaviour {

	public Transform dust;
	public Transform terrainCrater;
	public AudioClip terrainCollisionClip;

	/// <summary>
	/// Static, so all shells share it. It is looked up only until some shell's Start finds
	/// Cannon-Controller; while it is null, scoring and sounds are skipped.
	/// </summary>
	private static LevelLogic levelLogic;

	void Start() {
		if (levelLogic == null) {
			GameObject cannonController = GameObject.Find("Cannon-Controller");
			if (cannonController)
				levelLogic = cannonController.GetComponent<LevelLogic>();
		}
	}

	void Update () {
		// Remove lingering cannon balls that didn't collide with anything
		if (this.transform.position.y < -0.2) {
			Destroy(this.gameObject);
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		
		// A hidden renderer marks a shell that has already hit a target, so contacts during its
		// explosion are ignored.
		if (this.renderer.enabled) {
			
			Detonator detonator = GetComponent("Detonator") as Detonator;
		
			if (collision.gameObject.CompareTag ("Target")) {

				if (levelLogic)
					levelLogic.TargetDestroyed(collision.gameObject, this.gameObject);

				detonator.Explode();
				
				this.renderer.enabled = false;
				
				// Destruct target
				Destroy(collision.gameObject);

			} else if (collision.gameObject.CompareTag ("Terrain")) {
				
				if (terrainCollisionClip && levelLogic)
					levelLogic.PlayDistantSound(terrainCollisionClip, transform);
				
				if (dust) {
				    Instantiate(dust, new Vector3(this.transform.position.x, 0.01f, this.transform.position.z), Quaternion.identity);
				}
				
				if (terrainCrater) {
					
					if (this.transform.position.magnitude < 35) { // Distance to nearest corner of Terrain
					    Instantiate(terrainCrater, new Vector3(this.transform.position.x, 0.01f, this.transform.position.z), Quaternion.identity);
					}
				}
			
				Destroy(this.gameObject);
			}
		}
	}
		
}
