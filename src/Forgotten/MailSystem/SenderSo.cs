/*
 * A sender asset made from the Create menu, holding the name mails display.
 */
using UnityEngine;

namespace Forgotten.MailSystem
{
    [CreateAssetMenu(fileName = "NEW_SENDER", menuName = "Scrobs/Mail/Sender")]
    public class SenderSo : ScriptableObject
    {
        [field: SerializeField] public string DisplayName { get; private set; }
    }
}
