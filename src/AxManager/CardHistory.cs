/*
 * Plain property bag of integer fields kid, mid, category, amount, after_value and secs, plus a
 * reg_dt timestamp.
 */
using System;

namespace AxManager
{
    public class CardHistory
    {
        public int kid { get; set; }
        public int mid { get; set; }
        public int category { get; set; }
        public int amount { get; set; }
        public int after_value { get; set; }
        public int secs { get; set; }
        public DateTime reg_dt { get; set; }
    }
}
