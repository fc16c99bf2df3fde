/*
 * Eases this object toward 1.15 times its starting scale after PointerEnter and back after
 * PointerExit, closing a deltaTime * speed share of the gap each frame.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CategoryResizer : MonoBehaviour
{
    private Vector3 startingScale;
    private Vector3 scaleDestination;

    float speed = 5;

    // Use this for initialization
    void Start ()
    {
        startingScale = transform.localScale;
        scaleDestination = startingScale;
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, scaleDestination,Time.deltaTime * speed);
    }

    public void PointerEnter()
    {
        scaleDestination = startingScale * 1.15f;
    }

    public void PointerExit()
    {
        scaleDestination = startingScale;
    }
}
