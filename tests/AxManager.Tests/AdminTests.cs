/*
 * Drives the administrator screens of MainForm against the Node server: the settlement list and
 * its clearing, the password dialog, the lock screen and the settings dialog. Server state is set
 * up through Request and RegisterCard before Open, because those read replies from the same shared
 * queue the opened forms consume. Screen contents that depend on the server arrive asynchronously,
 * so those assertions go through Wait, while dialogs are filled in by OnDialog from AppTest's
 * timer.
 */
using System.Linq;
using System.Windows.Forms;
using UniLib;
using Xunit;

namespace AxManager.Tests
{
    public class AdminTests : AppTest
    {
        /// <summary>
        /// Text of every column of one row, with the item's own text first, so index 0 is the first
        /// column.
        /// </summary>
        private static string[] Row(ListView list, int index)
        {
            return list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void SettlementIsTheAdminsFirstScreenAndClearingShowsZeros()
        {
            RegisterCard(3, "SE12345678", 30000);
            Open(2);
            UC_SettlementForm settlement = Field<UC_SettlementForm>(Main, "_settlementForm");
            ListView list = Find<ListView>(settlement, "listViewSettlement");

            // The list fills only when the server's reply is handled, so the row count is awaited
            // before any row is read.
            Assert.True(Wait(() => list.Items.Count == 4));
            Assert.Equal(new[] { "2", "50,000", "2", "0" }, Row(list, 1));
            // The charge total matches the 30000 charged to card 3 above, shown with thousands
            // separators.
            Assert.Equal("30,000", Find<Label>(settlement, "labelTotalChargeValue").Text);

            // Any confirmation box the clear opens is answered with the default Answer, Yes.
            Click(settlement, "buttonClear");

            Assert.True(Wait(() => Find<Label>(settlement, "labelTotalChargeValue").Text == "0"));
            // After clearing, row 1 keeps its first column and every figure drops to 0.
            Assert.Equal(new[] { "2", "0", "0", "0" }, Row(list, 1));
            Assert.Equal("0", Find<Label>(settlement, "labelTotalWithdrawValue").Text);
        }

        [Fact]
        public void SettlementShowsTimeTakenBackAndWithdrawals()
        {
            RegisterCard(4, "SF12345678", 20000);
            // Resetting the card's 20000 balance and taking 600 seconds from machine 1 are what
            // the settlement then shows as the withdrawal total and the time taken back.
            Request(() => VELTATIA.Network.WebSocketManager.Instance.SendResetCard("SF12345678"));
            Request(() => VELTATIA.Network.WebSocketManager.Instance.SendDeleteTime(1, 600));
            Open(2);
            UC_SettlementForm settlement = Field<UC_SettlementForm>(Main, "_settlementForm");
            ListView list = Find<ListView>(settlement, "listViewSettlement");

            Assert.True(Wait(() => list.Items.Count == 4));
            Assert.Equal("600", Row(list, 0)[3]);
            Assert.Equal("20,000", Find<Label>(settlement, "labelTotalWithdrawValue").Text);
        }

        [Fact]
        public void ConfirmThatDiffersIsRefused()
        {
            // The dialog is shown directly; OnDialog is set first because the timer hands the form
            // over only once its modal loop is running.
            using (ChangePasswordForm dlg = new ChangePasswordForm())
            {
                OnDialog = form =>
                {
                    Find<TextBox>(form, "textBoxCurrentPassword").Text = "2222";
                    Find<TextBox>(form, "textBoxNewPassword").Text = "3333";
                    Find<TextBox>(form, "textBoxConfirmPassword").Text = "3334";
                    Click(form, "buttonOK");
                    // OK with a differing confirmation leaves the dialog open and records one
                    // message box; Cancel then closes it.
                    Assert.True(form.Visible);
                    Click(form, "buttonCancel");
                };

                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
                Assert.Equal(new[] { "새 비밀번호가 일치하지 않습니다." }, Messages);
            }
        }

        /// <summary>
        /// PerformClick runs the handler synchronously, so this returns only after the modal dialog
        /// has closed; the server's answer comes later as a message box.
        /// </summary>
        private void ChangePassword(string current)
        {
            OnDialog = form =>
            {
                Find<TextBox>(form, "textBoxCurrentPassword").Text = current;
                Find<TextBox>(form, "textBoxNewPassword").Text = "3333";
                Find<TextBox>(form, "textBoxConfirmPassword").Text = "3333";
                Click(form, "buttonOK");
            };
            Click(Main, "buttonChangePassword");
        }

        [Fact]
        public void PasswordChangeShowsTheServersAnswer()
        {
            Open(2);
            // A wrong current password and then the accepted one each produce one server answer,
            // awaited through the growing Messages count.
            ChangePassword("9999");
            Assert.True(Wait(() => Messages.Count == 1));
            Assert.Equal("비밀번호가 일치하지 않습니다.", Messages[0]);

            ChangePassword("2222");
            Assert.True(Wait(() => Messages.Count == 2));
            Assert.Equal("비밀번호가 변경되었습니다.", Messages[1]);
        }

        [Fact]
        public void LockDropsCardTouchesAndUnlockReturnsToTheScreenBefore()
        {
            RegisterCard(5, "LK12345678", 10000);
            Open(1);
            UC_CardInfoForm cardInfo = Field<UC_CardInfoForm>(Main, "_cardInfoForm");
            Click(cardInfo, "buttonLockScreen");
            UC_LockScreenForm lockScreen = Field<UC_LockScreenForm>(Main, "_lockScreenForm");
            Assert.Same(lockScreen, Field<Form>(Main, "_currentSubForm"));

            // While locked, both a menu click and a card touch must leave the lock screen up;
            // Wait(() => false, 500) only pumps events for half a second so that any pending
            // handling gets to run.
            Click(Main, "buttonListCard");
            Singleton<RFReader>.Instance.Enqueue("LK12345678");
            Wait(() => false, 500);
            Assert.Same(lockScreen, Field<Form>(Main, "_currentSubForm"));

            Click(lockScreen, "buttonUnlock");

            Assert.Same(cardInfo, Field<Form>(Main, "_currentSubForm"));
            Wait(() => false, 500);
            // The card number still shows "-", so the touch made while locked was dropped, not
            // held for later.
            Assert.Equal("-", Find<Label>(cardInfo, "labelCardNumber").Text);
        }

        [Fact]
        public void SettingsSaveThePortAndMinutesAndReopenTheReader()
        {
            Open(1);
            OnDialog = form =>
            {
                ComboBox ports = Find<ComboBox>(form, "comboBoxPorts");
                // The port name is added to the list before it is picked, so the test does not
                // depend on the ports present on the machine.
                ports.Items.Add("/dev/ttyAXTEST");
                ports.SelectedItem = "/dev/ttyAXTEST";
                Find<NumericUpDown>(form, "numericIdleTimeoutMinutes").Value = 7;
                Click(form, "buttonSave");
            };

            Click(Main, "buttonSetting");

            Assert.Equal("/dev/ttyAXTEST", RegistryManager.Instance.GetString("RF-COMPort"));
            Assert.Equal(7, RegistryManager.Instance.GetInt("IdleTimeoutMinutes"));
            Assert.Equal("/dev/ttyAXTEST", Main.SerialRF.ComPort);
            // Seven minutes is 7 * 60 * 1000 = 420000 ms on the idle timer.
            Assert.Equal(7 * 60 * 1000, Field<System.Windows.Forms.Timer>(Main, "idleTimer").Interval);
        }
    }
}
