/*
 * Collects the current password and a new one typed twice, and closes with OK only when the two
 * new entries match. The caller then reads CurrentPassword and NewPassword.
 */
using System;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// Dialog for the current and new password; the new one must be typed twice. MainForm sends
    /// the change after OK.
    /// </summary>
    public class ChangePasswordForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelCurrentPassword;
        private TextBox textBoxCurrentPassword;
        private Label labelNewPassword;
        private TextBox textBoxNewPassword;
        private Label labelConfirmPassword;
        private TextBox textBoxConfirmPassword;
        private Button buttonOK;
        private Button buttonCancel;

        public ChangePasswordForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this);
        }

        public string CurrentPassword
        {
            get { return textBoxCurrentPassword.Text; }
        }

        public string NewPassword
        {
            get { return textBoxNewPassword.Text; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the two new entries are compared, case-sensitively. Two empty entries count as
            // a match, and the current password is not checked here.
            if (textBoxNewPassword.Text != textBoxConfirmPassword.Text)
            {
                MessageBox.Show("새 비밀번호가 일치하지 않습니다.", "비밀번호 변경", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A mismatch returns before this line, which leaves the dialog open with its text
            // kept; reaching it tells the ShowDialog caller that both properties hold the entered
            // values.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The caller sees Cancel and should ignore the text boxes.
            DialogResult = DialogResult.Cancel;
            Close();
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
            labelCurrentPassword = new Label();
            textBoxCurrentPassword = new TextBox();
            labelNewPassword = new Label();
            textBoxNewPassword = new TextBox();
            labelConfirmPassword = new Label();
            textBoxConfirmPassword = new TextBox();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // labelCurrentPassword
            // 
            labelCurrentPassword.Location = new System.Drawing.Point(20, 20);
            labelCurrentPassword.Margin = new Padding(0);
            labelCurrentPassword.Name = "labelCurrentPassword";
            labelCurrentPassword.Size = new System.Drawing.Size(180, 40);
            labelCurrentPassword.TabIndex = 6;
            labelCurrentPassword.Text = "현재 비밀번호";
            labelCurrentPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCurrentPassword
            // 
            textBoxCurrentPassword.Location = new System.Drawing.Point(210, 20);
            textBoxCurrentPassword.Margin = new Padding(0);
            textBoxCurrentPassword.Name = "textBoxCurrentPassword";
            textBoxCurrentPassword.PasswordChar = '*';
            textBoxCurrentPassword.Size = new System.Drawing.Size(230, 40);
            textBoxCurrentPassword.TabIndex = 0;
            // 
            // labelNewPassword
            // 
            labelNewPassword.Location = new System.Drawing.Point(20, 70);
            labelNewPassword.Margin = new Padding(0);
            labelNewPassword.Name = "labelNewPassword";
            labelNewPassword.Size = new System.Drawing.Size(180, 40);
            labelNewPassword.TabIndex = 7;
            labelNewPassword.Text = "새 비밀번호";
            labelNewPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNewPassword
            // 
            textBoxNewPassword.Location = new System.Drawing.Point(210, 70);
            textBoxNewPassword.Margin = new Padding(0);
            textBoxNewPassword.Name = "textBoxNewPassword";
            textBoxNewPassword.PasswordChar = '*';
            textBoxNewPassword.Size = new System.Drawing.Size(230, 40);
            textBoxNewPassword.TabIndex = 1;
            // 
            // labelConfirmPassword
            // 
            labelConfirmPassword.Location = new System.Drawing.Point(20, 120);
            labelConfirmPassword.Margin = new Padding(0);
            labelConfirmPassword.Name = "labelConfirmPassword";
            labelConfirmPassword.Size = new System.Drawing.Size(180, 40);
            labelConfirmPassword.TabIndex = 8;
            labelConfirmPassword.Text = "비밀번호 확인";
            labelConfirmPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxConfirmPassword
            // 
            textBoxConfirmPassword.Location = new System.Drawing.Point(210, 120);
            textBoxConfirmPassword.Margin = new Padding(0);
            textBoxConfirmPassword.Name = "textBoxConfirmPassword";
            textBoxConfirmPassword.PasswordChar = '*';
            textBoxConfirmPassword.Size = new System.Drawing.Size(230, 40);
            textBoxConfirmPassword.TabIndex = 2;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonOK.BackColor = System.Drawing.Color.RoyalBlue;
            buttonOK.ForeColor = System.Drawing.Color.White;
            buttonOK.Location = new System.Drawing.Point(80, 185);
            buttonOK.Margin = new Padding(0);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(120, 60);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "확인";
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += buttonOK_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.BackColor = System.Drawing.Color.Maroon;
            buttonCancel.ForeColor = System.Drawing.Color.White;
            buttonCancel.Location = new System.Drawing.Point(260, 185);
            buttonCancel.Margin = new Padding(0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(120, 60);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "취소";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // ChangePasswordForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightCyan;
            ClientSize = new System.Drawing.Size(460, 265);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(textBoxConfirmPassword);
            Controls.Add(labelConfirmPassword);
            Controls.Add(textBoxNewPassword);
            Controls.Add(labelNewPassword);
            Controls.Add(textBoxCurrentPassword);
            Controls.Add(labelCurrentPassword);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4, 4, 4, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ChangePasswordForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "비밀번호 변경";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
