/*
 * Marks a menu option as hovered. While mouseIn is set, it pulls the shared paddle to this
 * position each frame, and hovering also tells the keyboard menu to select it.
 */
using UnityEngine;

public class PaddleMagnet : MonoBehaviour {

    public GameObject paddle;
    public KeyboardMenu keyboardMenu;
    public bool mouseIn = false;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (mouseIn)
        {
            paddle.GetComponent<ShockPaddle>().Magnetise(transform.position);
        }
	}

    void OnMouseEnter()
    {
        mouseIn = true;
        keyboardMenu.UpdateSelection(this);
    }

    void OnMouseExit()
    {
        mouseIn = false;
    }
}
