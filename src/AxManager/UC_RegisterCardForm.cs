/*
 * Lets the user register a touched card under a typed number, optionally as an admin card.
 * TouchCard validates the number, adds 10000 for an admin card and sends it over the websocket,
 * and SetCardIndex and SetDesc report the outcome. TimerUpdate restores the prompt ten seconds
 * after the status last changed.
 */
using VELTATIA.Network;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
	public class UC_RegisterCardForm : Form
	{
		/// <summary>
		/// Tick time of the last status change. It is zero at start, so the first TimerUpdate
		/// resets the prompt at once.
		/// </summary>
		long updateTicks;

		private IContainer components = null;
		private CheckBox checkBoxAdminCard;
		private TextBox textBoxCardIndex;
		private Label label1;
		private Label labelRegisterDesc;

		public UC_RegisterCardForm()
		{
			InitializeComponent();

			labelRegisterDesc.Text = "카드 번호를 지정하고, 카드를 터치해 주세요.";

			FontManager.ApplyGlobalFont(this, 1);
			FontManager.ApplyControlFont(this, 0);
		}

		public void TimerUpdate()
		{
			if ((DateTime.Now.Ticks - updateTicks) > TimeSpan.TicksPerSecond * 10)
			{
				labelRegisterDesc.Text = "카드 번호를 지정하고, 카드를 터치해 주세요.";
				updateTicks = DateTime.Now.Ticks;
			}
		}

		public void SetCardIndex(int index)
		{
			// admin card check
			if (index > 10000)
			{
				checkBoxAdminCard.Checked = true;
			}
			else
			{
				checkBoxAdminCard.Checked = false;
			}

			// Numbers above 10000 are admin cards and are shown without the offset: 10025 checks
			// the box and shows 25, while 10000 itself leaves the box unchecked and shows 0.
			textBoxCardIndex.Text = (index % 10000).ToString();
			labelRegisterDesc.Text = "카드가 등록되었습니다.";
			updateTicks = DateTime.Now.Ticks;
		}

		public void SetDesc(string message)
		{
			labelRegisterDesc.Text = message;
			updateTicks = DateTime.Now.Ticks;
		}

		/// <summary>
		/// Sends the typed number with the touched card. The number must parse and be 1 to 9999, and
		/// the admin box adds 10000, so 25 becomes 10025. Returns false without sending on bad
		/// input.
		/// </summary>
		public bool TouchCard(string card)
		{
			string index = textBoxCardIndex.Text;

			// empty check
			if (string.IsNullOrEmpty(index) == true)
			{
				// warning message
				MessageBox.Show("카드 번호를 입력해야 합니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// number check
			if (int.TryParse(index, out int result))
			{
				if (result <= 0 || result > 9999)
				{
					// warning message
					MessageBox.Show("카드 번호는 1부터 9999까지 숫자를 입력해야 합니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				else
				{
					if (checkBoxAdminCard.Checked == true)
					{
						result += 10000;
					}
				}
			}
			else
			{
				// warning message
				MessageBox.Show("카드 번호는 1부터 9999까지 숫자를 입력해야 합니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			labelRegisterDesc.Text = "카드 등록중입니다.";
			// MaxValue makes now minus updateTicks negative, so TimerUpdate keeps the in-progress
			// message until SetCardIndex or SetDesc stores a real time.
			updateTicks = long.MaxValue;
			WebSocketManager.Instance.SendRegisterCard(result, card);
			return true;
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
			this.checkBoxAdminCard = new CheckBox();
			this.textBoxCardIndex = new TextBox();
			this.label1 = new Label();
			this.labelRegisterDesc = new Label();
			this.SuspendLayout();
			// 
			// checkBoxAdminCard
			// 
			this.checkBoxAdminCard.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.checkBoxAdminCard.Appearance = Appearance.Button;
			this.checkBoxAdminCard.BackColor = Color.MediumBlue;
			this.checkBoxAdminCard.FlatAppearance.BorderSize = 4;
			this.checkBoxAdminCard.FlatStyle = FlatStyle.Flat;
			this.checkBoxAdminCard.Font = new Font("Pretendard Variable", 16F);
			this.checkBoxAdminCard.ForeColor = Color.White;
			this.checkBoxAdminCard.Location = new Point(300, 80);
			this.checkBoxAdminCard.Margin = new Padding(0);
			this.checkBoxAdminCard.Name = "checkBoxAdminCard";
			this.checkBoxAdminCard.Size = new Size(400, 80);
			this.checkBoxAdminCard.TabIndex = 0;
			this.checkBoxAdminCard.Text = " 관리자 카드";
			this.checkBoxAdminCard.TextAlign = ContentAlignment.MiddleCenter;
			this.checkBoxAdminCard.UseVisualStyleBackColor = false;
			// 
			// textBoxCardIndex
			// 
			this.textBoxCardIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxCardIndex.Font = new Font("Pretendard Variable", 16F);
			this.textBoxCardIndex.ForeColor = Color.Black;
			this.textBoxCardIndex.Location = new Point(300, 230);
			this.textBoxCardIndex.Margin = new Padding(0);
			this.textBoxCardIndex.Name = "textBoxCardIndex";
			this.textBoxCardIndex.Size = new Size(400, 33);
			this.textBoxCardIndex.TabIndex = 1;
			this.textBoxCardIndex.Text = "1";
			this.textBoxCardIndex.TextAlign = HorizontalAlignment.Center;
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.label1.BackColor = Color.RoyalBlue;
			this.label1.Font = new Font("Pretendard Variable", 16F);
			this.label1.ForeColor = Color.White;
			this.label1.Location = new Point(300, 180);
			this.label1.Margin = new Padding(0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(400, 40);
			this.label1.TabIndex = 7;
			this.label1.Text = "카드 번호";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelRegisterDesc
			// 
			this.labelRegisterDesc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelRegisterDesc.Font = new Font("Pretendard Variable", 16F);
			this.labelRegisterDesc.ForeColor = Color.Gold;
			this.labelRegisterDesc.Location = new Point(20, 300);
			this.labelRegisterDesc.Margin = new Padding(0);
			this.labelRegisterDesc.Name = "labelRegisterDesc";
			this.labelRegisterDesc.Size = new Size(960, 60);
			this.labelRegisterDesc.TabIndex = 13;
			this.labelRegisterDesc.Text = "label2";
			this.labelRegisterDesc.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// UC_RegisterCardForm
			// 
			this.AutoScaleDimensions = new SizeF(12F, 25F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = Color.RoyalBlue;
			this.ClientSize = new Size(1000, 700);
			this.Controls.Add(this.labelRegisterDesc);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxCardIndex);
			this.Controls.Add(this.checkBoxAdminCard);
			this.Font = new Font("Pretendard Variable", 16F);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Margin = new Padding(5, 7, 5, 7);
			this.Name = "UC_RegisterCardForm";
			this.Text = "UC_RegisterCardForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
