using Forgotten;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a timer's name and the seconds it has left.
/// </summary>
public class TimerDisplay : MonoBehaviour
{
    [SerializeField]
    private TMP_Text text;

    /// <summary>
    /// Activates itself, since its owner may have hidden it.
    /// </summary>
    public void Display(Timer timer)
    {
        gameObject.SetActive(true);
        text.text = $"{timer.Name}: {timer.Duration - timer.Current:0.0}";
    }
}
