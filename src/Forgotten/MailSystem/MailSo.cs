/*
 * A mail asset made from the Create menu; its Mail is set in the inspector.
 */
using UnityEngine;

namespace Forgotten.MailSystem
{
    [CreateAssetMenu(fileName = "NEW_MAIL", menuName = "Scrobs/Mail/Mail")]
    public class MailSo : ScriptableObject
    {
        [field: SerializeField] public Mail Mail { get; private set; }
    }
}
