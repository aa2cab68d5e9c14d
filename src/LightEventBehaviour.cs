using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// The data of one clip on the light event track: the colour and intensity it gives the light.
/// </summary>
public class LightEventBehaviour : PlayableBehaviour
{
    public Color color = Color.white;
    public float intensity = 1f;
}
