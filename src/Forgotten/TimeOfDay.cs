using System;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// A time of day as hour, minute and second, ordered by the seconds since midnight.
    /// </summary>
    [Serializable]
    public class TimeOfDay : ITimeOfDay
    {
        [field: SerializeField]
        public int Hour { get; set; }

        [field: SerializeField]
        public int Minute { get; set; }

        [field: SerializeField]
        public int Second { get; set; }

        private int TotalSeconds => Hour * 3600 + Minute * 60 + Second;

        public int CompareTo(ITimeOfDay other)
        {
            if (other == null)
                return 1;

            return TotalSeconds.CompareTo(other.Hour * 3600 + other.Minute * 60 + other.Second);
        }
    }
}
