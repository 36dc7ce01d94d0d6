/*
 * Shows one machine's charge and use history in a list and sends commands for that machine through
 * the shared WebSocketManager instance. A caller sets the header labels with SetMachineNumber,
 * SetTime and SetCard and fills the list with SetHistory. The machineNumber field is set only by
 * SetMachineNumber, and every request the form sends goes to it. Picking a date or pressing 새로고침
 * requests history for the chosen date. The time-recovery, reboot and shutdown buttons send only
 * after a Yes in a confirmation box, and the static CreateHistoryItem lets other forms build the
 * same rows.
 */
using VELTATIA.Network;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxManager
{
    public class MachineHistoryForm : Form
    {
        /// <summary>
        /// Stays 0 until SetMachineNumber receives a positive number, so requests sent before that
        /// carry 0.
        /// </summary>
        private int machineNumber = 0;

        private System.ComponentModel.IContainer components = null;
        private Label labelMachineNumber;
        private ListView listViewMachineHistory;
        private Label labelTime;
        private Label labelCardIdx;
        private Label label4;
        private Button buttonDelete10m;
        private Button buttonDelete30m;
        private Button buttonDelete60m;
        private Button buttonDeleteAll;
        private Button buttonRefreshLog;
        private Label label5;
        private Button buttonReboot;
        private Button buttonShutdown;
        private DateTimePicker dateTimePicker;

        /// <summary>
        /// InitializeComponent must run first, because the font calls and InitListViewStyle use the
        /// controls it creates.
        /// </summary>
        public MachineHistoryForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this, 0);
            FontManager.ApplyControlFont(labelMachineNumber, 1);
            FontManager.ApplyControlFont(labelTime, 1);
            FontManager.ApplyControlFont(labelCardIdx, 1);
            FontManager.ApplyControlFont(listViewMachineHistory, 5);
            InitListViewStyle();
            this.VisibleChanged += MachineHistoryForm_VisibleChanged;
        }

        /// <summary>
        /// Clearing first means a second call does not duplicate the columns; the seven columns
        /// match the seven texts CreateHistoryItem adds to each row.
        /// </summary>
        private void InitListViewStyle()
        {
            listViewMachineHistory.View = View.Details;
            listViewMachineHistory.FullRowSelect = true;
            listViewMachineHistory.GridLines = true;
            listViewMachineHistory.Columns.Clear();
            listViewMachineHistory.Columns.Add("일자", 240, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("카드번호", 80, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("분류", 80, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("금액", 120, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("잔액", 120, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("시간", 160, HorizontalAlignment.Center);
            listViewMachineHistory.Columns.Add("키오스크", 90, HorizontalAlignment.Center);
        }

        /// <summary>
        /// Rows are dropped when the form is hidden, so reopening it does not show the previous
        /// machine's or date's history.
        /// </summary>
        private void MachineHistoryForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                listViewMachineHistory.Items.Clear();
            }
        }

        /// <summary>
        /// A zero or negative number clears the label but leaves the field at its last value, so
        /// later requests still go to the previous machine.
        /// </summary>
        public void SetMachineNumber(int machineNumber)
        {
            if (machineNumber > 0)
            {
                this.labelMachineNumber.Text = machineNumber.ToString() + "번 기계";
                this.machineNumber = machineNumber;
            }
            else
            {
                this.labelMachineNumber.Text = "";
            }
        }

        public void SetTime(int totalSecs)
        {
            if (totalSecs >= 0)
            {
                TimeSpan t = TimeSpan.FromSeconds(totalSecs);
                // TotalHours lets durations past a day keep counting, e.g. 90061 seconds gives
                // "25:01:01" rather than wrapping back to 01.
                this.labelTime.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
            }
            else
            {
                this.labelTime.Text = "--:--:--";
            }
        }

        public void SetCard(int cardIdx)
        {
            // Values below 10000 show the plain number; values above 10000 show M plus the
            // remainder, e.g. 10005 gives "M5번 카드"; 0, negatives and exactly 10000 clear the
            // label.
            if (cardIdx > 0 && cardIdx < 10000)
            {
                this.labelCardIdx.Text = cardIdx.ToString() + "번 카드";
            }
            else if (cardIdx > 10000)
            {
                this.labelCardIdx.Text = "M" + (cardIdx - 10000).ToString() + "번 카드";
            }
            else
            {
                this.labelCardIdx.Text = "";
            }
        }

        public void SetHistory(List<MachineHistory> data)
        {
            // A call from another thread is re-run on the list's UI thread through a blocking
            // Invoke, and this call then returns.
            if (listViewMachineHistory.InvokeRequired)
            {
                listViewMachineHistory.Invoke(new Action(() => SetHistory(data)));
                return;
            }

            // Clearing before the empty check means a null or empty result leaves an empty list as
            // well as showing the message.
            listViewMachineHistory.Items.Clear();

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

            // BeginUpdate and EndUpdate hold off repainting until all rows are added.
            listViewMachineHistory.BeginUpdate();

            foreach (var h in data)
            {
                // Numbers up to 10000 are shown as they are; larger ones become S plus the
                // remainder, e.g. 10012 gives "S12".
                string number = h.card_idx <= 10000 ? h.card_idx.ToString() : "S" + (h.card_idx - 10000).ToString();
                var it = CreateHistoryItem(h.reg_dt, number, h.category, h.amount, h.after_value, h.secs, h.kid);

                listViewMachineHistory.Items.Add(it);
            }

            listViewMachineHistory.EndUpdate();
        }

        /// <summary>
        /// Builds one history row; number is the text of the second column. Also used by
        /// CardHistoryForm.
        /// </summary>
        internal static ListViewItem CreateHistoryItem(DateTime reg_dt, string number, int category, int amount, int after_value, int secs, int kid)
        {
            // ToLocalTime converts Utc values and, as .NET does, treats Unspecified values as UTC;
            // values already Local are kept.
            var dt = reg_dt.ToLocalTime();

            var it = new ListViewItem(dt.ToString("yyyy-MM-dd HH:mm:ss"));
            it.SubItems.Add(number);

            // Known categories get a label and a row colour; any other value shows "-" with the
            // default background.
            switch (category)
            {
                case 0:
                    it.SubItems.Add("충전");
                    it.BackColor = System.Drawing.Color.Yellow;
                    break;
                case 1:
                    it.SubItems.Add("이용");
                    it.BackColor = System.Drawing.Color.MistyRose;
                    break;
                case 2:
                    it.SubItems.Add("정지");
                    it.BackColor = System.Drawing.Color.LightCyan;
                    break;
                case 6:
                    it.SubItems.Add("획득");
                    it.BackColor = System.Drawing.Color.Orange;
                    break;
                default:
                    it.SubItems.Add("-");
                    break;
            }

            it.SubItems.Add(amount.ToString("N0"));
            it.SubItems.Add(after_value.ToString("N0"));

            // For categories 2 and 6 the text starts as "-", so nonzero seconds are appended after
            // it, e.g. 90 seconds gives "- 1분 30초"; for other categories zero seconds leave the
            // cell empty.
            string usageTime = "";
            if (category == 2 || category == 6)
            {
                usageTime = "-";
            }
            // Negative seconds are shown by size only; this flips the sign of the parameter, so
            // the caller's record keeps its value.
            if (secs < 0) secs *= -1;

            // For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "1시간 2분
            // 5초"; zero parts are skipped, so 3600 gives only "1시간".
            int hours = secs >= 3600 ? secs / 3600 : 0;
            int minutes = secs >= 60 ? secs / 60 % 60 : 0;
            int seconds = secs % 60;

            if (hours > 0)
            {
                if (usageTime != "") usageTime += " ";
                usageTime += hours.ToString() + "시간";
            }
            if (minutes > 0)
            {
                if (usageTime != "") usageTime += " ";
                usageTime += minutes.ToString() + "분";
            }
            if (seconds > 0)
            {
                if (usageTime != "") usageTime += " ";
                usageTime += seconds.ToString() + "초";
            }

            it.SubItems.Add(usageTime);
            // A kid of zero or less shows "-".
            it.SubItems.Add(kid > 0 ? kid.ToString() : "-");

            return it;
        }

        /// <summary>
        /// Sends whenever the dropdown closes, even if the date did not change, so closing the
        /// calendar re-requests the same date.
        /// </summary>
        private void dateTimePicker_CloseUp(object sender, EventArgs e)
        {
            var selectedDateTime = dateTimePicker.Value;
            UniLib.Singleton<WebSocketManager>.Instance.SendMachineHistory(machineNumber, selectedDateTime);
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The visibility check stops value changes made while the form is hidden from sending
            // requests.
            if (this.Visible)
            {
                var selectedDateTime = dateTimePicker.Value;
                UniLib.Singleton<WebSocketManager>.Instance.SendMachineHistory(machineNumber, selectedDateTime);
            }
        }

        private void buttonRefreshLog_Click(object sender, EventArgs e)
        {
            var selectedDateTime = dateTimePicker.Value;
            UniLib.Singleton<WebSocketManager>.Instance.SendMachineHistory(machineNumber, selectedDateTime);
        }

        /// <summary>
        /// Each button of 시간 회수 and 기계 관리 asks first, then sends for the shown machine.
        /// </summary>
        private bool Confirm(string message, string caption)
        {
            // The machine number is put in front of the message, e.g. machine 20 with the 10분
            // button gives "20번 기계의 시간을 10분 회수하시겠습니까?"; only Yes returns true.
            return MessageBox.Show(this, machineNumber.ToString() + "번 기계" + message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        private void DeleteTime(int secs, string text)
        {
            if (Confirm("의 시간을 " + text + " 회수하시겠습니까?", "시간 회수"))
            {
                UniLib.Singleton<WebSocketManager>.Instance.SendDeleteTime(machineNumber, secs);
            }
        }

        private void buttonDelete10m_Click(object sender, EventArgs e)
        {
            DeleteTime(600, "10분");
        }

        private void buttonDelete30m_Click(object sender, EventArgs e)
        {
            DeleteTime(1800, "30분");
        }

        private void buttonDelete60m_Click(object sender, EventArgs e)
        {
            DeleteTime(3600, "1시간");
        }

        private void buttonDeleteAll_Click(object sender, EventArgs e)
        {
            // The 전체 button passes 0 seconds, while the other buttons pass fixed amounts of 600,
            // 1800 and 3600.
            DeleteTime(0, "전체");
        }

        private void buttonReboot_Click(object sender, EventArgs e)
        {
            if (Confirm(" PC를 재부팅하시겠습니까?", "PC 재부팅"))
            {
                UniLib.Singleton<WebSocketManager>.Instance.SendRebootPC(machineNumber);
            }
        }

        private void buttonShutdown_Click(object sender, EventArgs e)
        {
            if (Confirm(" PC를 종료하시겠습니까?", "PC 종료"))
            {
                UniLib.Singleton<WebSocketManager>.Instance.SendShutdownPC(machineNumber);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form's own
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The click, CloseUp and ValueChanged handlers are attached here, while
        /// InitListViewStyle sets the list's columns afterwards. The header label texts set here
        /// stay until the Set methods run.
        /// </summary>
        private void InitializeComponent()
        {
            labelMachineNumber = new Label();
            listViewMachineHistory = new ListView();
            labelTime = new Label();
            labelCardIdx = new Label();
            label4 = new Label();
            buttonDelete10m = new Button();
            buttonDelete30m = new Button();
            buttonDelete60m = new Button();
            buttonDeleteAll = new Button();
            buttonRefreshLog = new Button();
            label5 = new Label();
            buttonReboot = new Button();
            buttonShutdown = new Button();
            dateTimePicker = new DateTimePicker();
            SuspendLayout();
            // 
            // labelMachineNumber
            // 
            labelMachineNumber.BackColor = System.Drawing.Color.MediumBlue;
            labelMachineNumber.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            labelMachineNumber.ForeColor = System.Drawing.Color.White;
            labelMachineNumber.Location = new System.Drawing.Point(20, 20);
            labelMachineNumber.Margin = new Padding(0);
            labelMachineNumber.Name = "labelMachineNumber";
            labelMachineNumber.Size = new System.Drawing.Size(200, 60);
            labelMachineNumber.TabIndex = 0;
            labelMachineNumber.Text = "20번 기계";
            labelMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewMachineHistory
            // 
            listViewMachineHistory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            listViewMachineHistory.HideSelection = false;
            listViewMachineHistory.Location = new System.Drawing.Point(20, 91);
            listViewMachineHistory.Margin = new Padding(0);
            listViewMachineHistory.Name = "listViewMachineHistory";
            listViewMachineHistory.Size = new System.Drawing.Size(1198, 422);
            listViewMachineHistory.TabIndex = 1;
            listViewMachineHistory.UseCompatibleStateImageBehavior = false;
            // 
            // labelTime
            // 
            labelTime.BackColor = System.Drawing.Color.MediumBlue;
            labelTime.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            labelTime.ForeColor = System.Drawing.Color.White;
            labelTime.Location = new System.Drawing.Point(222, 20);
            labelTime.Margin = new Padding(0);
            labelTime.Name = "labelTime";
            labelTime.Size = new System.Drawing.Size(200, 60);
            labelTime.TabIndex = 2;
            labelTime.Text = "--:--:--";
            labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCardIdx
            // 
            labelCardIdx.BackColor = System.Drawing.Color.MediumBlue;
            labelCardIdx.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            labelCardIdx.ForeColor = System.Drawing.Color.White;
            labelCardIdx.Location = new System.Drawing.Point(480, 20);
            labelCardIdx.Margin = new Padding(0);
            labelCardIdx.Name = "labelCardIdx";
            labelCardIdx.Size = new System.Drawing.Size(240, 60);
            labelCardIdx.TabIndex = 3;
            labelCardIdx.Text = "OOOO번 카드";
            labelCardIdx.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label4.Location = new System.Drawing.Point(20, 535);
            label4.Margin = new Padding(0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(180, 40);
            label4.TabIndex = 4;
            label4.Text = "시간 회수";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonDelete10m
            // 
            buttonDelete10m.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDelete10m.BackColor = System.Drawing.Color.MediumBlue;
            buttonDelete10m.ForeColor = System.Drawing.Color.White;
            buttonDelete10m.Location = new System.Drawing.Point(20, 585);
            buttonDelete10m.Margin = new Padding(0);
            buttonDelete10m.Name = "buttonDelete10m";
            buttonDelete10m.Size = new System.Drawing.Size(140, 60);
            buttonDelete10m.TabIndex = 5;
            buttonDelete10m.Text = "10분";
            buttonDelete10m.UseVisualStyleBackColor = false;
            buttonDelete10m.Click += buttonDelete10m_Click;
            // 
            // buttonDelete30m
            // 
            buttonDelete30m.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDelete30m.BackColor = System.Drawing.Color.MediumBlue;
            buttonDelete30m.ForeColor = System.Drawing.Color.White;
            buttonDelete30m.Location = new System.Drawing.Point(180, 585);
            buttonDelete30m.Margin = new Padding(0);
            buttonDelete30m.Name = "buttonDelete30m";
            buttonDelete30m.Size = new System.Drawing.Size(140, 60);
            buttonDelete30m.TabIndex = 6;
            buttonDelete30m.Text = "30분";
            buttonDelete30m.UseVisualStyleBackColor = false;
            buttonDelete30m.Click += buttonDelete30m_Click;
            // 
            // buttonDelete60m
            // 
            buttonDelete60m.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDelete60m.BackColor = System.Drawing.Color.MediumBlue;
            buttonDelete60m.ForeColor = System.Drawing.Color.White;
            buttonDelete60m.Location = new System.Drawing.Point(340, 585);
            buttonDelete60m.Margin = new Padding(0);
            buttonDelete60m.Name = "buttonDelete60m";
            buttonDelete60m.Size = new System.Drawing.Size(140, 60);
            buttonDelete60m.TabIndex = 7;
            buttonDelete60m.Text = "1시간";
            buttonDelete60m.UseVisualStyleBackColor = false;
            buttonDelete60m.Click += buttonDelete60m_Click;
            // 
            // buttonDeleteAll
            // 
            buttonDeleteAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDeleteAll.BackColor = System.Drawing.Color.MediumBlue;
            buttonDeleteAll.ForeColor = System.Drawing.Color.White;
            buttonDeleteAll.Location = new System.Drawing.Point(500, 585);
            buttonDeleteAll.Margin = new Padding(0);
            buttonDeleteAll.Name = "buttonDeleteAll";
            buttonDeleteAll.Size = new System.Drawing.Size(140, 60);
            buttonDeleteAll.TabIndex = 8;
            buttonDeleteAll.Text = "전체";
            buttonDeleteAll.UseVisualStyleBackColor = false;
            buttonDeleteAll.Click += buttonDeleteAll_Click;
            // 
            // buttonRefreshLog
            // 
            buttonRefreshLog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRefreshLog.BackColor = System.Drawing.Color.MediumBlue;
            buttonRefreshLog.ForeColor = System.Drawing.Color.White;
            buttonRefreshLog.Location = new System.Drawing.Point(1078, 20);
            buttonRefreshLog.Margin = new Padding(0);
            buttonRefreshLog.Name = "buttonRefreshLog";
            buttonRefreshLog.Size = new System.Drawing.Size(140, 60);
            buttonRefreshLog.TabIndex = 9;
            buttonRefreshLog.Text = "새로고침";
            buttonRefreshLog.UseVisualStyleBackColor = false;
            buttonRefreshLog.Click += buttonRefreshLog_Click;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label5.Location = new System.Drawing.Point(920, 535);
            label5.Margin = new Padding(0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(180, 40);
            label5.TabIndex = 10;
            label5.Text = "기계 관리";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonReboot
            // 
            buttonReboot.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonReboot.BackColor = System.Drawing.Color.Maroon;
            buttonReboot.ForeColor = System.Drawing.Color.White;
            buttonReboot.Location = new System.Drawing.Point(918, 585);
            buttonReboot.Margin = new Padding(0);
            buttonReboot.Name = "buttonReboot";
            buttonReboot.Size = new System.Drawing.Size(140, 60);
            buttonReboot.TabIndex = 11;
            buttonReboot.Text = "재부팅";
            buttonReboot.UseVisualStyleBackColor = false;
            buttonReboot.Click += buttonReboot_Click;
            // 
            // buttonShutdown
            // 
            buttonShutdown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonShutdown.BackColor = System.Drawing.Color.Maroon;
            buttonShutdown.ForeColor = System.Drawing.Color.White;
            buttonShutdown.Location = new System.Drawing.Point(1078, 585);
            buttonShutdown.Margin = new Padding(0);
            buttonShutdown.Name = "buttonShutdown";
            buttonShutdown.Size = new System.Drawing.Size(140, 60);
            buttonShutdown.TabIndex = 12;
            buttonShutdown.Text = "종료";
            buttonShutdown.UseVisualStyleBackColor = false;
            buttonShutdown.Click += buttonShutdown_Click;
            // 
            // dateTimePicker
            // 
            dateTimePicker.Location = new System.Drawing.Point(748, 25);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new System.Drawing.Size(310, 46);
            dateTimePicker.TabIndex = 13;
            dateTimePicker.CloseUp += dateTimePicker_CloseUp;
            dateTimePicker.ValueChanged += dateTimePicker_ValueChanged;
            // 
            // MachineHistoryForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightCyan;
            ClientSize = new System.Drawing.Size(1238, 654);
            Controls.Add(dateTimePicker);
            Controls.Add(buttonShutdown);
            Controls.Add(buttonReboot);
            Controls.Add(label5);
            Controls.Add(buttonRefreshLog);
            Controls.Add(buttonDeleteAll);
            Controls.Add(buttonDelete60m);
            Controls.Add(buttonDelete30m);
            Controls.Add(buttonDelete10m);
            Controls.Add(label4);
            Controls.Add(labelCardIdx);
            Controls.Add(labelTime);
            Controls.Add(listViewMachineHistory);
            Controls.Add(labelMachineNumber);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            Margin = new Padding(4, 4, 4, 4);
            MinimizeBox = false;
            Name = "MachineHistoryForm";
            Text = "MachineForm";
            ResumeLayout(false);
        }
    }
}
