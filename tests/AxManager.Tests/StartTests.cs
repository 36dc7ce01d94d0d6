/*
 * Drives the login dialog and the main window through the AppTest helpers. The login tests hand
 * the password to the dialog through OnDialog, then check its DialogResult and level. The
 * main-window tests set Answer before each click or Close, then check Server.Output, the WebSocket
 * connection and the serial port.
 */
using System.Linq;
using System.Windows.Forms;
using VELTATIA.Network;
using Xunit;

namespace AxManager.Tests
{
    public class StartTests : AppTest
    {
        /// <summary>
        /// Fills the password box and presses login on the given form. It is called from OnDialog
        /// because ShowDialog blocks the test until the form closes.
        /// </summary>
        private void TypePassword(Form login, string password)
        {
            Find<TextBox>(login, "textBoxPassword").Text = password;
            Click(login, "buttonLogin");
        }

        [Fact]
        public void LoginWithAGoodPasswordGivesItsLevel()
        {
            using (LoginForm login = new LoginForm())
            {
                OnDialog = form => TypePassword(form, "2222");

                Assert.Equal(DialogResult.OK, login.ShowDialog());
                Assert.Equal(2, login.level);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndTheDialogStays()
        {
            using (LoginForm login = new LoginForm())
            {
                OnDialog = form =>
                {
                    TypePassword(form, "0000");
                    // The refusal shows as one message while the form stays open. The handler
                    // closes the form itself, so ShowDialog returns Cancel and the level stays 0.
                    Assert.True(Wait(() => Messages.Count == 1));
                    Assert.True(form.Visible);
                    form.Close();
                };

                Assert.Equal(DialogResult.Cancel, login.ShowDialog());
                Assert.Equal(0, login.level);
                Assert.Equal("비밀번호가 일치하지 않습니다.", Messages.Single());
            }
        }

        [Fact]
        public void RebootAllAndShutdownAllReachTheServerAfterYes()
        {
            Open(2);
            Main.LockScreen();
            Click(Main, "buttonRebootAllPC");
            Click(Main, "buttonShutdownAllPC");
            Assert.Empty(Messages);
            Main.UnlockScreen();

            Answer = DialogResult.No;
            Click(Main, "buttonRebootAllPC");
            Answer = DialogResult.Yes;
            Click(Main, "buttonRebootAllPC");
            Click(Main, "buttonShutdownAllPC");

            // The wait is on the last command sent. The single REBOOT_ALL_PC line then shows that
            // the click answered No sent nothing.
            Assert.True(Wait(() => Server.Output.Any(l => l.Contains("SHUTDOWN_ALL_PC"))));
            Assert.Single(Server.Output, l => l.Contains("REBOOT_ALL_PC"));
        }

        [Fact]
        public void ClosingAsksFirstAndYesDisconnects()
        {
            Open(1);
            Answer = DialogResult.No;
            // With No the window stays open and connected. Only after Yes is it disposed,
            // disconnected and the serial port closed.
            Main.Close();
            Assert.True(Main.Visible);
            Assert.True(WebSocketManager.Instance.IsConnected);

            Answer = DialogResult.Yes;
            Main.Close();

            Assert.True(Main.IsDisposed);
            Assert.False(WebSocketManager.Instance.IsConnected);
            Assert.False(Main.SerialRF.IsOpen);
        }
    }
}
