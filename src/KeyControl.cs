/*
 * Turns mouse input into cannon shots each frame while the level is running. Holding Fire1 while
 * FireScript is ready charges forceScale, and releasing the button fires with that charge and
 * resets it. Holding the button before recharge instead asks GUIScript to show its warning, and
 * holding it once ready hides the warning.
 */
using UnityEngine;

public class KeyControl : MonoBehaviour {
	
	public float powerIncreaseMultiplier = 0.5f;
	
	float forceScale; 
    FireScript fireScript;
    GUIScript guiScript;
    LevelLogic levelLogic;
    float factor;

    void Start() {
        // Scale relative to a screen 1024 pixels high.
        factor = Screen.height / 1024.0f;
        fireScript = GetComponent<FireScript>();
        guiScript = GetComponent<GUIScript>();
        levelLogic = GetComponent<LevelLogic>();
    }

    void Update() {	
        // If game is running
        if (!levelLogic.IsPaused() && !levelLogic.IsOver()) {
            // Escape, which is also Android's back key, opens the pause menu
            if (Input.GetKeyDown(KeyCode.Escape)) {
                levelLogic.PauseGame();
            }
            // Fire cannonballs only when the cursor is far enough to the right
            if (Input.mousePosition.x > 200 * factor + 80) {
                if (Input.GetButton("Fire1")) {
                    if (fireScript.IsReady()) {
                        // With the default multiplier of 0.5 per second, a full charge takes two
                        // seconds; the value is clamped at 1.
                        forceScale += powerIncreaseMultiplier * Time.deltaTime;
                        if (forceScale > 1) {
                            forceScale = 1;
                        }
                        guiScript.SetNotYetRechargedVisible(false);
                    }
                    else {
                        guiScript.SetNotYetRechargedVisible(true);
                    }
                }
                else if (forceScale > 0) {
                    fireScript.Fire(forceScale);
                    forceScale = 0;
                }
            }        
        }
    }

    public float GetForceScale() {
        return forceScale;
    }
}
