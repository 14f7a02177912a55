/*
 * Hides a spawned target until timeToShow passes, then shows it and counts whole seconds down on a
 * child TextMesh. Update drives everything from timeAfterSpawn: IsHot compares it to hotLimit, and
 * past lifeTime, listeners are told before the object is destroyed.
 */
using UnityEngine;

public class TargetSpawnScript : MonoBehaviour
{
    public delegate void StateChangeHandler(GameObject target);
    public event StateChangeHandler StateChange;

    public AudioClip spawnSound;
    public float timeToShow = 0.4f;
    public float hotLimit = 3.0f;
    public float minimumTargetLifeTime = 10.0f;
    public float maximumTargetLifeTime = 25.0f;

    float timeAfterSpawn;
    float lifeTime;
    Renderer faceRenderer;
    TextMesh remainingText;
    bool targetShown;
    int secondsRemaining;

	void Start()
	{
        timeAfterSpawn = 0.0f;
        faceRenderer = transform.Find("Face").gameObject.renderer;
        renderer.enabled = faceRenderer.enabled = false;
        remainingText = GetComponentInChildren<TextMesh>();

        // With the defaults this is 10 to 25 seconds.
        lifeTime = Random.Range(minimumTargetLifeTime, maximumTargetLifeTime);

        if(spawnSound != null)
        {
            audio.PlayOneShot(spawnSound);
        }
	}

    public bool IsHot()
    {
        return timeAfterSpawn < hotLimit;
    }

	void Update()
	{
	    timeAfterSpawn += Time.deltaTime;

        if(!targetShown && timeAfterSpawn > timeToShow)
        {
            faceRenderer.enabled = renderer.enabled = targetShown = true;
        }

        // Truncation toward zero gives 0 for the whole final second, e.g. 0.7 left gives 0.
        int secondsLeft = (int)(lifeTime - timeAfterSpawn);
        if(secondsRemaining != secondsLeft)
        {
            secondsRemaining = secondsLeft;
            remainingText.text = secondsRemaining.ToString();
        }

        // Toggles both renderers each frame while the count reads 0; a zero deltaTime, as when
        // paused, holds them still.
        if(secondsRemaining == 0 && Time.deltaTime > 0.0f)
        {
            bool enabled = !renderer.enabled;
            faceRenderer.enabled = enabled;
            renderer.enabled = enabled;
        }

	    if(timeAfterSpawn > lifeTime)
	    {
            // Listeners get the object before Destroy removes it.
            if(StateChange != null)
            {
                StateChange(gameObject);
            }
            Destroy(gameObject);
	    }
	}
}
