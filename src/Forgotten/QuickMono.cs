/*
 * Holds a public DitherClipRunner field and two empty methods.
 */
using UnityEngine;

namespace Forgotten
{
    public class QuickMono
    {
        public DitherClipRunner runner;

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
