/*
 * Activates the target at the bank-held index and deactivates every other target; for example,
 * index 1 of three turns 1 on and 0 and 2 off.
 */
using Chinchillada.Foundation;
using Forgotten.DataBankSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class EnableOneOf : ChinchilladaBehaviour
    {
        [SerializeField]
        private List<GameObject> targets;
        [SerializeField]
        private BankInteger index;

        public void Enable()
        {
            targets[index.Value].SetActive(true);

            for (int i = 0; i < targets.Count; i++)
            {
                if (i != index.Value)
                    targets[i].SetActive(false);
            }
        }
    }
}
