/*
 * Dialog for choosing the serial port of the RF reader and the idle lock time in minutes, both
 * kept in the registry under "RF-COMPort" and "IdleTimeoutMinutes". The constructor fills the port
 * list from SerialPort.GetPortNames and loads the saved values. Save writes both values and closes
 * the dialog with DialogResult.OK. Cancel closes it with DialogResult.Cancel and writes nothing.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
    public partial class SerialPortSettingForm : Form
    {
        public SerialPortSettingForm()
        {
            InitializeComponent();
            FontManager.ApplyGlobalFont(this);

            LoadAvailablePorts();
        }

        /// <summary>
        /// The saved port, "COM3" if none is stored, is preselected only when it is among the ports
        /// present now. Otherwise the first listed port is chosen. If the machine reports no ports,
        /// nothing is selected.
        /// </summary>
        private void LoadAvailablePorts()
        {
            try
            {
                comboBoxPorts.Items.Clear();

                string[] portNames = SerialPort.GetPortNames();
                comboBoxPorts.Items.AddRange(portNames);

                string savedPort = RegistryManager.Instance.GetString("RF-COMPort", "COM3");
                if (comboBoxPorts.Items.Contains(savedPort))
                {
                    comboBoxPorts.SelectedItem = savedPort;
                }
                else if (comboBoxPorts.Items.Count > 0)
                {
                    comboBoxPorts.SelectedIndex = 0;
                }

                // Minimum and Maximum are set before Value, so the 0–60 range applies. A stored
                // value outside that range throws in the Value setter, and the catch below reports
                // it with the port-list message.
                int savedIdleTimeout = RegistryManager.Instance.GetInt("IdleTimeoutMinutes", MainForm.IdleTimeoutMinutes);
                numericIdleTimeoutMinutes.Minimum = 0;
                numericIdleTimeoutMinutes.Maximum = 60;
                numericIdleTimeoutMinutes.Value = savedIdleTimeout;
            }
            catch (Exception ex)
            {
                MessageBox.Show("포트 목록을 가져오는 중 오류 발생: " + ex.Message, "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With no port selected, nothing is saved and the dialog stays open.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (comboBoxPorts.SelectedItem == null)
            {
                MessageBox.Show("설정할 COM 포트를 선택해주세요.", "알림", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string selectedPort = comboBoxPorts.SelectedItem.ToString();

            try
            {
                int idleTimeoutMinutes = (int)numericIdleTimeoutMinutes.Value;
                // The port is written before the timeout, so if the second write throws, the new
                // port stays stored while the dialog stays open.
                RegistryManager.Instance.SetString("RF-COMPort", selectedPort);
                RegistryManager.Instance.SetInt("IdleTimeoutMinutes", idleTimeoutMinutes);

                MessageBox.Show(string.Format("잠금 시간은 {0}분으로 RF 리더기 포트가 {1}로 설정되었습니다.", idleTimeoutMinutes, selectedPort), "설정 완료", MessageBoxButtons.OK, MessageBoxIcon.Information);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("설정 저장 실패: " + ex.Message, "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
