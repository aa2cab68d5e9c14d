/*
 * Shows one line of text driven by a string utility system. Awake creates the system with this
 * panel as its executor and publishes it through a shared reference asset. It then clears the
 * text. ExecuteOption writes the chosen option and Stop clears it.
 */
using Chinchillada.Foundation;
using TMPro;
using UnityEngine;

namespace Forgotten.UI
{
    public class NotificationPanel : ChinchilladaBehaviour, IUtilityExecutor<string>
    {
        #region Fields

        [SerializeField]
        private TMP_Text textElement;

        [SerializeField] 
        private StringTribuneReference reference;
        #endregion
        
        #region Properties

        public UtilitySystem<string> UtilitySystem { get; private set; }

        #endregion
        
        #region Methods
        
        public void PerformRequest(string text) { }

        public void StopPerformance() { }
        
        protected override void Awake()
        {
            base.Awake();
            
            UtilitySystem = new UtilitySystem<string>(this);
            // Other holders of the same reference asset see the system only after this Awake has
            // run.
            reference.UtilitySystem = this.UtilitySystem;
            
            Stop();
        }
        
        #endregion

        public void ExecuteOption(string option)
        {
            textElement.text = option;
        }

        public void Stop()
        {
            textElement.text = string.Empty;
        }
    }
}
