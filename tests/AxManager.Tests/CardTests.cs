/*
 * Exercises the card screens of MainForm: charging and querying on the card info form, registering
 * cards, and the card list with its history. Touch puts a card number into the RFReader singleton,
 * and the forms pick it up as a card touch while the UI runs, so results are awaited with Wait.
 * Each test first registers its own cards on a fresh server.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UniLib;
using Xunit;

namespace AxManager.Tests
{
    public class CardTests : AppTest
    {
        /// <summary>
        /// Read again on each call, through the private field MainForm keeps.
        /// </summary>
        private UC_CardInfoForm CardInfo()
        {
            return Field<UC_CardInfoForm>(Main, "_cardInfoForm");
        }

        /// <summary>
        /// Makes the next read of the reader return this number, as a real touch would.
        /// </summary>
        private static void Touch(string card)
        {
            Singleton<RFReader>.Instance.Enqueue(card);
        }

        [Fact]
        public void ChargeAddsTheChosenAmountsAndShowsTheNewBalance()
        {
            RegisterCard(7, "AB12345678");
            Open(1);
            // The amount buttons add up: 10,000 + 50,000 shows 60,000 pending before any card is
            // touched.
            Click(CardInfo(), "button10k");
            Click(CardInfo(), "button50k");
            Assert.Equal("60,000", Find<Label>(CardInfo(), "labelChargingMoney").Text);

            // With an amount pending, the touch charges it; the card was registered with no
            // balance, so the new balance equals the 60,000 and the pending amount returns to 0.
            Touch("AB12345678");

            Assert.True(Wait(() => Find<Label>(CardInfo(), "labelCardMoney").Text == "60,000"));
            Assert.Equal("7", Find<Label>(CardInfo(), "labelCardNumber").Text);
            Assert.Equal("AB12345678", Find<Label>(CardInfo(), "labelCardUUID").Text);
            Assert.Equal("0", Find<Label>(CardInfo(), "labelChargingMoney").Text);
        }

        [Fact]
        public void ClearDropsTheChosenAmount()
        {
            Open(1);
            Click(CardInfo(), "button100k");
            // Clearing needs no server, so the values are checked at once without Wait.
            Click(CardInfo(), "buttonReset");

            Assert.Equal(0, CardInfo().ChargingMoney);
            Assert.Equal("", Find<Label>(CardInfo(), "labelChargingDesc").Text);
        }

        [Fact]
        public void TouchWithNoAmountQueriesTheCard()
        {
            RegisterCard(8, "CD12345678", 10000);
            Open(1);

            // With nothing pending, the touch only reads the card and shows the 10,000 charged at
            // registration and its index 8.
            Touch("CD12345678");

            Assert.True(Wait(() => Find<Label>(CardInfo(), "labelCardMoney").Text == "10,000"));
            Assert.Equal("8", Find<Label>(CardInfo(), "labelCardNumber").Text);
            Assert.True(Find<Button>(CardInfo(), "buttonResetCredit").Visible);
        }

        [Fact]
        public void UnknownCardShowsTheServersError()
        {
            Open(1);

            // The server's error for an unregistered number appears as exactly one message box,
            // and the card number keeps "-".
            Touch("ZZ00000000");

            Assert.True(Wait(() => Messages.Count > 0));
            Assert.Equal("등록되지 않은 카드입니다.", Messages.Single());
            Assert.Equal("-", Find<Label>(CardInfo(), "labelCardNumber").Text);
        }

        [Fact]
        public void BalanceResetSetsTheShownCardToZero()
        {
            RegisterCard(9, "EF12345678", 50000);
            Open(1);
            Touch("EF12345678");
            Assert.True(Wait(() => Find<Label>(CardInfo(), "labelCardMoney").Text == "50,000"));

            // Any confirmation is answered Yes by default.
            Click(CardInfo(), "buttonResetCredit");

            Assert.True(Wait(() => Find<Label>(CardInfo(), "labelCardMoney").Text == "0"));
        }

        [Fact]
        public void RegisterSendsAdminNumberAndOffersTheNext()
        {
            Open(2);
            Click(Main, "buttonRegisterCard");
            UC_RegisterCardForm register = Field<UC_RegisterCardForm>(Main, "_registerCardForm");
            // Index 25 with the admin box ticked; after success the form offers 26 and keeps the
            // box ticked.
            Find<TextBox>(register, "textBoxCardIndex").Text = "25";
            Find<CheckBox>(register, "checkBoxAdminCard").Checked = true;

            Touch("GH12345678");

            Assert.True(Wait(() => Find<TextBox>(register, "textBoxCardIndex").Text == "26"));
            Assert.True(Find<CheckBox>(register, "checkBoxAdminCard").Checked);
            Assert.Equal("카드가 등록되었습니다.", Find<Label>(register, "labelRegisterDesc").Text);

            // Reusing index 25 with another card makes the server refuse it, and the refusal shows
            // in the description label.
            Find<TextBox>(register, "textBoxCardIndex").Text = "25";
            Touch("IJ12345678");
            Assert.True(Wait(() => Find<Label>(register, "labelRegisterDesc").Text == "이미 사용 중인 카드 번호입니다."));
        }

        [Fact]
        public void RegisterRefusesAnEmptyOrBadNumberBeforeSending()
        {
            Open(2);
            Click(Main, "buttonRegisterCard");
            UC_RegisterCardForm register = Field<UC_RegisterCardForm>(Main, "_registerCardForm");

            Find<TextBox>(register, "textBoxCardIndex").Text = "";
            // TouchCard is called directly so its false result can be checked. "" gets the
            // empty-number message, and "0", "x" and "10000" each get the 1 to 9999 range message,
            // all before anything is sent.
            Assert.False(register.TouchCard("KL12345678"));
            Find<TextBox>(register, "textBoxCardIndex").Text = "0";
            Assert.False(register.TouchCard("KL12345678"));
            Find<TextBox>(register, "textBoxCardIndex").Text = "x";
            Assert.False(register.TouchCard("KL12345678"));
            Find<TextBox>(register, "textBoxCardIndex").Text = "10000";
            Assert.False(register.TouchCard("KL12345678"));

            Assert.Equal(new[] { "카드 번호를 입력해야 합니다.", "카드 번호는 1부터 9999까지 숫자를 입력해야 합니다.", "카드 번호는 1부터 9999까지 숫자를 입력해야 합니다.", "카드 번호는 1부터 9999까지 숫자를 입력해야 합니다." }, Messages);
            Assert.NotEqual("카드 등록중입니다.", Find<Label>(register, "labelRegisterDesc").Text);
        }

        [Fact]
        public void CardListShowsEveryCardAndTheTotal()
        {
            RegisterCard(1, "AA00000001", 10000);
            // Index 10002 is listed as "M2", and the fourth column header holds the total 10,000 +
            // 150,000 = 160,000.
            RegisterCard(10002, "AA00000002", 150000);
            Open(1);

            Click(Main, "buttonListCard");

            ListView list = Find<ListView>(Field<UC_ListCardForm>(Main, "_listCardForm"), "listViewCard");
            Assert.True(Wait(() => list.Items.Count == 2));
            Assert.Equal(new[] { "1", "AA00000001", "10,000" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            Assert.Equal(new[] { "M2", "AA00000002", "150,000" }, list.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            Assert.Equal("160,000", list.Columns[3].Text);
        }

        [Fact]
        public void DoubleClickOnACardShowsItsHistory()
        {
            RegisterCard(11, "MN12345678", 10000);
            Open(1);
            Click(Main, "buttonListCard");
            ListView list = Find<ListView>(Field<UC_ListCardForm>(Main, "_listCardForm"), "listViewCard");
            Assert.True(Wait(() => list.Items.Count == 1));

            list.Items[0].Selected = true;
            // The private handler is invoked with null event arguments and acts on the row
            // selected just above.
            typeof(UC_ListCardForm).GetMethod("listViewCard_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Field<UC_ListCardForm>(Main, "_listCardForm"), new object[] { list, null });

            CardHistoryForm history = Field<CardHistoryForm>(Main, "_cardHistoryForm");
            ListView rows = history.Controls.OfType<ListView>().Single();
            Assert.True(Wait(() => rows.Items.Count == 1));
            Assert.True(history.Visible);
            // The single history row is the 10,000 charge made by RegisterCard.
            Assert.Equal("충전", rows.Items[0].SubItems[2].Text);
            Assert.Equal("10,000", rows.Items[0].SubItems[3].Text);
        }
    }
}
