using VELTATIA.Network;
using System;
using UniLib;

namespace AxManager
{
    partial class UC_CardInfoForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button button10k;
        private System.Windows.Forms.Button button50k;
        private System.Windows.Forms.Button button100k;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Label labelChargingMoney;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelCardNumber;
        private System.Windows.Forms.Label labelCardUUID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelCardMoney;
        private System.Windows.Forms.Button buttonResetCredit;
        private System.Windows.Forms.Label labelChargingDesc;
        private System.Windows.Forms.Button buttonLockScreen;

		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
        {
            this.button10k = new System.Windows.Forms.Button();
            this.button50k = new System.Windows.Forms.Button();
            this.button100k = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.labelChargingMoney = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelCardNumber = new System.Windows.Forms.Label();
            this.labelCardUUID = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelCardMoney = new System.Windows.Forms.Label();
            this.buttonResetCredit = new System.Windows.Forms.Button();
            this.labelChargingDesc = new System.Windows.Forms.Label();
            this.buttonLockScreen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button10k
            // 
            this.button10k.BackColor = System.Drawing.Color.MediumBlue;
            this.button10k.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.button10k.ForeColor = System.Drawing.Color.White;
            this.button10k.Location = new System.Drawing.Point(20, 20);
            this.button10k.Margin = new System.Windows.Forms.Padding(0);
            this.button10k.Name = "button10k";
            this.button10k.Size = new System.Drawing.Size(180, 80);
            this.button10k.TabIndex = 1;
            this.button10k.Text = "10,000";
            this.button10k.UseVisualStyleBackColor = false;
            this.button10k.Click += new System.EventHandler(this.button10k_Click);
            // 
            // button50k
            // 
            this.button50k.BackColor = System.Drawing.Color.MediumBlue;
            this.button50k.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.button50k.ForeColor = System.Drawing.Color.White;
            this.button50k.Location = new System.Drawing.Point(220, 20);
            this.button50k.Margin = new System.Windows.Forms.Padding(0);
            this.button50k.Name = "button50k";
            this.button50k.Size = new System.Drawing.Size(180, 80);
            this.button50k.TabIndex = 2;
            this.button50k.Text = "50,000";
            this.button50k.UseVisualStyleBackColor = false;
            this.button50k.Click += new System.EventHandler(this.button50k_Click);
            // 
            // button100k
            // 
            this.button100k.BackColor = System.Drawing.Color.MediumBlue;
            this.button100k.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.button100k.ForeColor = System.Drawing.Color.White;
            this.button100k.Location = new System.Drawing.Point(420, 20);
            this.button100k.Margin = new System.Windows.Forms.Padding(0);
            this.button100k.Name = "button100k";
            this.button100k.Size = new System.Drawing.Size(180, 80);
            this.button100k.TabIndex = 3;
            this.button100k.Text = "100,000";
            this.button100k.UseVisualStyleBackColor = false;
            this.button100k.Click += new System.EventHandler(this.button100k_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonReset.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.buttonReset.ForeColor = System.Drawing.Color.White;
            this.buttonReset.Location = new System.Drawing.Point(620, 20);
            this.buttonReset.Margin = new System.Windows.Forms.Padding(0);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(180, 80);
            this.buttonReset.TabIndex = 4;
            this.buttonReset.Text = "지우기";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // labelChargingMoney
            // 
            this.labelChargingMoney.BackColor = System.Drawing.Color.White;
            this.labelChargingMoney.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelChargingMoney.ForeColor = System.Drawing.Color.Red;
            this.labelChargingMoney.Location = new System.Drawing.Point(420, 150);
            this.labelChargingMoney.Margin = new System.Windows.Forms.Padding(0);
            this.labelChargingMoney.Name = "labelChargingMoney";
            this.labelChargingMoney.Size = new System.Drawing.Size(490, 60);
            this.labelChargingMoney.TabIndex = 5;
            this.labelChargingMoney.Text = "0";
            this.labelChargingMoney.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.MediumBlue;
            this.label1.Location = new System.Drawing.Point(230, 150);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(188, 60);
            this.label1.TabIndex = 6;
            this.label1.Text = "충전";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCardNumber
            // 
            this.labelCardNumber.BackColor = System.Drawing.Color.White;
            this.labelCardNumber.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCardNumber.ForeColor = System.Drawing.Color.Red;
            this.labelCardNumber.Location = new System.Drawing.Point(230, 280);
            this.labelCardNumber.Margin = new System.Windows.Forms.Padding(0);
            this.labelCardNumber.Name = "labelCardNumber";
            this.labelCardNumber.Size = new System.Drawing.Size(188, 60);
            this.labelCardNumber.TabIndex = 8;
            this.labelCardNumber.Text = "-";
            this.labelCardNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCardUUID
            // 
            this.labelCardUUID.BackColor = System.Drawing.Color.White;
            this.labelCardUUID.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCardUUID.ForeColor = System.Drawing.Color.RoyalBlue;
            this.labelCardUUID.Location = new System.Drawing.Point(420, 280);
            this.labelCardUUID.Margin = new System.Windows.Forms.Padding(0);
            this.labelCardUUID.Name = "labelCardUUID";
            this.labelCardUUID.Size = new System.Drawing.Size(490, 60);
            this.labelCardUUID.TabIndex = 7;
            this.labelCardUUID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label4.ForeColor = System.Drawing.Color.MediumBlue;
            this.label4.Location = new System.Drawing.Point(230, 342);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 60);
            this.label4.TabIndex = 10;
            this.label4.Text = "잔액";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCardMoney
            // 
            this.labelCardMoney.BackColor = System.Drawing.Color.White;
            this.labelCardMoney.Font = new System.Drawing.Font("Pretendard Variable", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCardMoney.ForeColor = System.Drawing.Color.Red;
            this.labelCardMoney.Location = new System.Drawing.Point(420, 342);
            this.labelCardMoney.Margin = new System.Windows.Forms.Padding(0);
            this.labelCardMoney.Name = "labelCardMoney";
            this.labelCardMoney.Size = new System.Drawing.Size(490, 60);
            this.labelCardMoney.TabIndex = 9;
            this.labelCardMoney.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonResetCredit
            // 
            this.buttonResetCredit.BackColor = System.Drawing.Color.Maroon;
            this.buttonResetCredit.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.buttonResetCredit.ForeColor = System.Drawing.Color.White;
            this.buttonResetCredit.Location = new System.Drawing.Point(420, 410);
            this.buttonResetCredit.Margin = new System.Windows.Forms.Padding(0);
            this.buttonResetCredit.Name = "buttonResetCredit";
            this.buttonResetCredit.Size = new System.Drawing.Size(180, 80);
            this.buttonResetCredit.TabIndex = 11;
            this.buttonResetCredit.Text = "잔액 리셋";
            this.buttonResetCredit.UseVisualStyleBackColor = false;
            this.buttonResetCredit.Click += new System.EventHandler(this.buttonResetCredit_Click);
            // 
            // labelChargingDesc
            // 
            this.labelChargingDesc.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.labelChargingDesc.ForeColor = System.Drawing.Color.Gold;
            this.labelChargingDesc.Location = new System.Drawing.Point(420, 220);
            this.labelChargingDesc.Margin = new System.Windows.Forms.Padding(0);
            this.labelChargingDesc.Name = "labelChargingDesc";
            this.labelChargingDesc.Size = new System.Drawing.Size(490, 40);
            this.labelChargingDesc.TabIndex = 12;
            this.labelChargingDesc.Text = "label2";
            this.labelChargingDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonLockScreen
            // 
            this.buttonLockScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLockScreen.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonLockScreen.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.buttonLockScreen.ForeColor = System.Drawing.Color.White;
            this.buttonLockScreen.Location = new System.Drawing.Point(930, 20);
            this.buttonLockScreen.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLockScreen.Name = "buttonLockScreen";
            this.buttonLockScreen.Size = new System.Drawing.Size(150, 80);
            this.buttonLockScreen.TabIndex = 13;
            this.buttonLockScreen.Text = "잠금";
            this.buttonLockScreen.UseVisualStyleBackColor = false;
            this.buttonLockScreen.Click += new System.EventHandler(this.buttonLockScreen_Click);
            // 
            // UC_CardInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.RoyalBlue;
            this.ClientSize = new System.Drawing.Size(1100, 540);
            this.Controls.Add(this.buttonLockScreen);
            this.Controls.Add(this.labelChargingDesc);
            this.Controls.Add(this.buttonResetCredit);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelCardMoney);
            this.Controls.Add(this.labelCardNumber);
            this.Controls.Add(this.labelCardUUID);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelChargingMoney);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.button100k);
            this.Controls.Add(this.button50k);
            this.Controls.Add(this.button10k);
            this.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_CardInfoForm";
            this.Text = "UC_CardInfoForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
