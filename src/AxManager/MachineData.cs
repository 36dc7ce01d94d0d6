using System;

namespace AxManager
{
    /// <summary>
    /// One machine of the LIST_MACHINE reply; secs is the remaining time as the server sent it,
    /// and syncLocalTime is when that reply was received.
    /// </summary>
    public class MachineData
    {
        public int mid { get; set; }
        public int card_idx { get; set; }
        public int secs { get; set; }
        public DateTime syncLocalTime { get; set; }

        /// <summary>
        /// The remaining seconds now: secs less the seconds since syncLocalTime, never below 0.
        /// </summary>
        public int TotalSeconds
        {
            get
            {
                double remain = secs - (DateTime.Now - syncLocalTime).TotalSeconds;
                return remain > 0 ? (int)remain : 0;
            }
        }
    }
}
