/*
 * Loops a SpriteRenderer through spritesList, showing each sprite for spriteChangeWaitTime
 * seconds; every enable restarts from the first sprite.
 */
using UnityEngine;

public class StatueDancingAnimation : MonoBehaviour
{
    public float spriteChangeWaitTime;
    public Sprite[] spritesList;

    int spriteIndex;
    float spriteChangeTimer;
    SpriteRenderer sr;
    bool animationEnabled;

    // Use this for initialization
    void Start ()
    {
        //Already in OnEnable
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (animationEnabled)
            AnimateStatue();
	}

    void AnimateStatue()
    {
        spriteChangeTimer += Time.deltaTime;
        // The timer resets to 0 instead of subtracting the wait, so time beyond the threshold is
        // dropped.
        if(spriteChangeTimer >= spriteChangeWaitTime)
        {
            spriteIndex++;
            // After the last sprite it wraps back to index 0.
            if (spriteIndex > spritesList.Length - 1)
                spriteIndex = 0;
            sr.sprite = spritesList[spriteIndex];
            spriteChangeTimer = 0;
        }
    }

    void OnEnable()
    {
        spriteIndex = 0;
        spriteChangeTimer = 0;
        sr = GetComponent<SpriteRenderer>();
        sr.sprite = spritesList[spriteIndex];
        animationEnabled = true;
    }
}
