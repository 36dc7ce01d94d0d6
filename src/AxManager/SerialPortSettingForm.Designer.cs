using System;
using System.IO.Ports;
using System.Windows.Forms;
using UniLib;
using System.Drawing;

namespace AxManager
{
    partial class SerialPortSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelPortInfo;
        private System.Windows.Forms.ComboBox comboBoxPorts;
        private Button buttonSave;
        private Button buttonCancel;
        private System.Windows.Forms.Label labelIdleTimeoutMinutes;
        private System.Windows.Forms.NumericUpDown numericIdleTimeoutMinutes;

        private System.Windows.Forms.Label label1;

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
            this.labelPortInfo = new System.Windows.Forms.Label();
            this.comboBoxPorts = new System.Windows.Forms.ComboBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelIdleTimeoutMinutes = new System.Windows.Forms.Label();
            this.numericIdleTimeoutMinutes = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericIdleTimeoutMinutes)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPortInfo
            // 
            this.labelPortInfo.Location = new System.Drawing.Point(20, 29);
            this.labelPortInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPortInfo.Name = "labelPortInfo";
            this.labelPortInfo.Size = new System.Drawing.Size(140, 25);
            this.labelPortInfo.TabIndex = 3;
            this.labelPortInfo.Text = "RF 리더기 포트";
            this.labelPortInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxPorts
            // 
            this.comboBoxPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPorts.Location = new System.Drawing.Point(172, 29);
            this.comboBoxPorts.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxPorts.Name = "comboBoxPorts";
            this.comboBoxPorts.Size = new System.Drawing.Size(184, 26);
            this.comboBoxPorts.TabIndex = 2;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(50, 161);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(2);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(117, 48);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "저장";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.Maroon;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(200, 161);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(117, 48);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "취소";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelIdleTimeoutMinutes
            // 
            this.labelIdleTimeoutMinutes.Location = new System.Drawing.Point(20, 75);
            this.labelIdleTimeoutMinutes.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelIdleTimeoutMinutes.Name = "labelIdleTimeoutMinutes";
            this.labelIdleTimeoutMinutes.Size = new System.Drawing.Size(180, 25);
            this.labelIdleTimeoutMinutes.TabIndex = 4;
            this.labelIdleTimeoutMinutes.Text = "자동 잠금 시간 (분)";
            this.labelIdleTimeoutMinutes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericIdleTimeoutMinutes
            // 
            this.numericIdleTimeoutMinutes.Location = new System.Drawing.Point(236, 72);
            this.numericIdleTimeoutMinutes.Name = "numericIdleTimeoutMinutes";
            this.numericIdleTimeoutMinutes.Size = new System.Drawing.Size(120, 28);
            this.numericIdleTimeoutMinutes.TabIndex = 6;
            this.numericIdleTimeoutMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericIdleTimeoutMinutes.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 110);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 25);
            this.label1.TabIndex = 7;
            this.label1.Text = "시간을 0으로 설정하면 잠기지 않음";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SerialPortSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightCyan;
            this.ClientSize = new System.Drawing.Size(375, 219);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericIdleTimeoutMinutes);
            this.Controls.Add(this.labelIdleTimeoutMinutes);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.comboBoxPorts);
            this.Controls.Add(this.labelPortInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialPortSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RF 리더기 포트 설정";
            ((System.ComponentModel.ISupportInitialize)(this.numericIdleTimeoutMinutes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
