/*
 * Lets a clicked menu option toggle the pause menu through InGameMenu.
 */
using UnityEngine;

public class Unpause : MonoBehaviour {
    public InGameMenu menu;

    public void OnMouseDown()
    {
        menu.UnPause();
    }
}
