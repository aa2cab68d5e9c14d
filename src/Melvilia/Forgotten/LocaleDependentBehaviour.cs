/*
 * Base for components that must wait for the selected locale to load. Start fetches the
 * selected-locale operation and runs InitializeAfterLocale, either at once or when the operation
 * completes, then subscribes to later locale changes. OnDestroy unsubscribes. A flag keeps the
 * subscription single, and SetLocaleWithoutEvent lets a subclass change the locale without its own
 * change handler firing.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;



namespace Melvilia.Forgotten
{
    public abstract class LocaleDependentBehaviour : MonoBehaviour
    {
        private AsyncOperationHandle initializeOperation;
        
        /// <summary>
        /// Guards against a double subscription and lets SetLocaleWithoutEvent restore exactly the
        /// prior state.
        /// </summary>
        private bool subscribedToChanges;


        protected virtual void Start()
        {
            initializeOperation = LocalizationSettings.SelectedLocaleAsync;

            // The operation may already be finished, for example when a second component starts
            // after the load, so it is handled synchronously.
            if (initializeOperation.IsDone)
            {
                OnLocaleInitialized(initializeOperation);
                return;
            }

            initializeOperation.Completed += OnLocaleInitialized;
        }
        
        
        protected abstract void InitializeAfterLocale();

        
        protected virtual void OnDestroy() => UnsubscribeFromLocaleChange();


        private void OnLocaleInitialized(AsyncOperationHandle asyncOperationHandle)
        {
            // A load that completes after this object was destroyed sets nothing up.
            if (this == null) return;

            InitializeAfterLocale();
            
            SubscribeToLocaleChange();
        }


        protected void SubscribeToLocaleChange()
        {
            if(subscribedToChanges)
                return;
            
            LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;

            subscribedToChanges = true;
        }


        protected void UnsubscribeFromLocaleChange()
        {
            if(!subscribedToChanges)
                return;
            
            LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;

            subscribedToChanges = false;
        }


        /// <summary>
        /// Only this object's handler is detached; other listeners on SelectedLocaleChanged still
        /// receive the change.
        /// </summary>
        protected void SetLocaleWithoutEvent(Locale locale)
        {
            bool wasSubscribed = subscribedToChanges;
            
            if(wasSubscribed)
                UnsubscribeFromLocaleChange();
            
            LocalizationSettings.SelectedLocale = locale;
            
            if(wasSubscribed)
                SubscribeToLocaleChange();
        }
        
        
        /// <summary>
        /// Subclasses override this to react to locale changes made elsewhere; the default does
        /// nothing.
        /// </summary>
        protected virtual void OnSelectedLocaleChanged(Locale locale){}
    }
}
