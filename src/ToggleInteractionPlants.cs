using Forgotten;
using Forgotten.DataBankSystem;
using UnityEngine;

/// <summary>
///     This class will toggle the interaction of the plants.
/// </summary>
public class ToggleInteractionPlants : MonoBehaviour
{
    [SerializeField] private BankBool wateringcanEmpty;
    [SerializeField] private bool firstDay;
    public GameObject[] plants;

    private void Start()
    {
        // On the first day the array assigned in the inspector is kept instead of searching by
        // tag.
        if (firstDay == false)
        {
            plants = GameObject.FindGameObjectsWithTag("Plant");
        }
    }

    /// <summary>
    ///     This method will make the plants interactable.
    /// </summary>
    public void MakePlantsInteractable()
    {
        // With an empty can, plants keep their current interactable state.
        if (wateringcanEmpty == true)
        {
            return;
        }

        var counter = 0;

        while (counter < plants.Length)
        {
            // Every entry needs an Interactable component.
            plants[counter].GetComponent<Interactable>().enabled = true;

            counter = counter + 1;
        }
    }

    /// <summary>
    ///     This method will make the plants uninteractable.
    /// </summary>
    public void MakePlantsUninteractable()
    {

        // Runs regardless of the watering can state.
        var counter = 0;

        while (counter < plants.Length)
        {
            plants[counter].GetComponent<Interactable>().enabled = false;

            counter = counter + 1;
        }
    }
}
