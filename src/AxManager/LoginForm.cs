/*
 * Sends the typed password as a manager login and polls a shared string queue every 100 ms for the
 * server's reply. A MANAGER_LOGIN reply with error "0" stores its level and closes the form with
 * OK. Any other MANAGER_LOGIN reply shows its err_msg and leaves the form open for another try.
 * The timer starts in the constructor, so the queue is drained even before a login is sent.
 */
using VELTATIA.Network;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// Password dialog shown before the main window. The server's MANAGER_LOGIN reply is read
    /// from the message queue; a success gives level and closes with OK.
    /// </summary>
    public class LoginForm : Form
    {
        /// <summary>
        /// This is the level parsed from the successful reply; it stays 0 until then.
        /// </summary>
        public int level = 0;

        private System.ComponentModel.IContainer components = null;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonLogin;
        private System.Windows.Forms.Timer timerMessage;

        public LoginForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this);
            timerMessage.Enabled = true;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            WebSocketManager.Instance.SendManagerLogin(textBoxPassword.Text);
        }

        private void timerMessage_Tick(object sender, EventArgs e)
        {
            string message;
            // Each tick empties the shared queue, and messages of other kinds are removed with no
            // other reader seeing them.
            while (UniLib.Singleton<ConcurrentQueue<string>>.Instance.TryDequeue(out message))
            {
                var reply = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);
                string id;
                // Only the login reply counts; anything else is dropped.
                if (reply == null || !reply.TryGetValue("ID", out id) || id != "MANAGER_LOGIN")
                {
                    continue;
                }

                // The error code is compared as text, so any value other than "0" is shown as a
                // failure.
                if (reply["error"] == "0")
                {
                    level = int.Parse(reply["level"]);
                    DialogResult = DialogResult.OK;
                    Close();
                    // Returning here leaves any later messages in the queue for the next reader.
                    return;
                }

                MessageBox.Show(reply["err_msg"], "로그인", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
            components = new System.ComponentModel.Container();
            labelPassword = new Label();
            textBoxPassword = new TextBox();
            buttonLogin = new Button();
            timerMessage = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // labelPassword
            // 
            labelPassword.Location = new System.Drawing.Point(20, 30);
            labelPassword.Margin = new Padding(0);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new System.Drawing.Size(120, 40);
            labelPassword.TabIndex = 2;
            labelPassword.Text = "비밀번호";
            labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new System.Drawing.Point(150, 30);
            textBoxPassword.Margin = new Padding(0);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new System.Drawing.Size(230, 40);
            textBoxPassword.TabIndex = 0;
            // 
            // buttonLogin
            // 
            buttonLogin.BackColor = System.Drawing.Color.RoyalBlue;
            buttonLogin.ForeColor = System.Drawing.Color.White;
            buttonLogin.Location = new System.Drawing.Point(140, 100);
            buttonLogin.Margin = new Padding(0);
            buttonLogin.Name = "buttonLogin";
            buttonLogin.Size = new System.Drawing.Size(120, 60);
            buttonLogin.TabIndex = 1;
            buttonLogin.Text = "로그인";
            buttonLogin.UseVisualStyleBackColor = false;
            buttonLogin.Click += buttonLogin_Click;
            // 
            // timerMessage
            // 
            timerMessage.Interval = 100;
            timerMessage.Tick += timerMessage_Tick;
            // 
            // LoginForm
            // 
            AcceptButton = buttonLogin;
            AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightCyan;
            ClientSize = new System.Drawing.Size(400, 180);
            Controls.Add(buttonLogin);
            Controls.Add(textBoxPassword);
            Controls.Add(labelPassword);
            Font = new System.Drawing.Font("Pretendard Variable", 16F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4, 4, 4, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "로그인";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
