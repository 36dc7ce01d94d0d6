/*
 * A lock view that fills MainForm's panel and has one button. Pressing it hands control back
 * through MainForm.UnlockScreen.
 */
using System;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// Lock screen shown in MainForm's panel; 잠금 해제 returns to the screen before.
    /// </summary>
    public class UC_LockScreenForm : Form
    {
        /// <summary>
        /// The owner is passed in at construction and is used only for the unlock call.
        /// </summary>
        private MainForm mainForm;

        private System.ComponentModel.IContainer components = null;
        private Label labelLock;
        private Button buttonUnlock;

        public UC_LockScreenForm(MainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;

            // The whole view takes CustomFonts[1], and the label then switches to CustomFonts[2];
            // these calls must run in this order.
            FontManager.ApplyGlobalFont(this, 1);
            FontManager.ApplyControlFont(labelLock, 2);
        }

        private void buttonUnlock_Click(object sender, EventArgs e)
        {
            mainForm.UnlockScreen();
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
            labelLock = new Label();
            buttonUnlock = new Button();
            SuspendLayout();
            // 
            // labelLock
            // 
            labelLock.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelLock.Font = new System.Drawing.Font("Pretendard Variable", 24F);
            labelLock.ForeColor = System.Drawing.Color.White;
            labelLock.Location = new System.Drawing.Point(20, 200);
            labelLock.Margin = new Padding(0);
            labelLock.Name = "labelLock";
            labelLock.Size = new System.Drawing.Size(960, 100);
            labelLock.TabIndex = 1;
            labelLock.Text = "화면이 잠겨 있습니다.";
            labelLock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonUnlock
            // 
            buttonUnlock.Anchor = AnchorStyles.Top;
            buttonUnlock.BackColor = System.Drawing.Color.MediumBlue;
            buttonUnlock.ForeColor = System.Drawing.Color.White;
            buttonUnlock.Location = new System.Drawing.Point(400, 340);
            buttonUnlock.Margin = new Padding(0);
            buttonUnlock.Name = "buttonUnlock";
            buttonUnlock.Size = new System.Drawing.Size(200, 80);
            buttonUnlock.TabIndex = 0;
            buttonUnlock.Text = "잠금 해제";
            buttonUnlock.UseVisualStyleBackColor = false;
            buttonUnlock.Click += buttonUnlock_Click;
            // 
            // UC_LockScreenForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.RoyalBlue;
            ClientSize = new System.Drawing.Size(1000, 700);
            Controls.Add(buttonUnlock);
            Controls.Add(labelLock);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            ForeColor = System.Drawing.Color.White;
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 4, 4, 4);
            Name = "UC_LockScreenForm";
            Text = "UC_LockScreenForm";
            ResumeLayout(false);
        }
    }
}
