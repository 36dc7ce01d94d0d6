/*
 * Shows one card's records as rows in a seven-column list and lets the user pick a date to ask for
 * that card's records again. UpdateHistory stores the card number, writes the card label and
 * refills the list. Each date pick sends a card history request through WebSocketManager for the
 * stored number, so UpdateHistory must run first or the request carries card 0.
 */
using VELTATIA.Network;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// One card's records for one day, opened by double-clicking a card in the card list.
    /// </summary>
    public class CardHistoryForm : Form
    {
        /// <summary>
        /// The card that date requests are sent for; it is set only by UpdateHistory and stays 0
        /// before the first call.
        /// </summary>
        private int cardIdx = 0;

        private System.ComponentModel.IContainer components = null;
        private Label labelCardIdx;
        private DateTimePicker dateTimePicker;
        private ListView listViewCardHistory;

        public CardHistoryForm()
        {
            InitializeComponent();
            // The whole form takes CustomFonts[0] first, and the label and the list then get their
            // own entries; reversing the order would overwrite them.
            FontManager.ApplyGlobalFont(this, 0);
            FontManager.ApplyControlFont(labelCardIdx, 1);
            FontManager.ApplyControlFont(listViewCardHistory, 5);

            listViewCardHistory.View = View.Details;
            listViewCardHistory.FullRowSelect = true;
            listViewCardHistory.GridLines = true;
            // The columns are date, machine, category, amount, balance, time and kiosk;
            // UpdateHistory passes each row's values to CreateHistoryItem in this same order.
            listViewCardHistory.Columns.Add("일자", 240, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("기계", 80, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("분류", 80, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("금액", 120, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("잔액", 120, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("시간", 160, HorizontalAlignment.Center);
            listViewCardHistory.Columns.Add("키오스크", 90, HorizontalAlignment.Center);
        }

        public void UpdateHistory(int card_idx, List<CardHistory> data)
        {
            cardIdx = card_idx;
            // Numbers above 10000 are shown with an M and the excess: 10025 gives "M25번 카드", while
            // 10000 itself gives "10000번 카드".
            if (card_idx > 10000)
            {
                labelCardIdx.Text = "M" + (card_idx - 10000).ToString() + "번 카드";
            }
            else
            {
                labelCardIdx.Text = card_idx.ToString() + "번 카드";
            }

            // The list is cleared before the empty check, so an earlier card's or date's rows
            // never stay under the new label.
            listViewCardHistory.Items.Clear();

            if (data == null || data.Count == 0)
            {
                MessageBox.Show(
                    "조회된 충전/이용 내역이 없습니다.",
                    "조회",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation
                );
                return;
            }

            // Redrawing is held until every row is added, and EndUpdate then shows them at once.
            listViewCardHistory.BeginUpdate();

            foreach (var h in data)
            {
                var it = MachineHistoryForm.CreateHistoryItem(h.reg_dt, h.mid.ToString(), h.category, h.amount, h.after_value, h.secs, h.kid);
                listViewCardHistory.Items.Add(it);
            }

            listViewCardHistory.EndUpdate();
        }

        private void dateTimePicker_CloseUp(object sender, EventArgs e)
        {
            WebSocketManager.Instance.SendCardHistory(cardIdx, dateTimePicker.Value);
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // A change made while the form is hidden sends no request.
            if (this.Visible)
            {
                WebSocketManager.Instance.SendCardHistory(cardIdx, dateTimePicker.Value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelCardIdx = new Label();
            dateTimePicker = new DateTimePicker();
            listViewCardHistory = new ListView();
            SuspendLayout();
            // 
            // labelCardIdx
            // 
            labelCardIdx.BackColor = System.Drawing.Color.MediumBlue;
            labelCardIdx.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            labelCardIdx.ForeColor = System.Drawing.Color.White;
            labelCardIdx.Location = new System.Drawing.Point(20, 20);
            labelCardIdx.Margin = new Padding(0);
            labelCardIdx.Name = "labelCardIdx";
            labelCardIdx.Size = new System.Drawing.Size(240, 60);
            labelCardIdx.TabIndex = 0;
            labelCardIdx.Text = "OOOO번 카드";
            labelCardIdx.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dateTimePicker
            // 
            dateTimePicker.Location = new System.Drawing.Point(280, 25);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new System.Drawing.Size(310, 46);
            dateTimePicker.TabIndex = 1;
            dateTimePicker.CloseUp += dateTimePicker_CloseUp;
            dateTimePicker.ValueChanged += dateTimePicker_ValueChanged;
            // 
            // listViewCardHistory
            // 
            listViewCardHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewCardHistory.HideSelection = false;
            listViewCardHistory.Location = new System.Drawing.Point(20, 91);
            listViewCardHistory.Margin = new Padding(0);
            listViewCardHistory.Name = "listViewCardHistory";
            listViewCardHistory.Size = new System.Drawing.Size(1198, 422);
            listViewCardHistory.TabIndex = 2;
            listViewCardHistory.UseCompatibleStateImageBehavior = false;
            // 
            // CardHistoryForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightCyan;
            ClientSize = new System.Drawing.Size(1238, 533);
            Controls.Add(listViewCardHistory);
            Controls.Add(dateTimePicker);
            Controls.Add(labelCardIdx);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            Margin = new Padding(4, 4, 4, 4);
            MinimizeBox = false;
            Name = "CardHistoryForm";
            Text = "카드 이용 내역";
            ResumeLayout(false);
        }
    }
}
