/*
 * A component whose Start and Update callbacks do nothing yet.
 */
using QFSW.QC;
using TMPro;
using UnityEngine;

public class SettingsHandler : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
