using UnityEngine;

/// <summary>
/// Menu option that shocks the paddle and loads sceneName one second later; for MainMenu the scene
/// stays frozen for that second.
/// </summary>
public class LoadSceneButton : MonoBehaviour {
    public string sceneName;
    public Material glow;

    public void OnMouseDown()
    {
        if (!this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().shocking)
        {
            this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().Shock(transform.position);

            if (sceneName == "MainMenu")
            {
                // Near-zero time scale freezes play; Invoke's delay is scaled by the same amount,
                // so it still lasts about one real second.
                Time.timeScale = 0.00001f;
                Invoke("Load", 0.00001f);
            }
            else
            {
                Invoke("Load", 1f);
            }
            this.transform.GetChild(0).renderer.material = glow;
        }
        
    }

    void Load()
    {
        // Restored before loading so the next scene starts at normal speed.
        Time.timeScale = 1f;
        Application.LoadLevel(sceneName);
    }
}
