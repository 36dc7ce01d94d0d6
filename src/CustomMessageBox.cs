/*
 * Shows a blocking 400×200 dialog with a centered bold label at the given font size and a
 * bottom-docked button that closes it. Show returns only after the dialog closes, then disposes
 * the form and the label's font.
 */
using System.Windows.Forms;
using System.Drawing;

public static class CustomMessageBox
{
    public static void Show(string message, float fontSize = 14)
    {
        Form msgForm = new Form();
        msgForm.Width = 400;
        msgForm.Height = 200;
        msgForm.FormBorderStyle = FormBorderStyle.FixedDialog;
        msgForm.StartPosition = FormStartPosition.CenterScreen;
        msgForm.Text = "알림";

        Label lbl = new Label();
        lbl.Text = message;
        lbl.Dock = DockStyle.Fill;
        lbl.TextAlign = ContentAlignment.MiddleCenter;
        lbl.Font = new Font("맑은 고딕", fontSize, FontStyle.Bold);
        msgForm.Controls.Add(lbl);

        Button btn = new Button();
        btn.Text = "확인";
        btn.Dock = DockStyle.Bottom;
        btn.Click += (s, e) => msgForm.Close();
        msgForm.Controls.Add(btn);

        msgForm.ShowDialog();
        // A closed modal form is not disposed by itself, nor is the label's font.
        msgForm.Dispose();
        lbl.Font.Dispose();
    }
}
