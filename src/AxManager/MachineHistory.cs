/*
 * Holds one history record as settable properties, which MachineHistoryForm.SetHistory turns into
 * list rows.
 */
using System;

namespace AxManager
{
    public class MachineHistory
    {
        public int card_idx { get; set; }
        public int kid { get; set; }
        public int category { get; set; }
        public int amount { get; set; }
        public int after_value { get; set; }
        public int secs { get; set; }
        public DateTime reg_dt { get; set; }
    }
}
