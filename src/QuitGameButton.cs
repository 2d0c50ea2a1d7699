using UnityEngine;

/// <summary>
/// Menu option that shocks the paddle, then quits about one real second later.
/// </summary>
public class QuitGameButton : MonoBehaviour {
    public Material glow;

    public void OnMouseDown()
    {
        if (!this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().shocking)
        {
            this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().Shock(transform.position);
            // Near-zero time scale freezes the scene; the tiny Invoke delay, scaled by the same
            // amount, lasts about one real second.
            Time.timeScale = 0.00001f;
            Invoke("Load", 0.00001f);
            this.transform.GetChild(0).renderer.material = glow;
        }

    }

    void Load()
    {
        Application.Quit();
    }
}
