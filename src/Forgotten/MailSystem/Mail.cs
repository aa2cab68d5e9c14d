/*
 * A serializable mail record (sender, read flag, time text, topic, body) whose equality is by
 * reference and whose ordering compares the Time strings.
 */
using System;
using UnityEngine;

namespace Forgotten.MailSystem
{
    [Serializable]
    public class Mail : IComparable, IEquatable<Mail>
    {
        [field: SerializeField] public SenderSo Sender { get; set; }
        [field: SerializeField] public bool Read { get; set; }
        [field: SerializeField] public string Time { get; set;}
        [field: SerializeField] public string Topic { get; set;}
        [field: SerializeField, Multiline(30)] public string Content { get; set; }
        
        public bool Equals(Mail other)
        {
            if (other == null)
            {
                return false;
            }

            // Identity: two mails are equal only when they are the same object.
            return ReferenceEquals(this, other);
        }
        
        /// <summary>
        /// This compares the other mail's Time to this one's, so it orders descending by Time text,
        /// the opposite of CompareTo(Mail). A non-mail, including null, always gives -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is not Mail mail)
            {
                return -1;
            }

            return mail.Time.CompareTo(Time);
        }
        
        /// <summary>
        /// Ascending by Time as plain string comparison, so times only sort chronologically if
        /// their text sorts that way.
        /// </summary>
        public int CompareTo(Mail other)
        {
            return Time.CompareTo(other.Time);
        }
    }
}
