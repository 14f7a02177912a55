/*
 * Cycles the terrain's ground material with the left and right arrow keys and the skybox with up
 * and down, wrapping at both ends of each list.
 */
using UnityEngine;

public class CustomizeScript : MonoBehaviour {
	
	public Transform terrain;
	public Material[] groundMaterials;
	public Material[] skyboxMaterials;

	private int currentTerrain = 0;
	private int currentSkybox = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	public void NextTerrain(int shift) {
		
		        // Adding the length keeps the sum non-negative for shifts of at least -Length; for
		        // example, shift -1 from index 0 of 4 gives (4+0-1)%4 = 3.
		        currentTerrain = (groundMaterials.Length + currentTerrain + shift) % groundMaterials.Length;
		        terrain.gameObject.renderer.material = groundMaterials[currentTerrain];
	}
	
	public void NextSky(int shift) {
		
		        currentSkybox = (skyboxMaterials.Length + currentSkybox + shift) % skyboxMaterials.Length;
		        
		        RenderSettings.skybox = skyboxMaterials[currentSkybox];
	}
	
	void Update () {

		// Keyboard shortcuts
		if (Input.GetKeyDown(KeyCode.RightArrow)) {
			NextTerrain(1);
			
		}
		
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			NextTerrain(-1);
		}
		
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			NextSky(1);
			
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow)) {
			NextSky(-1);
		}
		
	}
}
