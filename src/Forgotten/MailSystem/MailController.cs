/*
 * Keeps the list of added mails and redraws the inbox from it whenever the list changes while the
 * inbox is shown. EnterMailInterface unlocks the cursor and opens the inbox; clicking an entry
 * opens that mail and marks it read; the back button returns to the inbox, and the leave button
 * hides both views, relocks the cursor and raises onUnfocusMailSystem. openMail tracks the mail in
 * view and is null whenever the inbox is shown or the screen is left.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Forgotten.MailSystem
{
    /// <summary>
    /// The computer's mail screen: an inbox of the mails added so far, newest first, from which one
    /// mail at a time is opened; leaving it raises onUnfocusMailSystem.
    /// </summary>
    public class MailController : MonoBehaviour
    {
        [SerializeField] private GameObject inbox;
        [SerializeField] private Transform entryParent;
        [SerializeField] private Button entryPrefab;
        [SerializeField] private GameObject mailView;
        [SerializeField] private TMP_Text senderText;
        [SerializeField] private TMP_Text topicText;
        [SerializeField] private TMP_Text contentText;
        [SerializeField] private Button backButton;
        [SerializeField] private Button leaveButton;

        public UnityEvent onUnfocusMailSystem = new UnityEvent();

        private readonly List<MailSo> mails = new List<MailSo>();
        private MailSo openMail;

        private void Awake()
        {
            backButton.onClick.AddListener(ShowInbox);
            leaveButton.onClick.AddListener(Leave);
        }

        public void Add(MailSo mail)
        {
            // Duplicates are ignored, so each mail has one entry.
            if (mails.Contains(mail))
                return;

            mails.Add(mail);
            if (inbox.activeSelf)
                ListMails();
        }

        public void Remove(MailSo mail)
        {
            mails.Remove(mail);
            // Removing the mail being read falls back to the inbox, which also relists.
            if (openMail == mail)
                ShowInbox();
            else if (inbox.activeSelf)
                ListMails();
        }

        /// <summary>
        /// Null never counts as being read, even while nothing is open.
        /// </summary>
        public bool IsReading(MailSo mail) => openMail != null && openMail == mail;

        public void EnterMailInterface()
        {
            Cursor.lockState = CursorLockMode.None;
            ShowInbox();
        }

        private void ShowInbox()
        {
            openMail = null;
            mailView.SetActive(false);
            inbox.SetActive(true);
            ListMails();
        }

        private void ListMails()
        {
            // The entries are rebuilt from scratch on each listing.
            foreach (Transform entry in entryParent)
                Destroy(entry.gameObject);

            // Mail's own ordering puts the latest time first.
            foreach (var mail in mails.OrderBy(m => m.Mail))
            {
                var entry = Instantiate(entryPrefab, entryParent);
                entry.name = mail.Mail.Topic;
                // Unread mails get a "* " prefix; opening one sets Read, so the mark is gone at
                // the next listing.
                var unread = mail.Mail.Read ? "" : "* ";
                entry.GetComponentInChildren<TMP_Text>().text = $"{unread}{mail.Mail.Sender.DisplayName} - {mail.Mail.Topic} ({mail.Mail.Time})";
                // Each lambda captures its own mail, since foreach gives a fresh variable per
                // pass.
                entry.onClick.AddListener(() => Open(mail));
            }
        }

        private void Open(MailSo mail)
        {
            openMail = mail;
            mail.Mail.Read = true;
            inbox.SetActive(false);
            senderText.text = mail.Mail.Sender.DisplayName;
            topicText.text = mail.Mail.Topic;
            contentText.text = mail.Mail.Content;
            mailView.SetActive(true);
        }

        private void Leave()
        {
            openMail = null;
            inbox.SetActive(false);
            mailView.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            onUnfocusMailSystem.Invoke();
        }
    }
}
