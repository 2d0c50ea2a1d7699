// Stand-ins for the camera image effects that CameraScript and InGameMenu use. They are renderer
// post-effects, which are not rebuilt here: each only holds the values the scripts set.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float intensity;
    public float blur;
}

public class ContrastEnhance : MonoBehaviour
{
    public float intensity;
}

public class ScreenOverlay : MonoBehaviour
{
    public float intensity;
}

public class Bloom : MonoBehaviour
{
    public float bloomIntensity;
}

public class BlurEffect : MonoBehaviour { }
