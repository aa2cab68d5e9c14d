/*
 * A condition for the event system that holds while the scene's mail controller reports IsReading
 * as true for the configured mail.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten.MailSystem
{
    [Serializable]
    public class IsReadingMailCondition: ConditionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private MailController controller;
        [SerializeField] private MailSo mail;
        
        public override bool IsSatisfied()
        {
            return controller.IsReading(mail);
        }
    }
}
