/*
 * Lists cards in a grid showing number, UUID and balance, and uses the header of the fourth column
 * to show the sum of all balances. UpdateListCard can be called from any thread, because it
 * re-runs itself on the UI thread when needed. Double-clicking a row whose number text parses as
 * an integer sends a card-history request with that number and the current time.
 */
using VELTATIA.Network;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
    public partial class UC_ListCardForm : Form
    {
        public UC_ListCardForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this);
            FontManager.ApplyControlFont(this, 0);

            listViewCard.View = View.Details;
            listViewCard.FullRowSelect = true;
            listViewCard.GridLines = true;

            listViewCard.Columns.Add("카드 번호", 200, HorizontalAlignment.Center);
            listViewCard.Columns.Add("카드 UUID", 400, HorizontalAlignment.Center);
            listViewCard.Columns.Add("카드 잔액", 300, HorizontalAlignment.Center);
            // The header starts as "0" and is replaced by the balance total on each non-empty
            // update.
            listViewCard.Columns.Add("0", 240, HorizontalAlignment.Center);
        }

        public void UpdateListCard(List<CardData> list)
        {
            // Invoke blocks until the UI thread has run the update, then this call returns.
            if (listViewCard.InvokeRequired)
            {
                listViewCard.Invoke((Action)(() => { UpdateListCard(list); }));
                return;
            }

            listViewCard.Items.Clear();
            // A null or empty list clears the rows but leaves the previous total in the header,
            // because the header is set only after the loop.
            if (list == null || list.Count == 0)
            {
                return;
            }

            listViewCard.BeginUpdate();

            long totalValue = 0;
            foreach (CardData item in list)
            {
                ListViewItem lv;
                // Numbers above 10000 are shown as "M" plus the remainder modulo 10000, e.g. 10025
                // becomes "M25", and so does 20025. A number of exactly 10000 is shown as is.
                if (item.idx > 10000)
                {
                    lv = new ListViewItem(string.Format("M{0}", item.idx % 10000));
                }
                else
                {
                    lv = new ListViewItem(item.idx.ToString());
                }
                lv.SubItems.Add(item.cid.ToString());
                lv.SubItems.Add(string.Format("{0:N0}", item.value));
                totalValue += item.value;
                listViewCard.Items.Add(lv);
            }
            listViewCard.Columns[3].Text = string.Format("{0:N0}", totalValue);
            listViewCard.EndUpdate();
        }

        /// <summary>
        /// Rows shown with an "M" prefix fail int.TryParse, so double-clicking them sends no
        /// request.
        /// </summary>
        private void listViewCard_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listViewCard.SelectedItems.Count > 0)
            {
                int idx;
                if (int.TryParse(listViewCard.SelectedItems[0].Text, out idx) == true)
                {
                    WebSocketManager.Instance.SendCardHistory(idx, System.DateTime.Now);
                }
            }
        }
    }
}
