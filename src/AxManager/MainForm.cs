/*
 * Hosts one embedded sub-form at a time inside panelSubZone and runs the polling loop behind them.
 * The constructor builds every sub-form once, opens the RF serial port and picks the first screen
 * from the user level; ShowSubFormInZone swaps screens and keeps the lock screen in front until
 * UnlockScreen forces a change. On every tick the designer's timerUpdate takes at most one text
 * message from a process-wide ConcurrentQueue<string> and routes it by its "ID" field in
 * ParseMessage, and takes at most one card read from the RFReader singleton, which becomes a
 * charge or query request or goes to the registration form. A separate idle timer, restarted by
 * clicks, right-clicks, key presses and card reads through the IMessageFilter hook, switches to
 * the lock screen when it runs out. _currentSubForm is the shared state most handlers test to
 * decide whether a reply or card read applies to the visible screen.
 */
using VELTATIA.Network;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Holds the idle limit in milliseconds, and its Tick locks the screen; it is separate from
        /// the designer's timerUpdate. An Interval of 1 marks the lock as turned off, since
        /// ResetIdleTimer never restarts it below 10000 ms.
        /// </summary>
        private System.Windows.Forms.Timer idleTimer;
        /// <summary>
        /// Default used when the registry has no IdleTimeoutMinutes value.
        /// </summary>
        public const int IdleTimeoutMinutes = 5;
        private const int WM_MOUSEMOVE = 0x0200;
        /// <summary>
        /// Only left click, right click and key down reach ResetIdleTimer in PreFilterMessage, so
        /// moving the mouse by itself does not postpone the lock.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Each sub-form is created once in the constructor and reused; hiding and removing it from
        /// the panel does not dispose it. Some ParseMessage cases build a new one if the old one
        /// has been disposed.
        /// </summary>
        private UC_CardInfoForm _cardInfoForm;
        private UC_RegisterCardForm _registerCardForm;
        private UC_ListCardForm _listCardForm;
        private UC_ListMachineForm _listMachineForm;
        private UC_SettlementForm _settlementForm;
        private UC_LockScreenForm _lockScreenForm;
        private CardHistoryForm _cardHistoryForm;

        /// <summary>
        /// _previousSubForm remembers what was on screen before the lock screen, so UnlockScreen
        /// can return to it. _currentSubForm is compared by reference throughout to decide where
        /// replies and card reads go.
        /// </summary>
        private Form _previousSubForm;
        private Form _currentSubForm;

        /// <summary>
        /// Read from the registry; a value of 0 or less turns the idle lock off.
        /// </summary>
        private int _idleTimeoutMinutes = 1;

        private TokSerialRF serialRF;
        private int level; // 0 is charger, 1 is operator and 2 is admin

        /// <summary>
        /// DateTime ticks (100 ns units) of the last machine-list check; 0 means the first timer
        /// pass has not yet recorded a start.
        /// </summary>
        private long _prevSendPingTick = 0;
        public TokSerialRF SerialRF { get => serialRF; }

        /// <summary>
        /// Replaced as a whole by each successful LIST_MACHINE reply; FindMachineData searches it.
        /// </summary>
        public List<MachineData> machines = new List<MachineData>();
        /// <summary>
        /// Guards against re-entering the network part of timerUpdate_Tick, because a MessageBox
        /// shown during a tick runs a modal message loop in which further ticks still fire.
        /// </summary>
        private bool _processingTimerUpdate = false;
        /// <summary>
        /// Builds the window for a given user level; InitializeComponent must run first because
        /// everything below uses the designer's buttons and panel. timerUpdate is already enabled
        /// by the designer, so ticks begin once the message loop runs.
        /// </summary>
        public MainForm(int level)
        {
            InitializeComponent();

            // Falls back to IdleTimeoutMinutes (5) when the registry has no value.
            _idleTimeoutMinutes = UniLib.Singleton<RegistryManager>.Instance.GetInt("IdleTimeoutMinutes", IdleTimeoutMinutes);

            idleTimer = new System.Windows.Forms.Timer();
            idleTimer.Tick += IdleTimer_Tick;

            if (_idleTimeoutMinutes > 0)
            { 
                // Minutes to milliseconds; for example 5 gives 5 * 60 * 1000 = 300000.
                idleTimer.Interval = _idleTimeoutMinutes * 60 * 1000;
                idleTimer.Start(); 
            }
            else 
            {
                // A Windows Forms timer rejects an Interval below 1, so 1 is stored and the timer
                // is left stopped; ResetIdleTimer's 10000 ms threshold keeps it stopped
                // afterwards.
                idleTimer.Interval = 1;
            }

            // 폼의 전역 메시지 필터로 자신을 등록
            Application.AddMessageFilter(this);

            // 폼 닫힘
            FormClosing += MainForm_FormClosing;

            // Asks the server for the machine list at start-up, so machines is filled when the
            // LIST_MACHINE reply reaches ParseMessage.
            Singleton<WebSocketManager>.Instance.SendListMachine();

            FontManager.ApplyGlobalFont(this, 0);
            FontManager.ApplyControlFont(this, 1);
            FontManager.ApplyControlFont(buttonChangePassword, 5);
            FontManager.ApplyControlFont(buttonSetting, 5);

            // Port name comes from the registry (default COM3), and the reader is opened at 9600
            // baud.
            string comPort = UniLib.Singleton<UniLib.RegistryManager>.Instance.GetString("RF-COMPort", "COM3");
            serialRF = new TokSerialRF(comPort, 9600);
            serialRF.OpenSerialPort();
            // Environment.Exit skips FormClosing, and Mono does not end the process while the
            // port's read thread runs, so the port is also closed on the way out.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => serialRF.CloseSerialPort();

            // Fields are still null at this point, so each sub-form is built here; the card info,
            // machine list and lock screen forms receive this MainForm in their constructors.
            if (_cardInfoForm == null)
            {
                _cardInfoForm = new UC_CardInfoForm(this);
            }
            if (_registerCardForm == null)
            {
                _registerCardForm = new UC_RegisterCardForm();
            }
            if (_listCardForm == null)
            {
                _listCardForm = new UC_ListCardForm();
            }
            if (_listMachineForm == null)
            {
                _listMachineForm = new UC_ListMachineForm(this);
            }
            if (_settlementForm == null)
            {
                _settlementForm = new UC_SettlementForm();
            }
            if (_lockScreenForm == null)
            {
                _lockScreenForm = new UC_LockScreenForm(this);
            }

            if (_cardHistoryForm == null)
            {
                _cardHistoryForm = new CardHistoryForm();
            }

            // Levels 0 and 1 lose the register and settlement buttons and start on card info;
            // level 2 and above loses the card info button and starts on settlement. forceChange
            // may be false because no sub-form is current yet.
            this.level = level;
            if (level <= 1)
            {
                this.buttonRegisterCard.Visible = false;
                this.buttonSettlement.Visible = false;
                this.ShowSubFormInZone(_cardInfoForm, false);
            }
            else
            {
                this.buttonCardInfo.Visible = false;
                this.ShowSubFormInZone(_settlementForm, false);
            }
        }

        /// <summary>
        /// The filter stays registered with Application until removed, so it would otherwise keep
        /// receiving input after this form is gone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.RemoveMessageFilter(this);
            if (idleTimer != null) { idleTimer.Dispose(); }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Sees every message posted to this thread's queue before any control does; it always
        /// returns false, so no message is ever consumed here.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // 사용자 입력 메시지 감지
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_KEYDOWN)
            {
                ResetIdleTimer();
            }
            return false; // 메시지를 다른 핸들러로 계속 전달
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown from the full interval. Any interval below
        /// 10000 ms leaves it stopped; since the smallest real setting is one minute (60000 ms),
        /// this only catches the placeholder value of 1.
        /// </summary>
        private void ResetIdleTimer()
        {
            this.idleTimer.Stop();
            if (idleTimer.Interval >= 10000)
            {
                idleTimer.Start(); // Interval이 10초 미만일때는 타이머 시작 안 함
            }
        }

        /// <summary>
        /// Stops first so the lock happens once; the next input restarts the timer through
        /// ResetIdleTimer. If it fires again while locked, LockScreen returns early because the
        /// lock screen is already current.
        /// </summary>
        private void IdleTimer_Tick(object sender, EventArgs e)
        {
            this.idleTimer.Stop();
            // 타이머 만료 시 이벤트
            LockScreen();
        }

        /// <summary>
        /// Asks for confirmation; on No the close is cancelled. On Yes the socket is dropped if
        /// connected and the serial port closed, and any exception is swallowed so the close still
        /// goes ahead.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 예: 사용자 확인 창
            var result = MessageBox.Show("프로그램을 종료하시겠습니까?", "종료 확인", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                e.Cancel = true; // 종료 취소!
                return;
            }

            try
            {
                if (Singleton<WebSocketManager>.Instance.IsConnected)
                {
                    Singleton<WebSocketManager>.Instance.ForceDisconnect();
                }
                this.serialRF.CloseSerialPort();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Needs forceChange true, because ShowSubFormInZone refuses to leave the lock screen
        /// otherwise. It goes back to the screen saved at lock time, or to card info when none was
        /// saved.
        /// </summary>
        public void UnlockScreen()
        {
            if (_previousSubForm != null && _previousSubForm != _lockScreenForm)
            {
                ShowSubFormInZone(_previousSubForm, true);
            }
            else
            {
                ShowSubFormInZone(_cardInfoForm, true);
            }   
        }

        /// <summary>
        /// Passes no force; if the lock screen is already showing, ShowSubFormInZone returns at its
        /// first check.
        /// </summary>
        public void LockScreen()
        {
            ShowSubFormInZone(_lockScreenForm, false);
        }

        /// <summary>
        /// Rules in order: asking for the current form does nothing; while the lock screen is
        /// current nothing changes unless forceChange is true; switching to the lock screen saves
        /// the current form for UnlockScreen. Example: card info, then lock, stores card info in
        /// _previousSubForm; UnlockScreen then shows card info again with force. Passing null hides
        /// the current form and leaves the panel empty of any shown form.
        /// </summary>
        public void ShowSubFormInZone(Form newSubForm, bool forceChange = false)
        {
            if (_currentSubForm == newSubForm)
            {
                return;
            }

            if (_currentSubForm == _lockScreenForm && !forceChange)
            {
                return;
            }

            if (newSubForm == _lockScreenForm && _previousSubForm != _currentSubForm)
            {
                _previousSubForm = _currentSubForm;
            }

            if (_currentSubForm != null)
            {
                _currentSubForm.Hide();
            }

            _currentSubForm = newSubForm;
            if (newSubForm == null)
            {
                return;
            }

            // A Form can only be added to another control's Controls after TopLevel is set to
            // false; adding it while still top-level throws.
            newSubForm.TopLevel = false;
            newSubForm.FormBorderStyle = FormBorderStyle.None;
            newSubForm.Dock = DockStyle.Fill;

            // Clear removes the previous form from the panel without disposing it, so it can be
            // shown again later.
            panelSubZone.Controls.Clear();
            panelSubZone.Controls.Add(newSubForm);

            // Card info is re-initialised every time it is shown, not only the first time.
            if (newSubForm == _cardInfoForm)
            {
                _cardInfoForm.Initialize();
            }

            newSubForm.Show();
        }

        /// <summary>
        /// Linear search by mid that skips null entries; returns null when nothing matches or the
        /// list is empty.
        /// </summary>
        public MachineData FindMachineData(int machineNumber)
        {
            foreach (MachineData machine in machines)
            {
                if (machine == null)
                {
                    continue;
                }

                if (machine.mid == machineNumber)
                {
                    return machine;
                }
            }

            return null;
        }

        /// <summary>
        /// Expects a flat JSON object whose values are all strings; list fields such as cards, log,
        /// machines or settlement therefore arrive as JSON text inside a string and are
        /// deserialized a second time. Messages missing "ID" or "error", or with a non-integer
        /// error, are dropped without notice. Any exception, such as KeyNotFoundException for an
        /// absent field or a JSON parse error, ends handling of that message silently.
        /// </summary>
        private void ParseMessage(string message)
        {
            try
            {
                var connInfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);

                if (connInfo == null)
                {
                    return;
                }

                if (!connInfo.ContainsKey("ID"))
                {
                    return;
                }

                if (!connInfo.ContainsKey("error"))
                {
                    return;
                }

                string cmd = connInfo["ID"].ToString();
                Debug.WriteLine(string.Format("cmd : {0}", cmd));
                int error = -1;
                if (!int.TryParse(connInfo["error"].ToString(), out error))
                {
                    return;
                }

                switch (cmd)
                {
                    // error 0 confirms the change; otherwise the server's err_msg is shown if
                    // present, or a fixed message.
                    case "MANAGER_CHANGE_PASSWORD":
                        {
                            if (error == 0)
                            {
                                MessageBox.Show("비밀번호가 변경되었습니다.", "비밀번호 변경", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("비밀번호 변경에 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // On success idx must be between 1 and 9999; an unparseable idx stays 0 and
                    // shows the failure box. The card is passed to the card info form only if it
                    // is still on screen; otherwise the reply is dropped.
                    case "QUERY_CARD":
                        {
                            Trace.WriteLine("Recv2 QUERY_CARD time: " + System.DateTime.Now.ToString());
                            if (error == 0)
                            {
                                int id = 0;
                                int.TryParse(connInfo["idx"].ToString(), out id);
                                string cardInfo = connInfo["card"].ToString();
                                int creditValue = 0;
                                int.TryParse(connInfo["credit"].ToString(), out creditValue);

                                if (id > 0 && id < 10000)
                                {
                                    if (_currentSubForm == _cardInfoForm)
                                    {
                                        _cardInfoForm.SetChargedCard(id, cardInfo, creditValue);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("카드 조회를 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("카드 조회를 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // Same flow as QUERY_CARD, but the credit handed to the form is read from the
                    // "value" field instead of "credit".
                    case "RESET_CARD":
                        {
                            if (error == 0)
                            {
                                int id = 0;
                                int.TryParse(connInfo["idx"].ToString(), out id);
                                string cardInfo = connInfo["card"].ToString();
                                int creditValue = 0;
                                int.TryParse(connInfo["value"].ToString(), out creditValue);

                                if (id > 0 && id < 10000)
                                {
                                    if (_currentSubForm == _cardInfoForm)
                                    {
                                        _cardInfoForm.SetChargedCard(id, cardInfo, creditValue);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("잔액 리셋을 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("잔액 리셋을 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // Same flow as RESET_CARD, with the amount also taken from "value".
                    case "CHARGE_TO_CARD":
                        {
                            if (error == 0)
                            {
                                int id = 0;
                                int.TryParse(connInfo["idx"].ToString(), out id);
                                string cardInfo = connInfo["card"].ToString();
                                int creditValue = 0;
                                int.TryParse(connInfo["value"].ToString(), out creditValue);

                                if (id > 0 && id < 10000)
                                {
                                    if (_currentSubForm == _cardInfoForm)
                                    {
                                        _cardInfoForm.SetChargedCard(id, cardInfo, creditValue);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("충전을 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("충전을 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // Any positive idx counts as success, and the form receives the next index;
                    // for example idx 41 becomes SetCardIndex(42), and only while the register
                    // form is current. Failures are written into the register form's description
                    // text instead of a message box, whether or not that form is showing.
                    case "REGISTER_CARD":
                        {
                            if (error == 0)
                            {
                                int id = 0;
                                int.TryParse(connInfo["idx"].ToString(), out id);
                                string cardInfo = connInfo["card"].ToString();

                                if (id > 0)
                                {
                                    if (_currentSubForm == _registerCardForm)
                                    {
                                        _registerCardForm.SetCardIndex(id + 1);
                                    }
                                }
                                else
                                {
                                    _registerCardForm.SetDesc("카드 등록을 실패했습니다.");
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    string szErrorMessage = connInfo["err_msg"].ToString();
                                    _registerCardForm.SetDesc(szErrorMessage);
                                }
                                else
                                {
                                    _registerCardForm.SetDesc("카드 등록을 실패했습니다.");
                                }
                            }
                        }
                        break;
                    // The parsed list is applied only while the card list form is current; a reply
                    // that arrives after the user moved on is ignored.
                    case "LIST_CARD":
                        {
                            if (error == 0)
                            {
                                var infos = JsonConvert.DeserializeObject<List<CardData>>(connInfo["cards"]);

                                if (_currentSubForm == _listCardForm)
                                {
                                    _listCardForm.UpdateListCard(infos);
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("카드 리스트를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // History opens in its own window rather than in the panel. A card_idx that is
                    // not a number leaves the switch without any message; a closed and disposed
                    // window is rebuilt and made visible before it is filled.
                    case "CARD_HISTORY_v2":
                        {
                            if (error == 0)
                            {
                                int card_idx = 0;
                                if (!int.TryParse(connInfo["card_idx"], out card_idx))
                                {
                                    break;
                                }

                                var infos = JsonConvert.DeserializeObject<List<CardHistory>>(connInfo["log"]);

                                if (_cardHistoryForm == null || _cardHistoryForm.IsDisposed)
                                {
                                    _cardHistoryForm = new CardHistoryForm();
                                }

                                if (!_cardHistoryForm.Visible)
                                {
                                    _cardHistoryForm.Visible = true;
                                }

                                _cardHistoryForm.UpdateHistory(card_idx, infos);
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("카드 히스토리를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // Replaces the whole machines list and stamps each entry with the local time
                    // of receipt in syncLocalTime.
                    case "LIST_MACHINE":
                        {
                            if (error == 0)
                            {
                                machines = JsonConvert.DeserializeObject<List<MachineData>>(connInfo["machines"]);
                                foreach (var machine in machines)
                                {
                                    machine.syncLocalTime = System.DateTime.Now;
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("카드 리스트를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // A mid that is not a number leaves the switch silently. The history is handed
                    // to the machine list form, which is rebuilt if disposed, whether or not it is
                    // currently shown.
                    case "MACHINE_HISTORY_v2":
                        {
                            if (error == 0)
                            {
                                int mid = 0;
                                if (!int.TryParse(connInfo["mid"], out mid))
                                {
                                    break;
                                }

                                var infos = JsonConvert.DeserializeObject<List<MachineHistory>>(connInfo["log"]);

                                if (_listMachineForm == null || _listMachineForm.IsDisposed)
                                {
                                    _listMachineForm = new UC_ListMachineForm(this);
                                }
                                _listMachineForm.UpdateHistory(mid, infos);
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("카드 히스토리를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // settlement, delete and total_withdraw must all be present or the reply is
                    // ignored. Both totals use int.Parse, so a missing or non-numeric total_charge
                    // or total_withdraw throws and the outer catch drops the reply before the form
                    // is updated.
                    case "DAILY_SETTLEMENT":
                        {
                            if (error == 0)
                            {
                                if (connInfo.ContainsKey("settlement") == false || connInfo.ContainsKey("delete") == false || connInfo.ContainsKey("total_withdraw") == false)
                                {
                                    break;
                                }

                                var infos = JsonConvert.DeserializeObject<List<SettlementItem>>(connInfo["settlement"]);
                                var deleteInfos = JsonConvert.DeserializeObject<List<DeleteItem>>(connInfo["delete"]);
                                int total_withdraw = int.Parse(connInfo["total_withdraw"]);
                                int total_charge = int.Parse(connInfo["total_charge"]);

                                if (_settlementForm == null || _settlementForm.IsDisposed)
                                {
                                    _settlementForm = new UC_SettlementForm();
                                }
                                _settlementForm.UpdateSettlement(infos, deleteInfos, total_withdraw, total_charge);
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("정산 정보를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                    // Refreshes the settlement form with the returned rows, no delete rows and
                    // zero totals; a reply without "data" changes nothing.
                    case "CLEAR_DAILY_SETTLEMENT":
                        {
                            if (error == 0)
                            {
                                if (connInfo.ContainsKey("data"))
                                {
                                    var infos = JsonConvert.DeserializeObject<List<SettlementItem>>(connInfo["data"]);
                                    if (_settlementForm == null || _settlementForm.IsDisposed)
                                    {
                                        _settlementForm = new UC_SettlementForm();
                                    }
                                    _settlementForm.UpdateSettlement(infos, null, 0, 0);
                                }
                            }
                            else
                            {
                                if (connInfo.ContainsKey("err_msg"))
                                {
                                    MessageBox.Show(connInfo["err_msg"].ToString(), "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    MessageBox.Show("정산 정보를 가져오는데 실패했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs on the UI thread at the Windows Forms timer's default 100 ms, since the designer
        /// sets no Interval. The sub-form updates above the guard run on every tick, even
        /// re-entrant ones; the machine list form is updated only while visible.
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_cardInfoForm != null && _cardInfoForm.IsDisposed == false)
            {
                _cardInfoForm.TimerUpdate();
            }
            if (_registerCardForm != null && _registerCardForm.IsDisposed == false)
            {
                _registerCardForm.TimerUpdate();
            }
            if (_listMachineForm != null && _listMachineForm.IsDisposed == false)
            {
                if (_listMachineForm.Visible == true)
                {
                    _listMachineForm.TimerUpdate();
                }
            }

            // A tick that fires inside a MessageBox opened by an earlier tick stops here, so the
            // queue is not read and a second disconnect box is not stacked.
            if (_processingTimerUpdate == true)
            {
                return;
            }

            _processingTimerUpdate = true;
            try
            {
                // A lost server connection ends the program after the user acknowledges the box.
                if (Singleton<WebSocketManager>.Instance.IsConnected == false)
                {
                    MessageBox.Show("서버와 연결이 종료되었습니다.", "연결 끊김", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
                else
                {
                    // At most one queued message is handled per tick, so a backlog drains at one
                    // message per tick.
                    string buffer;
                    if (Singleton<ConcurrentQueue<string>>.Instance.TryDequeue(out buffer))
                    {
                        ParseMessage(buffer);
                    }

                    // An empty or null result means no card was read. On card info a positive
                    // ChargingMoney sends a charge for that amount, otherwise a balance query; on
                    // the register form the card goes to TouchCard; on any other screen the read
                    // is discarded. Each read still counts as activity for the idle timer.
                    string serialBuf = Singleton<RFReader>.Instance.Dequeue();
                    if (!string.IsNullOrEmpty(serialBuf))
                    {
                        if (_currentSubForm == _cardInfoForm)
                        {
                            if (_cardInfoForm.ChargingMoney > 0)
                                Singleton<WebSocketManager>.Instance.SendChargeToCard(serialBuf, _cardInfoForm.ChargingMoney);
                            else
                                Singleton<WebSocketManager>.Instance.SendQueryCard(serialBuf);
                        }
                        else if (_currentSubForm == _registerCardForm)
                        {
                            _registerCardForm.TouchCard(serialBuf);
                        }

                        ResetIdleTimer();
                    }

                    if (_prevSendPingTick > 0)
                    {
                        // The machine list is asked for again at most once per 10 seconds, and
                        // only while the machine list form is visible. The first tick only
                        // records the starting time.
                        long elapsed = System.DateTime.Now.Ticks - _prevSendPingTick;
                        if (elapsed >= TimeSpan.TicksPerSecond * 10)
                        {
                            if (_listMachineForm.Visible == true)
                            {
                                Singleton<WebSocketManager>.Instance.SendListMachine();
                                Thread.Sleep(50);
                            }
                            // The timestamp moves forward even when the list form is hidden, so
                            // after it becomes visible the first request goes out within about 10
                            // seconds rather than at once.
                            _prevSendPingTick = System.DateTime.Now.Ticks;
                        }
                    }
                    else
                    {
                        _prevSendPingTick = System.DateTime.Now.Ticks;
                    }
                }
            }
            catch (Exception ec)
            {
                Trace.WriteLine(ec.Message);
            }
            finally
            {
                _processingTimerUpdate = false;
            }
        }

        /// <summary>
        /// No lock check is needed here, because ShowSubFormInZone ignores the switch while the
        /// lock screen is current.
        /// </summary>
        private void buttonCardInfo_Click(object sender, EventArgs e)
        {
            ShowSubFormInZone(_cardInfoForm);
        }

        private void buttonRegisterCard_Click(object sender, EventArgs e)
        {
            ShowSubFormInZone(_registerCardForm);
        }

        /// <summary>
        /// The list request is sent right after the switch; the LIST_CARD reply fills the form only
        /// if it is still current when it arrives.
        /// </summary>
        private void buttonListCard_Click(object sender, EventArgs e)
        {
            ShowSubFormInZone(_listCardForm);
            UniLib.Singleton<WebSocketManager>.Instance.SendListCard(0);
        }

        private void buttonListMachine_Click(object sender, EventArgs e)
        {
            ShowSubFormInZone(_listMachineForm);
        }

        /// <summary>
        /// Does nothing while locked; otherwise the reboot command is sent to the server only after
        /// a Yes confirmation.
        /// </summary>
        private void buttonRebootAllPC_Click(object sender, EventArgs e)
        {
            if (_currentSubForm == _lockScreenForm)
            {
                return;
            }

            var result = MessageBox.Show(this, "전체 PC를 재부팅하시겠습니까?", "전체 PC 재부팅", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                Singleton<WebSocketManager>.Instance.SendRebootAllPC();
            }
        }

        /// <summary>
        /// Same pattern as reboot: ignored while locked and sent only after confirmation.
        /// </summary>
        private void buttonShutdownAllPC_Click(object sender, EventArgs e)
        {
            if (_currentSubForm == _lockScreenForm)
            {
                return;
            }

            var result = MessageBox.Show(this, "전체 PC를 종료하시겠습니까?", "전체 PC 종료", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                Singleton<WebSocketManager>.Instance.SendShutdownAllPC();
            }
        }

        private void buttonSettlement_Click(object sender, EventArgs e)
        {
            ShowSubFormInZone(_settlementForm);
        }

        /// <summary>
        /// Sends the current user level with both passwords; the outcome is reported later when the
        /// MANAGER_CHANGE_PASSWORD reply reaches ParseMessage.
        /// </summary>
        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            if (_currentSubForm == _lockScreenForm)
            {
                return;
            }

            using (var dlg = new ChangePasswordForm())
            {
                var result = dlg.ShowDialog(this);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string szCurrentPassword = dlg.CurrentPassword;
                    string szNewPassword = dlg.NewPassword;

                    Singleton<WebSocketManager>.Instance.SendManagerChangePassword(this.level, szCurrentPassword, szNewPassword);
                }
            }
        }

        /// <summary>
        /// After OK, compares the RF-COMPort registry value with the port in use before the dialog,
        /// reopens the reader only when it changed, then reloads the idle timeout from the
        /// registry.
        /// </summary>
        private void buttonSetting_Click(object sender, EventArgs e)
        {
            if (_currentSubForm == _lockScreenForm)
            {
                return;
            }

            using (var dlg = new SerialPortSettingForm())
            {
                string szCom = SerialRF.ComPort;

                var result = dlg.ShowDialog(this);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string szCurrentCom = UniLib.Singleton<UniLib.RegistryManager>.Instance.GetString("RF-COMPort", "COM3");

                    if (szCurrentCom != szCom)
                    {
                        //stop serial thread
                        if (SerialRF != null)
                        {
                            SerialRF.StopSerialThread();
                        }
                  
                        // The new port name must be set before OpenSerialPort, which opens
                        // whatever ComPort holds.
                        SerialRF.ComPort = szCurrentCom;
                        SerialRF.OpenSerialPort();
                    }

                    _idleTimeoutMinutes = UniLib.Singleton<RegistryManager>.Instance.GetInt("IdleTimeoutMinutes", IdleTimeoutMinutes);
                    // Same conversion as the constructor; for example 10 minutes gives 600000 ms,
                    // and 0 or less stores the placeholder of 1.
                    if (_idleTimeoutMinutes > 0)
                    {
                        idleTimer.Interval = _idleTimeoutMinutes * 60 * 1000;
                        idleTimer.Start();
                    }
                    else
                    {
                        idleTimer.Interval = 1;
                    }
                    // Restarts the countdown from the new interval, or keeps the timer stopped
                    // when the placeholder of 1 was stored.
                    ResetIdleTimer();
                }
            }
        }
    }
}
