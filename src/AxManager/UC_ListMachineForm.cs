/*
 * Shows a grid of machine buttons, each drawing a machine number over an elapsed time, and opens a
 * history window for a clicked machine. The constructor builds 200 hidden buttons once.
 * TimerUpdate then copies mainForm.machines into them by position, putting the number in Text and
 * the formatted time in Tag, and hides the rest. Each button's custom paint handler reads those
 * two values back. A click sends a history request and shows the shared MachineHistoryForm, and
 * UpdateHistory later fills that same window with the returned rows.
 */
using VELTATIA.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxManager
{
	public class UC_ListMachineForm : Form
	{
		/// <summary>
		/// These drawing objects are shared by every button's paint handler. Fonts, pen and format
		/// are set on first paint and reused, while the two brushes are reassigned on each paint.
		/// </summary>
		Font topFont;
		Font bottomFont;
		Brush topBrush;
		Brush bottomBrush;
		Pen linePen;
		StringFormat sf;

		SolidBrush brushDarkOrange = new SolidBrush(Color.DarkOrange);
		SolidBrush brushYellow = new SolidBrush(Color.Yellow);
		SolidBrush brushWhite = new SolidBrush(Color.White);
		Pen penDarkGray = new Pen(Color.DarkGray, 1);

		List<Button> _buttons;
		MainForm mainForm;
		/// <summary>
		/// One history window is reused across clicks and replies, and it is recreated only after
		/// it has been closed and disposed.
		/// </summary>
		MachineHistoryForm _machineHistoryForm;

		private IContainer components = null;

		public UC_ListMachineForm(MainForm mainForm)
		{
			this.mainForm = mainForm;

			InitializeComponent();

			DoubleBuffered = true;

			if (_buttons == null)
			{
				_buttons = new List<Button>();
			}

			CreateDynamicButtons();
		}

		public void TimerUpdate()
		{
			if (mainForm != null)
			{
				for (int index = 0; index < mainForm.machines.Count; index++)
				{
					// Hours are not wrapped at 24: 3725 seconds gives "01:02:05", and 90000
					// seconds gives "25:00:00".
					TimeSpan timeSpan = TimeSpan.FromSeconds(mainForm.machines[index].TotalSeconds);
					_buttons[index].Text = mainForm.machines[index].mid.ToString();
					_buttons[index].Tag = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
					if (timeSpan.TotalSeconds > 0)
					{
						_buttons[index].ForeColor = Color.FromArgb(255, 127, 0);
					}
					else
					{
						_buttons[index].ForeColor = Color.FromArgb(255, 255, 255);
					}

					_buttons[index].Visible = true;
					_buttons[index].Invalidate();
				}
				for (int index = mainForm.machines.Count; index < _buttons.Count; index++)
				{
					_buttons[index].Visible = false;
				}
			}
		}

		private void CreateDynamicButtons()
		{
			// 기존 동적 버튼 제거
			List<Control> buttonsToRemove = new List<Control>();
			foreach (Control ctrl in this.Controls)
			{
				if (ctrl is Button && ctrl.Name.StartsWith("btnDynamic_"))
				{
					buttonsToRemove.Add(ctrl);
				}
			}

			foreach (Control ctrl in buttonsToRemove)
			{
				this.Controls.Remove(ctrl);
			}

			// Each cell is 116 wide and 54 high including gaps, so button 23 (row 2, column 3)
			// lands at x = 32 + 3*116 = 380 and y = 6 + 2*54 = 114.
			int startX = 32;
			int startY = 6;
			int buttonWidth = 100;
			int buttonHeight = 48;
			int gapX = 16;
			int gapY = 6;
			int buttonsPerRow = 10;
			int totalButtons = 200;

			for (int i = 0; i < totalButtons; i++)
			{
				int row = i / buttonsPerRow;
				int col = i % buttonsPerRow;
				int posX = startX + col * (buttonWidth + gapX);
				int posY = startY + row * (buttonHeight + gapY);

				Button btnDynamic;
				if (i < _buttons.Count)
				{
					btnDynamic = _buttons[i];
				}
				else
				{
					btnDynamic = new Button();
					btnDynamic.Visible = false;
					_buttons.Add(btnDynamic);
				}

				btnDynamic.Name = $"btnDynamic_{i}";
				btnDynamic.Text = $"기계 {i + 1}";
				btnDynamic.Size = new Size(buttonWidth, buttonHeight);
				btnDynamic.Location = new Point(posX, posY);
				// Tag starts as an int and Text as a non-numeric label until TimerUpdate
				// overwrites them, so a click before that fails the parse and does nothing.
				btnDynamic.Tag = i + 1;
				btnDynamic.Click += DynamicButton_Click;
				btnDynamic.Paint += buttonCustom_Paint;

				// 폼에 추가
				this.Controls.Add(btnDynamic);
			}

			// 리스트 초과된 나머지 처리
			for (int i = totalButtons; i < _buttons.Count; i++)
			{
				_buttons.RemoveAt(i);
			}
		}

		private void DynamicButton_Click(object sender, EventArgs e)
		{
			// Once TimerUpdate has run, the button text holds the machine id. The request is sent
			// and the window shown only when that id parses and mainForm knows the machine.
			Button btn = sender as Button;

			// try parse
			if (btn != null && int.TryParse(btn.Text, out int mid))
			{
				// find machine
				MachineData md = mainForm.FindMachineData(mid);
				if (md != null)
				{
					// send message for history
					WebSocketManager.Instance.SendMachineHistory(mid, DateTime.Now);

					if (_machineHistoryForm == null || _machineHistoryForm.IsDisposed)
					{
						// create history form
						_machineHistoryForm = new MachineHistoryForm();
					}

					_machineHistoryForm.SetMachineNumber(mid);
					_machineHistoryForm.SetTime(md.TotalSeconds);
					_machineHistoryForm.SetCard(md.card_idx);

					_machineHistoryForm.Show();
				}
			}
		}

		public void UpdateHistory(int mid, List<MachineHistory> data)
		{
			if(_machineHistoryForm == null || _machineHistoryForm.IsDisposed)
			{
				// create history form
				_machineHistoryForm = new MachineHistoryForm();
			}
			// The window is created even when no machine matches mid, but it is filled and shown
			// only for the first matching machine.
			for(int index = 0;index<mainForm.machines.Count;index++)
			{
				if (mainForm.machines[index].mid == mid)
				{
					// matching machine for after data update
					_machineHistoryForm.SetMachineNumber(mid);
					_machineHistoryForm.SetTime(mainForm.machines[index].TotalSeconds);
					_machineHistoryForm.SetCard(mainForm.machines[index].card_idx);

					// update
					_machineHistoryForm.SetHistory(data);

					if (_machineHistoryForm.Visible == false)
					{
						_machineHistoryForm.Show();
					}
					break;
				}
			}
		}

		private void buttonCustom_Paint(object sender, PaintEventArgs e)
		{
			Button btn = sender as Button;
			if (btn == null) return;

			// 배경 그리기 (DoubleBuffered 설정으로 덮어쓰여서 다시 배경 그리기)
			InvokePaintBackground(btn, e);

			// 글자 그리기
			Graphics g = e.Graphics;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			string topText = btn.Text;
			string bottomText = btn.Tag.ToString();

			if (topFont == null)
			{
				topFont = FontManager.CustomFonts[3];
			}

			if (bottomFont == null)
			{
				bottomFont = FontManager.CustomFonts[4];
			}

			// Tag is compared as a string, so a zero elapsed time draws yellow over white.
			// Anything else, including a Tag still holding its initial int, draws both lines dark
			// orange.
			if (btn.Tag.Equals("00:00:00"))
			{
				topBrush = brushYellow;
				bottomBrush = brushWhite;
			}
			else
			{
				topBrush = brushDarkOrange;
				bottomBrush = brushDarkOrange;
			}

			if (linePen == null)
			{
				linePen = penDarkGray;
			}

			int w = btn.Width;
			int halfH = btn.Height / 2;

			if (sf == null)
			{
				// 가운데 정렬 포맷
				sf = new StringFormat
				{
					Alignment = StringAlignment.Center,   // 수평 가운데
					LineAlignment = StringAlignment.Center, // 수직 가운데
				};
			}

			// For the 48-pixel buttons halfH is 24, so the text sits in y 2..24, the divider runs
			// at y 24 from x 10 to 90, and the time sits in y 26..48.
			Rectangle topRect = new Rectangle(0, 2, w, halfH - 2);
			g.DrawString(topText, topFont, topBrush, topRect, sf);

			int margin = 10;
			g.DrawLine(linePen, new Point(margin, halfH), new Point(w - margin, halfH));

			Rectangle bottomRect = new Rectangle(0, halfH + 2, w, halfH - 2);
			g.DrawString(bottomText, bottomFont, bottomBrush, bottomRect, sf);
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
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(18F, 38F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.RoyalBlue;
			this.ClientSize = new Size(1000, 783);
			this.Font = new Font("Pretendard Variable", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
			this.FormBorderStyle = FormBorderStyle.None;
			this.Margin = new Padding(5, 6, 5, 6);
			this.Name = "UC_ListMachineForm";
			this.Text = "UC_ListMachineForm";
			this.ResumeLayout(false);
		}
	}
}
