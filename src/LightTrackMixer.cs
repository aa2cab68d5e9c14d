using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// The TrackMixer for the light event track.
/// </summary>
public class LightTrackMixer : PlayableBehaviour
{
    /// <summary>
    /// Overwrites the bound light every frame from the weighted clip inputs; the track has no
    /// memory of the light's own starting values.
    /// </summary>
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // Cast into light component. Used for intensity and color.
        var trackBinding = playerData as Light;

        // The default intensity and color.
        var initColor = new Color(1f, 1f, 1f);
        // With no weighted clip, intensity ends at zero, so the light goes dark between clips.
        var initIntensity = 0f;

        // If the binding is not a light don't do anything.
        if (!trackBinding)
            return;

        // Iterate through all the inputs.
        var inputCount = playable.GetInputCount();
        // When clips overlap, the last weighted input overwrites earlier ones rather than summing.
        for (var i = 0; i < inputCount; i++)
        {
            // Skip inputs without weight.
            var inputWeight = playable.GetInputWeight(i);
            if (!(inputWeight > 0f)) continue;

            // Cast to scriptplayable.
            var inputPlayable = (ScriptPlayable<LightEventBehaviour>)playable.GetInput(i);

            // Get respectively set the details of the behaviour, which is the color and intensity.
            var input = inputPlayable.GetBehaviour();
            // Getting all the inputs. and apply the factor.
            // There is no reason to lerp the colors, because the color will be fading with the clip itself already.
            initColor = input.color;
            // A clip at weight 0.5 with intensity 2 gives intensity 1.
            initIntensity = inputWeight * input.intensity;
        }

        trackBinding.intensity = initIntensity;
        trackBinding.color = initColor;
    }
}
