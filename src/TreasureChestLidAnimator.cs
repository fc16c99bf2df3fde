/*
 * Plays the chest's open or closed Animator state on request and passes AnimationFinished on to
 * the TreasureChestRandomReward on the same object; both components are fetched in Start.
 */
using UnityEngine;

public class TreasureChestLidAnimator : MonoBehaviour {

    TreasureChestRandomReward tcrr;
    Animator animator;

	// Use this for initialization
	void Start ()
    {
        tcrr = GetComponent<TreasureChestRandomReward>();
        animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ActivateAnimation()
    {
        animator.Play("Open_TreasureChest");
    }

    public void AnimationFinished()
    {
        tcrr.LidAnimationFinished();
    }

    public void ApplyClosedSprite()
    {
        animator.Play("Closed_TreasureChest");
    }
}
