/*
 * An event-system action that adds one configured mail to the scene's mail controller when
 * executed, and removes that same mail when undone.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten.MailSystem
{
    [Serializable]
    public class AddMailAction : ActionBase
    {
        [SerializeField]
        private MailSo mail;
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private MailController controller;

        public override void Execute()
        {
            controller.Add(mail);
        }

        public override void Undo()
        {
            controller.Remove(mail);
        }
    }
}
