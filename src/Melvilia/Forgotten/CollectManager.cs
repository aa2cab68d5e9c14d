/*
 * Builds and drives a row of collectible indicators. The first SetupCollectionUI call spawns one
 * CollectUI per expected item and marks the first one found, and each later call marks the next.
 * ShowCollectionUI and HideCollectionUI fade the row only while a collection is active.
 * ClearCollectionUI ends the collection, fading the indicators out and destroying them after a
 * delay.
 */
using Chinchillada.Foundation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class CollectManager : ChinchilladaBehaviour
    {
        [SerializeField]
        private GameObject collectUIParent;
        [SerializeField]
        private CollectUI collectUIPrefab;

        private List<CollectUI> collectUIs = new List<CollectUI>();
        private bool isCollecting;
        private int foundAmount;

        public void SetupCollectionUI(int amount)
        {
            // While a collection is active the amount is ignored; for example, after
            // SetupCollectionUI(3), the next two calls mark indicators 1 and 2.
            if (isCollecting)
            {
                Found();
                return;
            }

            isCollecting = true;
            // The parent stays inactive while the clones are created and reset to the transparent,
            // not-found state, and is reactivated before they fade in.
            collectUIParent.SetActive(false);
            collectUIs.Clear();

            foundAmount = 0;
            for (int i = 0; i < amount; i++)
            {
                CollectUI clone = Instantiate(collectUIPrefab, collectUIParent.transform);
                clone.Setup();
                collectUIs.Add(clone);
            }

            collectUIParent.SetActive(true);
            ShowCollectionUI();
            Found();
        }

        public void ClearCollectionUI()
        {
            // Hide runs before isCollecting is cleared, because it does nothing once collecting is
            // off.
            HideCollectionUI();
            isCollecting = false;
            foundAmount = 0;

            // The coroutine gets the old list and the field is replaced, so a collection set up
            // during the fade-out keeps its own list.
            StartCoroutine(DoClear(collectUIs));
            collectUIs = new List<CollectUI>();
        }

        private IEnumerator DoClear(List<CollectUI> clearing)
        {
            // Waits for the first indicator's fade-out to finish before destroying all of them.
            yield return new WaitForSeconds(clearing[0].FadeDuration);
            foreach (var collectUI in clearing)
            {
                Destroy(collectUI.gameObject);
            }

            clearing.Clear();
        }

        public void ShowCollectionUI()
        {
            if (!isCollecting)
                return;

            foreach (var collectUI in collectUIs)
            {
                collectUI.Show();
            }
        }

        public void HideCollectionUI()
        {
            if (!isCollecting)
                return;

            foreach (var collectUI in collectUIs)
            {
                collectUI.Hide();
            }
        }

        private void Found()
        {
            collectUIs[foundAmount].Found();
            foundAmount++;
        }

        public void SetCollectionUI(CollectUI collectUI) => collectUIPrefab = collectUI;
    }
}
