/*
 * Builds phase 1's computer: the mail UI, a ComputerController with its inputs and three glide
 * settings, two mail assets, and the events that deliver them and react to one being read.
 * Phase1Mail first gives the player a Head transform at the camera's local position. It then
 * builds MailScreen before anything else, because AddMail and the reading condition both hold its
 * MailController. Private fields, including instances of the nonpublic nested LerpInfo type
 * created by reflection, are set by name.
 */
using System;
using System.Reflection;
using Forgotten;
using Forgotten.EventSystem;
using Forgotten.MailSystem;
using Melvilia.Forgotten.Experimental;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's computer, 6 m to the player's right and 3 m back: using it seats the player, glides the camera to the
        /// screen and opens the inbox ("Your library card" is there from the start, M brings "Sunday lunch"); a mail opens by its
        /// topic, "Back" returns to the inbox, "Leave" glides the camera back and gives the controls back. Reading "Sunday lunch" logs a line.</summary>
        public static void Phase1Mail()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            // Expects a child named "Main Camera". Without it, Find returns null and reading
            // localPosition throws.
            var camera = player.transform.Find("Main Camera");
            player.headPosition = new GameObject("Head").transform;
            player.headPosition.SetParent(player.transform, false);
            // Head is parented without keeping world position and copies the camera's local
            // offset, so it sits exactly where the camera sits on the player.
            player.headPosition.localPosition = camera.localPosition;

            var mail = MailScreen();
            var screen = Interactable("Computer", new Vector3(6f, 1.7f, -3f), "Read the mail");
            var computer = screen.gameObject.AddComponent<ComputerController>();
            var look = player.GetComponentInChildren<PlayerLook>();
            // The computer receives the player's move, look and interact inputs together as one
            // array.
            EngineHost.SetField(computer, "inputGroupSo", new[]
            {
                EngineHost.GetField<InputSo>(player, "horizontalInput"), EngineHost.GetField<InputSo>(player, "verticalInput"),
                EngineHost.GetField<InputSo>(look, "horizontalLookInput"), EngineHost.GetField<InputSo>(look, "verticalLookInput"),
                EngineHost.GetField<InputSo>(Object.FindObjectOfType<Interactor>(), "interactAction"),
            });
            // The seat is at (6, 1, -1.5) and the view at (6, 1.7, -2.3), each reached in 1 s. The
            // view point is 0.7 m in front of the screen at z -3, and Marker turns it 180° so it
            // faces the screen.
            EngineHost.SetField(computer, "playerToComputer", Lerp(Marker("Computer Seat", new Vector3(6f, 1f, -1.5f)), 1f));
            EngineHost.SetField(computer, "cameraToComputer", Lerp(Marker("Computer View", new Vector3(6f, 1.7f, -2.3f)), 1f));
            // The glide back to the player has no target transform and takes 0.5 s.
            EngineHost.SetField(computer, "cameraToPlayer", Lerp(null, 0.5f));

            var library = MailAsset("Your library card", "08:05", Sender("City Library"), "Your library card runs out at the end of the month.");
            var sunday = MailAsset("Sunday lunch", "10:30", Sender("Aunt Ida"), "Will you come for lunch on Sunday? I'll make the soup you liked as a child.");
            // The library card mail is added by its own event, on a GameObject of its own.
            Updater(new GameObject("First Mail"), Event("First mail", AddMail(mail, library)));
            // Pressing M adds "Sunday lunch" and logs the chime line.
            KeyEvent(new GameObject("New Mail"), "New mail", KeyCode.M, AddMail(mail, sunday), Log("The computer chimes: new mail."));
            // The condition holds both the controller and the mail, so only reading that
            // particular mail satisfies it.
            var reading = new IsReadingMailCondition();
            EngineHost.SetField(reading, "controller", mail);
            EngineHost.SetField(reading, "mail", sunday);
            var read = new GameEvent { Name = "Read Sunday lunch" };
            read.Conditions.Add(reading);
            read.Actions.Add(Log("You should call Aunt Ida."));
            Updater(new GameObject("Read Sunday Lunch"), read);
        }

        /// <summary>The mail screen: an inbox with a "Leave" button and a list of entries, and the open mail's view with "Back".</summary>
        private static MailController MailScreen()
        {
            var canvas = UIObject("Mail UI");
            canvas.AddComponent<Canvas>();
            var controller = canvas.AddComponent<MailController>();
            var inbox = Hidden("Inbox", canvas.transform);
            var prefabs = Hidden("Mail Prefabs", canvas.transform);
            // The entry prefab is a Button with a "Label" text child, kept under a hidden parent.
            var entry = UIObject("Mail Entry", prefabs.transform).AddComponent<Button>();
            UIObject("Label", entry.transform).AddComponent<TextMeshProUGUI>();
            var view = Hidden("Mail View", canvas.transform);
            EngineHost.SetField(controller, "inbox", inbox);
            EngineHost.SetField(controller, "entryParent", UIObject("Mail List", inbox.transform).transform);
            EngineHost.SetField(controller, "entryPrefab", entry);
            EngineHost.SetField(controller, "leaveButton", UIObject("Leave", inbox.transform).AddComponent<Button>());
            EngineHost.SetField(controller, "mailView", view);
            // The field names are built by suffix: senderText, topicText and contentText.
            foreach (var text in new[] { "sender", "topic", "content" })
                EngineHost.SetField(controller, text + "Text", UIObject(text, view.transform).AddComponent<TextMeshProUGUI>());
            EngineHost.SetField(controller, "backButton", UIObject("Back", view.transform).AddComponent<Button>());
            return controller;
        }

        private static Transform Marker(string name, Vector3 position)
        {
            var marker = new GameObject(name).transform;
            // The 180° yaw points the marker's forward along -z.
            marker.SetPositionAndRotation(position, Quaternion.Euler(0f, 180f, 0f));
            return marker;
        }

        /// <summary>The computer's private glide settings: a target pose and a duration.</summary>
        private static object Lerp(Transform target, float duration)
        {
            // GetNestedType with NonPublic finds the private LerpInfo type. If that type is
            // renamed, it returns null and CreateInstance throws. The result is returned as object
            // because the type is not accessible here.
            var info = Activator.CreateInstance(typeof(ComputerController).GetNestedType("LerpInfo", BindingFlags.NonPublic));
            EngineHost.SetField(info, "target", target);
            EngineHost.SetField(info, "duration", duration);
            return info;
        }

        /// <summary>
        /// Sender assets are named "sender_" plus the display name.
        /// </summary>
        private static SenderSo Sender(string name) => EngineHost.CreateAsset<SenderSo>("sender_" + name, ("DisplayName", name));

        /// <summary>
        /// Mail assets are named "mail_" plus the topic, and the Mail value holds the sender, time,
        /// topic and content.
        /// </summary>
        private static MailSo MailAsset(string topic, string time, SenderSo sender, string content) =>
            EngineHost.CreateAsset<MailSo>("mail_" + topic, ("Mail", new Mail { Sender = sender, Time = time, Topic = topic, Content = content }));

        private static AddMailAction AddMail(MailController controller, MailSo mail)
        {
            // The action is given the controller and the mail by field name.
            var action = new AddMailAction();
            EngineHost.SetField(action, "controller", controller);
            EngineHost.SetField(action, "mail", mail);
            return action;
        }
    }
}
