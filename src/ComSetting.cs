using System;
using System.IO.Ports;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BT60Setting
{
    public partial class ComSetting : Form
    {
        public ComSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the COM ports. SERIALCOMM maps each device to its port name, and a device whose
        /// name contains "BthModem" is a Bluetooth link. Where the key is absent no port is one.
        /// </summary>
        private void ComSetting_Load(object sender, EventArgs e)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM");
            foreach (string portName in SerialPort.GetPortNames())
            {
                bool fBlue = false;
                if (key != null)
                {
                    foreach (string device in key.GetValueNames())
                    {
                        if (device.Contains("BthModem") && portName.Equals(key.GetValue(device)))
                        {
                            fBlue = true;
                        }
                    }
                }
                Cmb_COMPort.Items.Add(new MyComboBoxItem(portName, fBlue));
            }
            if (Cmb_COMPort.Items.Count > 0)
            {
                Cmb_COMPort.SelectedIndex = 0;
            }
            Btn_Connect.Enabled = (Cmb_COMPort.Items.Count > 0);

            // The lists keep the order of the settings window's lists, whose indices are passed on.
            Cmb_BaudRate.SelectedIndex = 3;
            Cmb_DataBits.SelectedIndex = 0;
            Cmb_Parity.SelectedIndex = 0;
            Cmb_StopBits.SelectedIndex = 0;
            Cmb_HandShake.SelectedIndex = 0;
        }

        /// <summary>
        /// Opens the settings window on the chosen port. Its Load opens the port and reads the
        /// settings with progress on Prg_Bar.
        /// </summary>
        private void Btn_Connect_Click(object sender, EventArgs e)
        {
            BT60Setting setForm = new BT60Setting();
            setForm.ComForm = this;
            setForm.mComNo = Cmb_COMPort.SelectedItem.ToString();
            setForm.mBaudRate = (byte)Cmb_BaudRate.SelectedIndex;
            setForm.mDataBits = (byte)Cmb_DataBits.SelectedIndex;
            setForm.mParity = (byte)Cmb_Parity.SelectedIndex;
            setForm.mStopBits = (byte)Cmb_StopBits.SelectedIndex;
            setForm.mHandShake = (byte)Cmb_HandShake.SelectedIndex;
            setForm.chkBaudRate = Chk_BaudRate.Checked;
            setForm.Show();
        }

        private delegate void SetProgCallback(ProgressBar Prg, int value);
        public void SetProg(ProgressBar Prg, int value)
        {
            if (Prg.InvokeRequired)
            {
                SetProgCallback d = new SetProgCallback(SetProg);
                this.BeginInvoke(d, new object[] { Prg, value });
            }
            else
            {
                Prg.Value = value;
            }
        }
    }
}
