using UnityEngine;
using System.Collections;

public class StartGameScript : MonoBehaviour {   	
	public Transform targetPrefab;
	public Transform cannonballPrefab;
	
	public Texture play;
	public Texture playOver;

	public AudioClip overSound;
	public AudioClip clickSound;
	
    SmoothLookAt lookAt;
	bool over;
	
    void Awake() {

    }

    IEnumerator Start() {
        lookAt = Camera.main.GetComponent<SmoothLookAt>();

        // Force the orientation of the screen for platform with default 
        // rotation to landscape.
        switch (Input.deviceOrientation) {
            case DeviceOrientation.Portrait:
            case DeviceOrientation.PortraitUpsideDown:
            case DeviceOrientation.FaceUp:
            case DeviceOrientation.FaceDown:
                // Landscape is forced briefly, then auto-rotation is restored after half a second.
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                yield return new WaitForSeconds(0.5f);
                Screen.orientation = ScreenOrientation.AutoRotation;
                break;
        }
        yield return null;
    }

    void Update() {
        // Start spawning targets
        if (Random.value < (2 * Time.deltaTime)) {
			// These are integer overloads, so positions are whole numbers from -40 to 39.
			float x = Random.Range(-40, 40);
			float z = Random.Range(-40, 40);
			Vector3 spawnPosition = new Vector3(x, targetPrefab.localScale.y / 2, z);
			float facingDir = Mathf.Atan2(x, z) / Mathf.PI * 180 + 180;

            GameObject go = ((Transform)Instantiate(targetPrefab, spawnPosition, Quaternion.Euler(0f, facingDir, 0f))).gameObject;
			// Title-screen targets are spawned silently.
			go.GetComponent<TargetSpawnScript>().spawnSound = null;

			// Start firing cannonballs up in the air! These serve no actual purpose in the gameplay and the 
			// cannonballs no longer are an attraction to the player.
			spawnPosition = new Vector3(x, 20, z);
			Transform t = (Transform)Instantiate(cannonballPrefab, spawnPosition, Quaternion.identity);
            // The camera follows the first ball until that ball is destroyed.
            if (lookAt.target == null) {
                lookAt.target = t;
            }
		}
    }
			
	void OnGUI() {
        // This runs on every GUI pass.
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
		float factor = Screen.height/1024.0f;
		float width = play.width*factor;
		float height = play.height*factor;
        // The left edge starts at the screen centre, so the button sits to the right of centre and
        // its y position is not scaled.
        Rect rect = new Rect(Screen.width / 2, 175, width, height);
		
		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
		
		if (rect.Contains(mousePos)) {
			GUI.DrawTexture(rect, playOver);
			if (!over) {
				audio.PlayOneShot(overSound);
				over = true;
			}
		}
		else {
			GUI.DrawTexture(rect, play);
			over = false;
		}
		
		if (over && Event.current.type == EventType.mouseDown && Event.current.button == 0) {
			audio.PlayOneShot(clickSound);
			Screen.lockCursor = true;
            FlurryAndroid.logEvent("Play Button Pressed");
            Application.LoadLevel(1);
		}
		
	}
	
}
