using System;

namespace AxManager
{
    partial class MainForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.buttonCardInfo = new System.Windows.Forms.Button();
            this.buttonRegisterCard = new System.Windows.Forms.Button();
            this.panelSubZone = new System.Windows.Forms.Panel();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.buttonSetting = new System.Windows.Forms.Button();
            this.buttonListCard = new System.Windows.Forms.Button();
            this.buttonListMachine = new System.Windows.Forms.Button();
            this.buttonShutdownAllPC = new System.Windows.Forms.Button();
            this.buttonRebootAllPC = new System.Windows.Forms.Button();
            this.buttonSettlement = new System.Windows.Forms.Button();
            this.buttonChangePassword = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonCardInfo
            // 
            this.buttonCardInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCardInfo.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonCardInfo.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonCardInfo.ForeColor = System.Drawing.Color.White;
            this.buttonCardInfo.Location = new System.Drawing.Point(10, 10);
            this.buttonCardInfo.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCardInfo.Name = "buttonCardInfo";
            this.buttonCardInfo.Size = new System.Drawing.Size(140, 60);
            this.buttonCardInfo.TabIndex = 0;
            this.buttonCardInfo.Text = "카드 충전";
            this.buttonCardInfo.UseVisualStyleBackColor = false;
            this.buttonCardInfo.Click += new System.EventHandler(this.buttonCardInfo_Click);
            // 
            // buttonRegisterCard
            // 
            this.buttonRegisterCard.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRegisterCard.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonRegisterCard.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonRegisterCard.ForeColor = System.Drawing.Color.White;
            this.buttonRegisterCard.Location = new System.Drawing.Point(460, 10);
            this.buttonRegisterCard.Margin = new System.Windows.Forms.Padding(0);
            this.buttonRegisterCard.Name = "buttonRegisterCard";
            this.buttonRegisterCard.Size = new System.Drawing.Size(140, 60);
            this.buttonRegisterCard.TabIndex = 1;
            this.buttonRegisterCard.Text = "카드 등록";
            this.buttonRegisterCard.UseVisualStyleBackColor = false;
            this.buttonRegisterCard.Click += new System.EventHandler(this.buttonRegisterCard_Click);
            // 
            // panelSubZone
            // 
            this.panelSubZone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSubZone.Location = new System.Drawing.Point(10, 80);
            this.panelSubZone.Margin = new System.Windows.Forms.Padding(0);
            this.panelSubZone.Name = "panelSubZone";
            this.panelSubZone.Size = new System.Drawing.Size(1224, 650);
            this.panelSubZone.TabIndex = 2;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // buttonSetting
            // 
            this.buttonSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetting.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonSetting.Font = new System.Drawing.Font("Pretendard Variable", 10F);
            this.buttonSetting.ForeColor = System.Drawing.Color.White;
            this.buttonSetting.Location = new System.Drawing.Point(1174, 10);
            this.buttonSetting.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(60, 60);
            this.buttonSetting.TabIndex = 3;
            this.buttonSetting.Text = "설정";
            this.buttonSetting.UseVisualStyleBackColor = false;
            this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
            // 
            // buttonListCard
            // 
            this.buttonListCard.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonListCard.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonListCard.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonListCard.ForeColor = System.Drawing.Color.White;
            this.buttonListCard.Location = new System.Drawing.Point(160, 10);
            this.buttonListCard.Margin = new System.Windows.Forms.Padding(0);
            this.buttonListCard.Name = "buttonListCard";
            this.buttonListCard.Size = new System.Drawing.Size(140, 60);
            this.buttonListCard.TabIndex = 4;
            this.buttonListCard.Text = "카드 리스트";
            this.buttonListCard.UseVisualStyleBackColor = false;
            this.buttonListCard.Click += new System.EventHandler(this.buttonListCard_Click);
            // 
            // buttonListMachine
            // 
            this.buttonListMachine.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonListMachine.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonListMachine.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonListMachine.ForeColor = System.Drawing.Color.White;
            this.buttonListMachine.Location = new System.Drawing.Point(310, 10);
            this.buttonListMachine.Margin = new System.Windows.Forms.Padding(0);
            this.buttonListMachine.Name = "buttonListMachine";
            this.buttonListMachine.Size = new System.Drawing.Size(140, 60);
            this.buttonListMachine.TabIndex = 5;
            this.buttonListMachine.Text = "기계 리스트";
            this.buttonListMachine.UseVisualStyleBackColor = false;
            this.buttonListMachine.Click += new System.EventHandler(this.buttonListMachine_Click);
            // 
            // buttonShutdownAllPC
            // 
            this.buttonShutdownAllPC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShutdownAllPC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonShutdownAllPC.BackColor = System.Drawing.Color.Maroon;
            this.buttonShutdownAllPC.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonShutdownAllPC.ForeColor = System.Drawing.Color.White;
            this.buttonShutdownAllPC.Location = new System.Drawing.Point(964, 10);
            this.buttonShutdownAllPC.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShutdownAllPC.Name = "buttonShutdownAllPC";
            this.buttonShutdownAllPC.Size = new System.Drawing.Size(130, 60);
            this.buttonShutdownAllPC.TabIndex = 6;
            this.buttonShutdownAllPC.Text = "전체 종료";
            this.buttonShutdownAllPC.UseVisualStyleBackColor = false;
            this.buttonShutdownAllPC.Click += new System.EventHandler(this.buttonShutdownAllPC_Click);
            // 
            // buttonRebootAllPC
            // 
            this.buttonRebootAllPC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRebootAllPC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRebootAllPC.BackColor = System.Drawing.Color.Maroon;
            this.buttonRebootAllPC.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonRebootAllPC.ForeColor = System.Drawing.Color.White;
            this.buttonRebootAllPC.Location = new System.Drawing.Point(814, 10);
            this.buttonRebootAllPC.Margin = new System.Windows.Forms.Padding(0);
            this.buttonRebootAllPC.Name = "buttonRebootAllPC";
            this.buttonRebootAllPC.Size = new System.Drawing.Size(140, 60);
            this.buttonRebootAllPC.TabIndex = 7;
            this.buttonRebootAllPC.Text = "전체 재부팅";
            this.buttonRebootAllPC.UseVisualStyleBackColor = false;
            this.buttonRebootAllPC.Click += new System.EventHandler(this.buttonRebootAllPC_Click);
            // 
            // buttonSettlement
            // 
            this.buttonSettlement.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSettlement.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonSettlement.Font = new System.Drawing.Font("Pretendard Variable", 12F);
            this.buttonSettlement.ForeColor = System.Drawing.Color.White;
            this.buttonSettlement.Location = new System.Drawing.Point(10, 10);
            this.buttonSettlement.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSettlement.Name = "buttonSettlement";
            this.buttonSettlement.Size = new System.Drawing.Size(140, 60);
            this.buttonSettlement.TabIndex = 8;
            this.buttonSettlement.Text = "정산";
            this.buttonSettlement.UseVisualStyleBackColor = false;
            this.buttonSettlement.Click += new System.EventHandler(this.buttonSettlement_Click);
            // 
            // buttonChangePassword
            // 
            this.buttonChangePassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonChangePassword.BackColor = System.Drawing.Color.MediumBlue;
            this.buttonChangePassword.Font = new System.Drawing.Font("Pretendard Variable", 10F);
            this.buttonChangePassword.ForeColor = System.Drawing.Color.White;
            this.buttonChangePassword.Location = new System.Drawing.Point(1104, 10);
            this.buttonChangePassword.Margin = new System.Windows.Forms.Padding(0);
            this.buttonChangePassword.Name = "buttonChangePassword";
            this.buttonChangePassword.Size = new System.Drawing.Size(60, 60);
            this.buttonChangePassword.TabIndex = 9;
            this.buttonChangePassword.Text = "비번";
            this.buttonChangePassword.UseVisualStyleBackColor = false;
            this.buttonChangePassword.Click += new System.EventHandler(this.buttonChangePassword_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1244, 739);
            this.Controls.Add(this.buttonChangePassword);
            this.Controls.Add(this.buttonSettlement);
            this.Controls.Add(this.buttonRebootAllPC);
            this.Controls.Add(this.buttonShutdownAllPC);
            this.Controls.Add(this.buttonListMachine);
            this.Controls.Add(this.buttonListCard);
            this.Controls.Add(this.buttonSetting);
            this.Controls.Add(this.panelSubZone);
            this.Controls.Add(this.buttonRegisterCard);
            this.Controls.Add(this.buttonCardInfo);
            this.Font = new System.Drawing.Font("Pretendard Variable", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AxManager";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonCardInfo;
        private System.Windows.Forms.Button buttonRegisterCard;
        private System.Windows.Forms.Panel panelSubZone;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Button buttonSetting;
        private System.Windows.Forms.Button buttonListCard;
        private System.Windows.Forms.Button buttonListMachine;
        private System.Windows.Forms.Button buttonShutdownAllPC;
        private System.Windows.Forms.Button buttonRebootAllPC;
        private System.Windows.Forms.Button buttonSettlement;
        private System.Windows.Forms.Button buttonChangePassword;
    }
}
