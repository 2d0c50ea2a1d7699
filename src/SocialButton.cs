/*
 * Hover button that opens URL when clicked and grows to sizeMult times its starting scale while
 * the pointer is over it.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour {
    public string URL;

    private Vector3 startScale;
    private Vector3 mouseOverScale;

    private bool mouseOver = false;

    public float sizeMult = 1.5f;
    // Use this for initialization
    void Start()
    {
        startScale = transform.localScale;
        mouseOverScale = startScale * sizeMult;
    }
    // Update is called once per frame
    void Update()
    {
        if (mouseOver)
        {

            // Closes 10 percent of the remaining scale gap each frame, so growth slows as it nears
            // the target.
            transform.localScale = Vector3.Lerp(transform.localScale, mouseOverScale, 0.1f);
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, startScale, 0.1f);
        }
    }

    void OnMouseEnter()
    {
        mouseOver = true;
    }

    void OnMouseExit()
    {
        mouseOver = false;
    }

    void OnMouseDown()
    {
        Application.OpenURL(URL);
    }
}
