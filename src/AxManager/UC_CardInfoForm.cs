/*
 * Borderless panel for charging cards. The operator builds a charge amount with three preset
 * buttons, and the panel shows the card last passed to SetChargedCard with its number, UUID and
 * balance. Each call to TimerUpdate checks how old that card display is and clears it after 10
 * seconds. The credit-reset button appears only while a shown card has a positive balance. It
 * sends a reset request for that card over the WebSocket, and the lock button hands off to
 * MainForm.LockScreen.
 */
using VELTATIA.Network;
using System;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
    public partial class UC_CardInfoForm : Form
    {
        private MainForm _mainForm;

        /// <summary>
        /// The amount built up by the preset buttons, read through ChargingMoney. It returns to 0
        /// whenever a card is shown or Initialize runs.
        /// </summary>
        private int chargingMoney = 0;
        public int ChargingMoney { get { return chargingMoney; } }

        /// <summary>
        /// _lastCard holds the UUID on screen, with "" meaning no card. _lastCardTicks holds the
        /// DateTime.Now.Ticks value from when that card was shown.
        /// </summary>
        private string _lastCard = "";
        private long _lastCardTicks = 0;

        public UC_CardInfoForm(MainForm mainForm)
        {
            _mainForm = mainForm;
            InitializeComponent();
            // Hidden until SetChargedCard receives a positive balance.
            buttonResetCredit.Visible = false;
            FontManager.ApplyGlobalFont(this);
        }

        public void Initialize()
        {
            ResetChargingMoney();
            UpdateChargingMoney();
        }

        public void TimerUpdate()
        {
            if (string.IsNullOrEmpty(_lastCard) == false)
            {
                // The shown card is cleared 10 seconds after the last touch.
                long dt = System.DateTime.Now.Ticks - _lastCardTicks;
                // TicksPerSecond is 10,000,000, so the limit is 100,000,000 ticks: a card shown at
                // tick T is cleared on the first call at or after T + 100,000,000.
                if (dt >= TimeSpan.TicksPerSecond * 10)
                {
                    labelCardNumber.Text = "-";
                    // The chained assignment empties both the label and _lastCard, so later calls
                    // skip the check until the next card arrives.
                    _lastCard = labelCardUUID.Text = "";
                    labelCardMoney.Text = "";
                    _lastCardTicks = 0;
                    buttonResetCredit.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the balance with N0 grouping, e.g. 150000 becomes "150,000" under a culture that
        /// groups with commas, and restarts the 10-second clear timer. A balance of 0 or less hides
        /// the reset button, and the pending charge amount always goes back to 0.
        /// </summary>
        public void SetChargedCard(int index, string card, int value)
        {
            labelCardNumber.Text = index.ToString();
            _lastCard = labelCardUUID.Text = card;
            _lastCardTicks = System.DateTime.Now.Ticks;
            labelCardMoney.Text = value.ToString("N0");

            if (value > 0)
            {
                buttonResetCredit.Visible = true;
            }
            else
            {
                buttonResetCredit.Visible = false;
            }
            ResetChargingMoney();
            UpdateChargingMoney();
        }

        /// <summary>
        /// The prompt to touch a card is shown only while the pending amount is above 0.
        /// </summary>
        private void UpdateChargingMoney()
        {
            labelChargingMoney.Text = chargingMoney.ToString("N0");
            if (chargingMoney > 0)
            {
                labelChargingDesc.Text = "충전하려면 카드를 터치해주세요.";
            }
            else
            {
                labelChargingDesc.Text = "";
            }
        }

        /// <summary>
        /// Presses add up, e.g. 10,000 + 50,000 + 50,000 gives 110,000.
        /// </summary>
        private void AddChargingMoney(int money)
        {
            chargingMoney += money;
            UpdateChargingMoney();
        }

        public void ResetChargingMoney()
        {
            chargingMoney = 0;
            UpdateChargingMoney();
        }

        private void button10k_Click(object sender, EventArgs e)
        {
            AddChargingMoney(10000);
        }

        private void button50k_Click(object sender, EventArgs e)
        {
            AddChargingMoney(50000);
        }

        private void button100k_Click(object sender, EventArgs e)
        {
            AddChargingMoney(100000);
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            ResetChargingMoney(); 
        }

        /// <summary>
        /// A request is sent only while a card is shown; once TimerUpdate has cleared it, _lastCard
        /// is "" and the click does nothing.
        /// </summary>
        private void buttonResetCredit_Click(object sender, EventArgs e)
        {            
            if(string.IsNullOrEmpty(_lastCard) == false)
            {
                WebSocketManager.Instance.SendResetCard(_lastCard);
            }
        }

        private void buttonLockScreen_Click(object sender, EventArgs e)
        {
            _mainForm.LockScreen();
        }
    }
}
