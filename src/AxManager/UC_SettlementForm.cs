/*
 * Shows one row per machine for the day's settlement, plus total charge and withdraw labels. The
 * settlement request goes out through WebSocketManager each time the form becomes visible and
 * again from the query button. UpdateSettlement then fills the list from the data passed to it.
 * The reset button sends a clear request only after a Yes answer, and the rows on screen stay
 * until the next UpdateSettlement call.
 */
using VELTATIA.Network;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// Daily settlement per machine with the total charge and withdraw; asks the server again
    /// each time it is shown.
    /// </summary>
    public class UC_SettlementForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ListView listViewSettlement;
        private Label labelTotalCharge;
        private Label labelTotalChargeValue;
        private Label labelTotalWithdraw;
        private Label labelTotalWithdrawValue;
        private Button buttonQuery;
        private Button buttonClear;

        public UC_SettlementForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this, 1);
            FontManager.ApplyControlFont(listViewSettlement, 0);

            listViewSettlement.View = View.Details;
            listViewSettlement.FullRowSelect = true;
            listViewSettlement.GridLines = true;

            listViewSettlement.Columns.Add("기계 번호", 200, HorizontalAlignment.Center);
            listViewSettlement.Columns.Add("투입 금액", 300, HorizontalAlignment.Center);
            listViewSettlement.Columns.Add("서비스 횟수", 240, HorizontalAlignment.Center);
            listViewSettlement.Columns.Add("회수", 300, HorizontalAlignment.Center);

            // VisibleChanged fires on both show and hide, and the handler sends only on show.
            this.VisibleChanged += UC_SettlementForm_VisibleChanged;
        }

        private void UC_SettlementForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                WebSocketManager.Instance.SendDailySettlement();
            }
        }

        /// <summary>
        /// One row per machine; the recovered amount comes from the delete entry with the same
        /// machine number, or 0 when there is none.
        /// </summary>
        public void UpdateSettlement(List<SettlementItem> infos, List<DeleteItem> deleteInfos, int total_withdraw, int total_charge)
        {
            // The list is cleared even when infos is null, so null gives an empty list while the
            // totals below are still written.
            listViewSettlement.Items.Clear();

            if (infos != null)
            {
                listViewSettlement.BeginUpdate();
                foreach (SettlementItem item in infos)
                {
                    // Find returns the first match, so with duplicate machine numbers only the
                    // first entry counts; a null deleteInfos yields null here and so an amount of
                    // 0.
                    DeleteItem deleted = deleteInfos?.Find(d => d.MachineNo == item.MachineNo);
                    int deletedAmount = deleted != null ? deleted.DeletedAmount : 0;

                    var lv = new ListViewItem(item.MachineNo.ToString());
                    // N0 formats with group separators and no decimals: 1234567 becomes 1,234,567
                    // under a culture that groups with commas.
                    lv.SubItems.Add(item.InsertedAmount.ToString("N0"));
                    lv.SubItems.Add(item.ServiceCount.ToString());
                    lv.SubItems.Add(deletedAmount.ToString("N0"));
                    listViewSettlement.Items.Add(lv);
                }
                listViewSettlement.EndUpdate();
            }

            // The totals come from the arguments, not from a sum of the rows.
            labelTotalChargeValue.Text = total_charge.ToString("N0");
            labelTotalWithdrawValue.Text = total_withdraw.ToString("N0");
        }

        private void buttonQuery_Click(object sender, EventArgs e)
        {
            WebSocketManager.Instance.SendDailySettlement();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Only Yes sends the reset; No just closes the message box.
            var result = MessageBox.Show("정산을 초기화하시겠습니까?", "정산 초기화", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                WebSocketManager.Instance.SendClearDailySettlement();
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
            listViewSettlement = new ListView();
            labelTotalCharge = new Label();
            labelTotalChargeValue = new Label();
            labelTotalWithdraw = new Label();
            labelTotalWithdrawValue = new Label();
            buttonQuery = new Button();
            buttonClear = new Button();
            SuspendLayout();
            // 
            // listViewSettlement
            // 
            listViewSettlement.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewSettlement.HideSelection = false;
            listViewSettlement.Location = new System.Drawing.Point(20, 100);
            listViewSettlement.Margin = new Padding(0);
            listViewSettlement.Name = "listViewSettlement";
            listViewSettlement.Size = new System.Drawing.Size(1060, 420);
            listViewSettlement.TabIndex = 0;
            listViewSettlement.UseCompatibleStateImageBehavior = false;
            // 
            // labelTotalCharge
            // 
            labelTotalCharge.BackColor = System.Drawing.Color.MediumBlue;
            labelTotalCharge.ForeColor = System.Drawing.Color.White;
            labelTotalCharge.Location = new System.Drawing.Point(20, 20);
            labelTotalCharge.Margin = new Padding(0);
            labelTotalCharge.Name = "labelTotalCharge";
            labelTotalCharge.Size = new System.Drawing.Size(140, 60);
            labelTotalCharge.TabIndex = 3;
            labelTotalCharge.Text = "총 충전";
            labelTotalCharge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTotalChargeValue
            // 
            labelTotalChargeValue.BackColor = System.Drawing.Color.MediumBlue;
            labelTotalChargeValue.ForeColor = System.Drawing.Color.White;
            labelTotalChargeValue.Location = new System.Drawing.Point(162, 20);
            labelTotalChargeValue.Margin = new Padding(0);
            labelTotalChargeValue.Name = "labelTotalChargeValue";
            labelTotalChargeValue.Size = new System.Drawing.Size(200, 60);
            labelTotalChargeValue.TabIndex = 4;
            labelTotalChargeValue.Text = "0";
            labelTotalChargeValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTotalWithdraw
            // 
            labelTotalWithdraw.BackColor = System.Drawing.Color.MediumBlue;
            labelTotalWithdraw.ForeColor = System.Drawing.Color.White;
            labelTotalWithdraw.Location = new System.Drawing.Point(382, 20);
            labelTotalWithdraw.Margin = new Padding(0);
            labelTotalWithdraw.Name = "labelTotalWithdraw";
            labelTotalWithdraw.Size = new System.Drawing.Size(140, 60);
            labelTotalWithdraw.TabIndex = 5;
            labelTotalWithdraw.Text = "총 출금";
            labelTotalWithdraw.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTotalWithdrawValue
            // 
            labelTotalWithdrawValue.BackColor = System.Drawing.Color.MediumBlue;
            labelTotalWithdrawValue.ForeColor = System.Drawing.Color.White;
            labelTotalWithdrawValue.Location = new System.Drawing.Point(524, 20);
            labelTotalWithdrawValue.Margin = new Padding(0);
            labelTotalWithdrawValue.Name = "labelTotalWithdrawValue";
            labelTotalWithdrawValue.Size = new System.Drawing.Size(200, 60);
            labelTotalWithdrawValue.TabIndex = 6;
            labelTotalWithdrawValue.Text = "0";
            labelTotalWithdrawValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonQuery
            // 
            buttonQuery.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonQuery.BackColor = System.Drawing.Color.MediumBlue;
            buttonQuery.ForeColor = System.Drawing.Color.White;
            buttonQuery.Location = new System.Drawing.Point(770, 20);
            buttonQuery.Margin = new Padding(0);
            buttonQuery.Name = "buttonQuery";
            buttonQuery.Size = new System.Drawing.Size(140, 60);
            buttonQuery.TabIndex = 1;
            buttonQuery.Text = "조회";
            buttonQuery.UseVisualStyleBackColor = false;
            buttonQuery.Click += buttonQuery_Click;
            // 
            // buttonClear
            // 
            buttonClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClear.BackColor = System.Drawing.Color.Maroon;
            buttonClear.ForeColor = System.Drawing.Color.White;
            buttonClear.Location = new System.Drawing.Point(930, 20);
            buttonClear.Margin = new Padding(0);
            buttonClear.Name = "buttonClear";
            buttonClear.Size = new System.Drawing.Size(150, 60);
            buttonClear.TabIndex = 2;
            buttonClear.Text = "정산 초기화";
            buttonClear.UseVisualStyleBackColor = false;
            buttonClear.Click += buttonClear_Click;
            // 
            // UC_SettlementForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.RoyalBlue;
            ClientSize = new System.Drawing.Size(1100, 540);
            Controls.Add(buttonClear);
            Controls.Add(buttonQuery);
            Controls.Add(labelTotalWithdrawValue);
            Controls.Add(labelTotalWithdraw);
            Controls.Add(labelTotalChargeValue);
            Controls.Add(labelTotalCharge);
            Controls.Add(listViewSettlement);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            ForeColor = System.Drawing.Color.White;
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 4, 4, 4);
            Name = "UC_SettlementForm";
            Text = "UC_SettlementForm";
            ResumeLayout(false);
        }
    }
}
