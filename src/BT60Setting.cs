/*
 * Configures a serial Bluetooth device through its command mode from this form. It opens the port
 * with the stored line settings, sends "$$$", reads each setting into the controls, writes the
 * user's changes back, and sends a reboot command when the session ends. Every command goes
 * through fnc_Write on the UI thread, which puts a tag in fSend, writes the command and blocks on
 * hEvent. SerialPort_DataReceived, raised on a serial-port worker thread, collects the reply,
 * parses it according to fSend, records the outcome in fRecv and sets hEvent. Control updates from
 * that thread are posted with BeginInvoke. The m* fields hold the device's last known values, and
 * the change handlers compare the controls with them to decide whether Set is enabled.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

namespace BT60Setting
{
    public partial class BT60Setting : Form
    {
        /// <summary>
        /// Outcome of the last reply. SerialPort_DataReceived writes it into fRecv and fnc_Write
        /// reads it once hEvent is signalled. Every parse starts from Recv_NG, and only a
        /// recognised answer turns it into Recv_OK.
        /// </summary>
        public const byte Recv_OK = 0;
        public const byte Recv_NG = 1;

        /// <summary>
        /// Tags for the command in flight. Callers store one in fSend before calling fnc_Write, and
        /// SerialPort_DataReceived switches on it to choose how to read the reply. Several
        /// different commands (SA,0, S~,6, SM,6) are sent under Send_SetMode, because their replies
        /// are all checked the same way, as "AOK\r\n".
        /// </summary>
        public const byte Send_CmdModeStart = 0;
        public const byte Send_CmdModeStop = 1;
        /// <summary>
        /// The combined-listing tag. fnc_Write waits for it with no timeout, the receive loop may
        /// stop after 11 line feeds, and the reply is searched for labelled fields such as "BTA="
        /// and "Parity=" instead of being read as one line.
        /// </summary>
        public const byte Send_GetSetting = 2;
        public const byte Send_GetBluetoothAdrs = 3;
        public const byte Send_GetMode = 4;
        public const byte Send_GetBaudRate = 5;
        public const byte Send_GetDataBits = 6;
        public const byte Send_GetParity = 7;
        /// <summary>
        /// Along with Send_GetSetting, the only tag that fnc_Write waits for without a timeout. It
        /// is also one of the two tags for which an error reply "?\r\n" still releases the wait.
        /// </summary>
        public const byte Send_GetStopBits = 8;
        public const byte Send_GetBluetoothAdrs_Master = 9;
        public const byte Send_SetMode = 10;
        public const byte Send_SetBaudRate = 11;
        public const byte Send_SetDataBits = 12;
        public const byte Send_SetParity = 13;
        public const byte Send_SetStopBits = 14;
        public const byte Send_SetBluetoothAdrs_Master = 15;
        /// <summary>
        /// For this tag fnc_Write waits only a fixed time and reports success whatever arrives.
        /// </summary>
        public const byte Send_Reboot = 16;
        public const byte Send_GetFirmVersion = 17;
        public const byte Send_GetDIPSW = 18;
        /// <summary>
        /// For this tag the receive loop tolerates empty polls instead of stopping at the first
        /// one, and the reply is read as a hexadecimal number.
        /// </summary>
        public const byte Send_GetDIPSW2 = 19;
        public const byte Send_GetAuth = 20;
        public const byte Send_SetAuth = 21;
        public const byte Send_GetPINCode = 22;
        public const byte Send_SetPINCode = 23;
        /// <summary>
        /// 255 means no reply is expected. The receive loop then stops at the first bytes it gets,
        /// and no case of the parsing switch matches.
        /// </summary>
        public const byte Send_None = 255;

        /// <summary>
        /// Companion form that supplies the progress bar and the COM port list. GetSetting and
        /// Btn_Mode_Click call into it without a null check. It is closed and cleared wherever this
        /// form ends the session.
        /// </summary>
        public ComSetting ComForm = null;

        /// <summary>
        /// Hand-off between the two threads. fnc_Write resets it before each write and then waits
        /// on it, and each handled reply in SerialPort_DataReceived sets it. It is created in
        /// BT60Setting_Load, so no command can be sent before the form has loaded.
        /// </summary>
        private static ManualResetEvent hEvent = null;
        /// <summary>
        /// Written by the UI thread before each write and read by the receive thread. It must be
        /// set before fnc_Write is called, because fnc_Write also uses it to pick how long to wait.
        /// </summary>
        private byte fSend = 0;
        private byte fRecv = 0;
        /// <summary>
        /// Firmware code taken from the version reply: 477, 615, 630, or 100 for the prefix-matched
        /// reply. It starts at 477 in BT60Setting_Load and keeps its value when no version pattern
        /// matches. It decides whether data bits are read and written, which DIP query is sent, and
        /// which mode commands Btn_Mode_Click uses.
        /// </summary>
        private long fVersion = 0;
        /// <summary>
        /// Becomes true after a successful write in SetSetting or Btn_Mode_Click.
        /// </summary>
        private bool fSetting = false;
        /// <summary>
        /// Filled from the DIP switch reply during GetSetting. When it is true after SerialOpen,
        /// BT60Setting_Load shows the Msg dialog before the form appears.
        /// </summary>
        private bool fDipSw = false;

        /// <summary>
        /// Port name that SerialOpen assigns to SerialPort.PortName. It has to be set before the
        /// form loads.
        /// </summary>
        public string mComNo;
        public bool chkBaudRate = false;

        /// <summary>
        /// Stored line settings, kept as combo indexes. Before loading, they tell SerialOpen how to
        /// configure the port. After each accepted write, SetSetting replaces the field with the
        /// index just sent, and the change handlers treat a control as unchanged while its index
        /// equals the field. mStopBits is also overwritten by the stop-bit query reply.
        /// </summary>
        public byte mBaudRate = 0;
        public byte mDataBits = 0;
        public byte mParity = 0;
        public byte mStopBits = 0;
        /// <summary>
        /// 0 selects no handshake and 1 selects RTS. Any other value leaves the port's handshake as
        /// it is.
        /// </summary>
        public byte mHandShake = 0;
        /// <summary>
        /// Last known remote address, filled from the query replies (the unset marker becomes an
        /// empty string). It is compared as text with the address box.
        /// </summary>
        public string mBluetoothAdrs_Master;
        /// <summary>
        /// 0 for slave and 1 for master, matching the Cmb_BT62Mode indexes. The mode reply sets it
        /// to 1 for both "Auto" and "Pair".
        /// </summary>
        public byte mBT62Mode = 0;
        /// <summary>
        /// Becomes true only after SetSetting has completed every write in its sequence.
        /// </summary>
        public bool fSetFinish = false;

        /// <summary>
        /// Authentication as a Cmb_Auth index. Indexes 0 and 1 correspond to device values 0 and 1,
        /// and index 2 corresponds to device value 4, both in the query parse and in the SA
        /// command.
        /// </summary>
        public byte mAuth = 0;
        /// <summary>
        /// Last PIN read from or written to the device. It takes part in change detection only
        /// while Cmb_Auth index 2 is selected.
        /// </summary>
        public string mPINCode;

        /// <summary>
        /// Starts true on every load and is cleared only when the version reply carries "1.00" or
        /// "1.01". While it is true, authentication and PIN are read, written and included in every
        /// change comparison.
        /// </summary>
        private bool fFW102 = true;

        public BT60Setting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Configures SerialPort from the stored fields, opens it, enters command mode, and then
        /// reads all settings through GetSetting. The loop makes up to five attempts. Any exception
        /// counts as one failure, waits a second and shows its message. A pass that gets through
        /// Open sets LoopCount to 10, which leaves the loop whether or not command mode was
        /// reached.
        /// </summary>
        private void SerialOpen()
        {
            byte LoopCount = 0;
            do
            {
                try
                {
                    // mBaudRate holds a combo index 0-9. When chkBaudRate is set, the port opens
                    // at 9600 regardless of the stored index.
                    if (chkBaudRate == false)
                    {
                        // Index-to-rate table matching the Cmb_BaudRate items added in
                        // BT60Setting_Load. For example, index 3 gives 9600 and index 8 gives
                        // 115200. An index above 9 leaves the port's current rate in place.
                        if (mBaudRate == 0)
                        {
                            SerialPort.BaudRate = 1200;
                        }
                        else if (mBaudRate == 1)
                        {
                            SerialPort.BaudRate = 2400;
                        }
                        else if (mBaudRate == 2)
                        {
                            SerialPort.BaudRate = 4800;
                        }
                        else if (mBaudRate == 3)
                        {
                            SerialPort.BaudRate = 9600;
                        }
                        else if (mBaudRate == 4)
                        {
                            SerialPort.BaudRate = 19200;
                        }
                        else if (mBaudRate == 5)
                        {
                            SerialPort.BaudRate = 28800;
                        }
                        else if (mBaudRate == 6)
                        {
                            SerialPort.BaudRate = 38400;
                        }
                        else if (mBaudRate == 7)
                        {
                            SerialPort.BaudRate = 57600;
                        }
                        else if (mBaudRate == 8)
                        {
                            SerialPort.BaudRate = 115200;
                        }
                        else if (mBaudRate == 9)
                        {
                            SerialPort.BaudRate = 230400;
                        }
                    }
                    else
                    {
                        SerialPort.BaudRate = 9600;
                    }

                    // Index 0 means 8 data bits and any other value means 7. Parity and stop bits
                    // below follow the same order as their combo lists (none/even/odd, one/two);
                    // any parity value above 1 selects odd.
                    if (mDataBits == 0)
                    {
                        SerialPort.DataBits = 8;
                    }
                    else
                    {
                        SerialPort.DataBits = 7;
                    }
                    if (mParity == 0)
                    {
                        SerialPort.Parity = Parity.None;
                    }
                    else if (mParity == 1)
                    {
                        SerialPort.Parity = Parity.Even;
                    }
                    else
                    {
                        SerialPort.Parity = Parity.Odd;
                    }

                    if (mStopBits == 0)
                    {
                        SerialPort.StopBits = StopBits.One;
                    }
                    else
                    {
                        SerialPort.StopBits = StopBits.Two;
                    }

                    if (mHandShake == 0)
                    {
                        SerialPort.Handshake = Handshake.None;
                    }
                    else if (mHandShake == 1)
                    {
                        SerialPort.Handshake = Handshake.RequestToSend;
                    }

                    // With five-second read and write timeouts, a stalled Write throws
                    // TimeoutException. The callers' catch blocks turn it into the timeout message
                    // box.
                    SerialPort.ReadTimeout = 5000;
                    SerialPort.WriteTimeout = 5000;
                    SerialPort.PortName = mComNo;

                    SerialPort.Open();

                    // Leftover bytes are dropped before the first command, so the first reply
                    // parsed is the answer to "$$$".
                    SerialPort.DiscardInBuffer();
                    SerialPort.DiscardOutBuffer();

                    // Enters command mode. The receive side accepts "CMD\r\n" either at the start
                    // of the buffer or later in it.
                    fSend = Send_CmdModeStart;
                    if (fnc_Write("$$$", 3) == true)
                    {
                        // Pauses 500 ms before the query sequence starts. Set is enabled here, but
                        // GetSetting disables it again when it finishes, so afterwards only the
                        // change handlers turn it back on.
                        System.Threading.Thread.Sleep(500);

                        Btn_Set.Enabled = true;
                        GetSetting();
                    }
                    else
                    {
                        // Without a command-mode acknowledgement, no settings are read and Set
                        // stays disabled.
                        Btn_Set.Enabled = false;
                    }
                    // Ends the retry loop after one successful open, even if "$$$" was not
                    // acknowledged.
                    LoopCount = 10;
                }
                catch (Exception err)
                {
                    // Each failure waits one second, shows the error text and then tries again,
                    // until the fifth failure ends the loop.
                    LoopCount += 1;
                    Thread.Sleep(1000);
                    System.Windows.Forms.MessageBox.Show(err.Message, "オープンエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } while (LoopCount < 5);
        }

        /// <summary>
        /// Resets the shared state and creates hEvent. Then it fills each combo in the item order
        /// that all index-based code in this class depends on, and opens the port while the form is
        /// still hidden. Values read from the device reach the controls through BeginInvoke posts
        /// during SerialOpen, so until those posts run the controls keep the defaults chosen here.
        /// </summary>
        private void BT60Setting_Load(object sender, EventArgs e)
        {
            fSend = Send_None;
            fRecv = Recv_NG;
            // Default firmware code until the version reply says otherwise. With 477, the
            // data-bits query and write are included.
            fVersion = 477;
            fSetting = false;
            fDipSw = false;
            // Must exist before SerialOpen, because every fnc_Write resets it and waits on it.
            hEvent = new ManualResetEvent(false);
            this.MaximizeBox = false;
            // The form stays hidden while SerialOpen blocks on replies, and is shown at the end of
            // this method.
            this.Visible = false;

            fSetFinish = false;

            fFW102 = true;

            // Kept hidden. Its selection only drives the mode label and the address visibility in
            // Cmb_Mode_SelectedIndexChanged.
            Cmb_Mode.Items.Add("スレーブ");
            Cmb_Mode.Items.Add("マスター");
            Cmb_Mode.SelectedIndex = 0;
            Cmb_Mode.Hide();

            Cmb_BT62Mode.Items.Add("スレーブ");
            Cmb_BT62Mode.Items.Add("マスター");
            Cmb_BT62Mode.SelectedIndex = 0;

            // Order matters: index n here is index n in SerialOpen's rate table and in
            // SetSetting's SU commands. The default, index 3, is 9600.
            Cmb_BaudRate.Items.Add("1200");
            Cmb_BaudRate.Items.Add("2400");
            Cmb_BaudRate.Items.Add("4800");
            Cmb_BaudRate.Items.Add("9600");
            Cmb_BaudRate.Items.Add("19200");
            Cmb_BaudRate.Items.Add("28800");
            Cmb_BaudRate.Items.Add("38400");
            Cmb_BaudRate.Items.Add("57600");
            Cmb_BaudRate.Items.Add("115200");
            Cmb_BaudRate.Items.Add("230400");
            Cmb_BaudRate.SelectedIndex = 3;

            // Index 0 is 8 bits and index 1 is 7 bits, matching mDataBits and the S7,0 and S7,1
            // commands. The combo is shown and the fixed-value label hidden until the version
            // reply decides otherwise.
            Cmb_DataBits.Items.Add("8");
            Cmb_DataBits.Items.Add("7");
            Cmb_DataBits.SelectedIndex = 0;
            Cmb_DataBits.Show();
            Lbl_DataBits.Hide();

            // Index 0 is none, 1 is even and 2 is odd. This is the same order as SL,N, SL,E and
            // SL,O and as the parity reply parse.
            Cmb_Parity.Items.Add("なし");
            Cmb_Parity.Items.Add("偶数");
            Cmb_Parity.Items.Add("奇数");
            Cmb_Parity.SelectedIndex = 0;

            Cmb_StopBits.Items.Add("1");
            Cmb_StopBits.Items.Add("2");
            Cmb_StopBits.SelectedIndex = 0;

            // Index 2 corresponds to device value 4. The PIN fields stay hidden until index 2 is
            // selected or read back from the device.
            Cmb_Auth.Items.Add("認証なし");
            Cmb_Auth.Items.Add("SSP認証");
            Cmb_Auth.Items.Add("PIN認証");
            Cmb_Auth.SelectedIndex = 0;
            Txt_PINCode.Visible = false;
            Lbl_PINCode.Visible = false;

            try
            {
                // SerialOpen catches its own exceptions inside its loop, so these catch blocks
                // deal with failures around it, such as from the Msg dialog. The dialog is shown
                // modally when the DIP reply set fDipSw.
                SerialOpen();
                if (fDipSw == true)
                {
                    Msg msgForm = new Msg();
                    msgForm.ShowDialog();
                }
            }
            catch (TimeoutException err)
            {
                // On failure Set is disabled and the error text is shown. The form is still made
                // visible below.
                Btn_Set.Enabled = false;
                System.Windows.Forms.MessageBox.Show(err.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception err)
            {
                Btn_Set.Enabled = false;
                System.Windows.Forms.MessageBox.Show(err.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // fnc_Write closes this form when the link is lost, and a closed form is not shown.
            if (this.IsDisposed == false)
            {
                this.Visible = true;
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Sends one command and blocks the UI thread until SerialPort_DataReceived reports on it.
        /// It returns true only for an accepted reply, or for Send_Reboot. fSend must already name
        /// the command, because it selects the wait: none for GetSetting and GetStopBits, 1 or 2 s
        /// for Reboot, 50 s otherwise. DataLength is the number of encoded bytes to write; callers
        /// pass the command's character count, for example 4 for "GB\r\n".
        /// </summary>
        private bool fnc_Write(string strData, int DataLength)
        {
            // Replies are decoded with Shift-JIS as well, so commands and replies use the same
            // encoding.
            Encoding sjisEnc = Encoding.GetEncoding("shift_jis");
            byte[] bytes = sjisEnc.GetBytes(strData);
            // Both buffers are cleared and hEvent is reset before the write, so a signal left by
            // an earlier reply cannot end this wait.
            SerialPort.DiscardInBuffer();
            SerialPort.DiscardOutBuffer();
            hEvent.Reset();

            SerialPort.Write(bytes, 0, DataLength);

            if (fSend == Send_GetSetting
                    || fSend == Send_GetStopBits)
            {
                // Waits with no timeout. Only the receive handler can release it, including
                // through its error-reply and exception paths.
                hEvent.WaitOne();

            }
            else if (fSend == Send_Reboot)
            {
                // Reboot success is not checked. After the wait (1 s at 1200 or 2400 baud, 2 s
                // otherwise) and a 100 ms pause, this branch returns true whether or not "Reboot"
                // came back.
                if (SerialPort.BaudRate == 1200 || SerialPort.BaudRate == 2400)
                {
                    hEvent.WaitOne(1000);
                    System.Threading.Thread.Sleep(100);
                    return true;
                }
                else
                {
                    hEvent.WaitOne(2000);
                    System.Threading.Thread.Sleep(100);
                    return true;
                }
            }
            else
            {

                // 50-second limit for all other commands. A timeout is treated as a lost link and
                // closes both forms, so callers must stop their sequence as soon as false comes
                // back.
                if (hEvent.WaitOne(50000) == false)
                {
                    // Send_None makes any late bytes end the receive loop at once without
                    // matching a command case.
                    fSend = Send_None;
                    string sMessage;
                    sMessage = string.Format("通信が切断されました。\r\n電波状況を確認してください。");
                    System.Windows.Forms.MessageBox.Show(sMessage, "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    if (ComForm != null)
                    {
                        ComForm.Close();
                    }
                    ComForm = null;
                    Close();

                    return false;
                }
            }

            // An NG reply puts the numeric fSend tag in the error text and returns false without
            // closing anything. For example, a rejected baud-rate write shows 11.
            if (fRecv == Recv_NG)
            {
                string sMessage;
                sMessage = string.Format("受信データエラー({0:D})", fSend);
                System.Windows.Forms.MessageBox.Show(sMessage, "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            else
            {
                // A 100 ms pause follows every accepted reply before the caller can send its next
                // command.
                System.Threading.Thread.Sleep(100);
                return true;
            }

        }


        /// <summary>
        /// Reads the device's settings one at a time in a fixed order, moving ComForm's progress
        /// bar in steps of 12 (0, 12, ... 96, then its maximum). SerialPort_DataReceived applies
        /// each reply to the controls and fields. The first false from fnc_Write breaks out of the
        /// single-pass do/while and skips the remaining queries. ComForm must be set, because
        /// SetProg is called on it first.
        /// </summary>
        public void GetSetting()
        {
            do
            {
                try
                {
                    ComForm.SetProg(ComForm.Prg_Bar, 0);
                    fSend = Send_GetFirmVersion;
                    // The version reply comes first because it sets fVersion and fFW102, and those
                    // decide which later queries are sent.
                    if (fnc_Write("V,\r\n", 4) == false) break;


                    ComForm.SetProg(ComForm.Prg_Bar, 12);
                    fSend = Send_GetBluetoothAdrs;
                    if (fnc_Write("GB\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 24);
                    fSend = Send_GetMode;
                    if (fnc_Write("GM\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 36);
                    fSend = Send_GetBaudRate;
                    if (fnc_Write("GU\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 48);
                    // Data bits are queried only for codes 477 and 100. For 615 and 630 the
                    // version reply has already disabled the combo and shown a fixed "8".
                    if (fVersion == 477 || fVersion == 100)
                    {
                        fSend = Send_GetDataBits;
                        if (fnc_Write("G7\r\n", 4) == false) break;
                    }

                    ComForm.SetProg(ComForm.Prg_Bar, 60);
                    fSend = Send_GetParity;
                    if (fnc_Write("GL\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 72);
                    // fnc_Write waits for this reply with no timeout. A reply other than "0" or
                    // "100" leaves fRecv NG, which ends the sequence with an error box.
                    fSend = Send_GetStopBits;
                    if (fnc_Write("GQ\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 84);
                    fSend = Send_GetBluetoothAdrs_Master;
                    if (fnc_Write("GR\r\n", 4) == false) break;

                    ComForm.SetProg(ComForm.Prg_Bar, 96);
                    // Code 100 uses the "B" query, whose reply is a hexadecimal number. Every
                    // other code uses "&" and looks for "4=ON" or "4=OFF". Both commands are three
                    // characters long.
                    if (fVersion == 100)
                    {
                        fSend = Send_GetDIPSW2;
                        if (fnc_Write("B\r\n", 3) == false) break;
                    }
                    else
                    {
                        fSend = Send_GetDIPSW;
                        if (fnc_Write("&\r\n", 3) == false) break;
                    }

                    ComForm.SetProg(ComForm.Prg_Bar, ComForm.Prg_Bar.Maximum);

                    // The authentication controls are hidden first and shown again only while
                    // fFW102 is true. The PIN fields are revealed by the authentication reply
                    // itself when it reports PIN mode.
                    Lbl_Auth.Visible = false;
                    Cmb_Auth.Visible = false;
                    if (fFW102 == true)
                    {
                        Lbl_Auth.Visible = true;
                        Cmb_Auth.Visible = true;
                        fSend = Send_GetAuth;
                        if (fnc_Write("GA\r\n", 4) == false) break;

                        fSend = Send_GetPINCode;
                        if (fnc_Write("GP\r\n", 4) == false) break;
                    }



                }
                catch (TimeoutException err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The loop body runs once. This break, or one of the earlier breaks, always leaves
                // it.
                break;
            } while (true);
            // Set starts out disabled after loading. The change handlers enable it once a control
            // differs from the stored values.
            Btn_Set.Enabled = false;
        }

        /// <summary>
        /// Writes the settings from the controls to the device in this order: baud rate, data bits
        /// (codes 477 and 100), parity, stop bits, authentication and PIN (when fFW102), remote
        /// address, then mode. Each accepted write copies the combo index into its m* field at
        /// once. A rejected write restores that combo from the field and stops, so fields written
        /// before the failure stay changed on the device and in memory. After the last write it
        /// confirms and calls Btn_Exit_Click.
        /// </summary>
        private void SetSetting(Object sender, EventArgs e)
        {
            // Checked before anything is sent. With code 477, the combination of 7 data bits
            // (index 1), no parity (index 0) and 1 stop bit (index 0) is refused.
            if (fVersion == 477 && Cmb_DataBits.SelectedIndex == 1 && Cmb_Parity.SelectedIndex == 0 && Cmb_StopBits.SelectedIndex == 0)
            {
                System.Windows.Forms.MessageBox.Show("ファームウェアVer4.77では\n[データビット:7][パリティ:なし][ストップビット:1]\nの組み合わせはご使用いただけません。", "設定エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            do
            {
                try
                {
                    bool fWriteOk = false;

                    fSend = Send_SetBaudRate;
                    // The argument is the first two digits of the chosen rate. For example, index
                    // 4 (19200) sends "SU,19" and index 8 (115200) sends "SU,11". Every one of
                    // these commands is 7 characters.
                    switch (Cmb_BaudRate.SelectedIndex)
                    {
                        case 0:
                            fWriteOk = fnc_Write("SU,12\r\n", 7);
                            break;
                        case 1:
                            fWriteOk = fnc_Write("SU,24\r\n", 7);
                            break;
                        case 2:
                            fWriteOk = fnc_Write("SU,48\r\n", 7);
                            break;
                        case 3:
                            fWriteOk = fnc_Write("SU,96\r\n", 7);
                            break;
                        case 4:
                            fWriteOk = fnc_Write("SU,19\r\n", 7);
                            break;
                        case 5:
                            fWriteOk = fnc_Write("SU,28\r\n", 7);
                            break;
                        case 6:
                            fWriteOk = fnc_Write("SU,38\r\n", 7);
                            break;
                        case 7:
                            fWriteOk = fnc_Write("SU,57\r\n", 7);
                            break;
                        case 8:
                            fWriteOk = fnc_Write("SU,11\r\n", 7);
                            break;
                        case 9:
                            fWriteOk = fnc_Write("SU,23\r\n", 7);
                            break;
                    }
                    // fWriteOk stays false when the index matches no case, so an unselected combo
                    // is handled like a rejected write.
                    if (fWriteOk == false)
                    {
                        Cmb_BaudRate.SelectedIndex = mBaudRate;
                        break;
                    }
                    // Stored only after the write is accepted, so from now on change detection
                    // counts the baud rate as unchanged.
                    mBaudRate = (byte)Cmb_BaudRate.SelectedIndex;

                    if (fVersion == 477 || fVersion == 100)
                    {
                        fWriteOk = false;
                        fSend = Send_SetDataBits;
                        switch (Cmb_DataBits.SelectedIndex)
                        {
                            case 0:
                                fWriteOk = fnc_Write("S7,0\r\n", 6);
                                break;
                            case 1:
                                fWriteOk = fnc_Write("S7,1\r\n", 6);
                                break;
                        }
                        if (fWriteOk == false)
                        {
                            Cmb_DataBits.SelectedIndex = mDataBits;
                            break;
                        }
                        mDataBits = (byte)Cmb_DataBits.SelectedIndex;
                    }

                    // N, E and O follow the combo order none, even, odd.
                    fWriteOk = false;
                    fSend = Send_SetParity;
                    switch (Cmb_Parity.SelectedIndex)
                    {
                        case 0:
                            fWriteOk = fnc_Write("SL,N\r\n", 6);
                            break;
                        case 1:
                            fWriteOk = fnc_Write("SL,E\r\n", 6);
                            break;
                        case 2:
                            fWriteOk = fnc_Write("SL,O\r\n", 6);
                            break;
                    }
                    if (fWriteOk == false)
                    {
                        Cmb_Parity.SelectedIndex = mParity;
                        break;
                    }
                    mParity = (byte)Cmb_Parity.SelectedIndex;

                    fWriteOk = false;
                    fSend = Send_SetStopBits;
                    switch (Cmb_StopBits.SelectedIndex)
                    {
                        case 0:
                            fWriteOk = fnc_Write("SQ,0\r\n", 6);
                            break;
                        case 1:
                            // Two stop bits use an 8-character command, two characters longer than
                            // "SQ,0\r\n".
                            fWriteOk = fnc_Write("SQ,256\r\n", 8);
                            break;
                    }

                    if (fWriteOk == false)
                    {
                        Cmb_StopBits.SelectedIndex = mStopBits;
                        break;
                    }
                    mStopBits = (byte)Cmb_StopBits.SelectedIndex;


                    if (fFW102 == true)
                    {
                        fWriteOk = false;
                        fSend = Send_SetAuth;
                        switch (Cmb_Auth.SelectedIndex)
                        {
                            case 0:
                                // Index 2 is written as device value 4, which is the reverse of
                                // the mapping used by the authentication reply parse.
                                fWriteOk = fnc_Write("SA,0\r\n", 6);
                                break;
                            case 1:
                                fWriteOk = fnc_Write("SA,1\r\n", 6);
                                break;
                            case 2:
                                fWriteOk = fnc_Write("SA,4\r\n", 6);
                                break;
                        }
                        if (fWriteOk == false)
                        {
                            Cmb_Auth.SelectedIndex = mAuth;
                            break;
                        }
                        mAuth = (byte)Cmb_Auth.SelectedIndex;

                        // The PIN is sent only when PIN authentication is chosen. The length is 3
                        // for "SP," plus the text plus 2 for CRLF, so a 4-digit PIN gives 9.
                        if (Cmb_Auth.SelectedIndex == 2)
                        {
                            fWriteOk = false;
                            fSend = Send_SetPINCode;
                            if (fnc_Write("SP," + Txt_PINCode.Text + "\r\n", 3 + Txt_PINCode.TextLength + 2) == false)
                            {
                                Txt_PINCode.Text = mPINCode;
                                break;
                            }
                            mPINCode = Txt_PINCode.Text;
                        }
                    }

                    // In master mode, a non-empty address other than "NONE SET" is written first
                    // and then "SM,3". Slave mode sends only "SM,0". The address follows the same
                    // restore-on-failure rule as the combos.
                    if (Cmb_BT62Mode.SelectedIndex == 1)
                    {
                        if (Txt_BluetoothAdrs_Master.Text.Length > 0)
                        {
                            if (Txt_BluetoothAdrs_Master.Text != "NONE SET")
                            {
                                fSend = Send_SetBluetoothAdrs_Master;
                                // A 12-character address gives 3 + 12 + 2 = 17 characters.
                                if (fnc_Write("SR," + Txt_BluetoothAdrs_Master.Text + "\r\n", 3 + Txt_BluetoothAdrs_Master.TextLength + 2) == false)
                                {
                                    Txt_BluetoothAdrs_Master.Text = mBluetoothAdrs_Master;
                                    break;
                                }
                                mBluetoothAdrs_Master = Txt_BluetoothAdrs_Master.Text;
                            }
                        }

                        fSend = Send_SetMode;
                        if (fnc_Write("SM,3\r\n", 6) == false) break;
                        mBT62Mode = 1;
                    }
                    else
                    {
                        fSend = Send_SetMode;
                        if (fnc_Write("SM,0\r\n", 6) == false) break;
                        mBT62Mode = 0;
                    }

                    // Firmware 6.30 in master mode gets S~,6 and SM,6 after the normal SM command.
                    if (fVersion == 630 && Cmb_BT62Mode.SelectedIndex == 1)
                    {
                        fSend = Send_SetMode;
                        if (fnc_Write("S~,6\r\n", 6) == false) break;

                        fSend = Send_SetMode;
                        if (fnc_Write("SM,6\r\n", 6) == false) break;
                    }

                    // Reached only when every write succeeded. Each m* field now matches its
                    // control, so Btn_Exit_Click below takes its no-question path: reboot, close
                    // the port, and close both forms.
                    fSetting = true;
                    fSetFinish = true;
                    System.Windows.Forms.MessageBox.Show("RS-BT62CR/Mの設定を変更しました", "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.OK);

                    // The arguments are passed through unchanged; Btn_Exit_Click does not read
                    // them.
                    Btn_Exit_Click(sender, e);
                }
                catch (TimeoutException err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                break;
            } while (true); ;

            // A failed sequence also leaves Set disabled while the link is still open. If
            // fnc_Write timed out, it has already asked both forms to close.
            if (SerialPort.IsOpen == true)
            {
                Btn_Set.Enabled = false;
            }

        }

        /// <summary>
        /// Both buttons are disabled while SetSetting runs, so neither can be clicked again during
        /// the blocking writes. Master mode needs an explicit Yes, and No is the default button;
        /// declining restores both buttons and writes nothing. Exit is re-enabled afterwards, while
        /// Set keeps whatever state SetSetting left it in.
        /// </summary>
        private void Btn_Set_Click(object sender, EventArgs e)
        {
            Btn_Set.Enabled = false;
            Btn_Exit.Enabled = false;

            if (Cmb_BT62Mode.SelectedIndex == 1)
            {
                var result = System.Windows.Forms.MessageBox.Show("マスターモードへ設定完了後に通信設定を変更するには\n本製品を初期化してスレーブモードに戻す必要があります。\n設定を完了しますか？", "RS-BT62CR/M設定変更アプリケーション", 
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Exclamation,
                                                                    MessageBoxDefaultButton.Button2
                                                                );
                if (result == DialogResult.No)
                {
                    Btn_Set.Enabled = true;
                    Btn_Exit.Enabled = true;
                    return;
                }
            }

            SetSetting(sender, e);
            Btn_Exit.Enabled = true;
        }


        /// <summary>
        /// Ends the session. If every control still matches the stored m* values, it sends "R,1" to
        /// reboot the device, closes the port and closes both forms. Otherwise it asks whether to
        /// discard the unwritten changes, with No as the default: Yes takes the same shutdown path
        /// and No leaves everything open. The Close() call raises BT60Setting_FormClosing, which
        /// finds the port already closed and does not ask again.
        /// </summary>
        private void Btn_Exit_Click(object sender, EventArgs e)
        {


            bool fExit = false;


            if (fFW102 == true)
            {
                // The PIN is compared only when index 2 (PIN) is selected, so a PIN text that
                // differs while index 1 is selected still counts as unchanged. Authentication and
                // PIN are skipped entirely when fFW102 is false.
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fExit = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fExit = true;
                }
            }


            if (fExit==true)
            {
                if (SerialPort.IsOpen==true)
                {
                    // The reboot reply is not checked: fnc_Write returns true for Send_Reboot
                    // after its fixed wait, and the port is closed right afterwards.
                    fSend = Send_Reboot;
                    fnc_Write("R,1\r\n", 5);
                    SerialPort.Close();
                }

                if (ComForm != null)
                {
                    ComForm.Close();
                }
                ComForm = null;

                Close();
            }
            else
            {
                switch (System.Windows.Forms.MessageBox.Show("通信設定が反映されていません。\n(変更箇所を反映させるには[設定]をクリックしてください。)\n終了してもよろしいですか？", "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    case DialogResult.Yes:

                        if (SerialPort.IsOpen == true)
                        {
                            fSend = Send_Reboot;
                            fnc_Write("R,1\r\n", 5);
                            SerialPort.Close();
                        }

                        if (ComForm != null)
                        {
                            ComForm.Close();
                        }
                        ComForm = null;

                        Close();
                        break;

                    case DialogResult.No:
                        break;
                }
            }
        }

        /// <summary>
        /// When called from the receive thread, it posts itself to the UI thread with BeginInvoke
        /// and returns without waiting. The UI thread is normally blocked in fnc_Write's WaitOne
        /// while replies arrive, so the text is applied once it processes messages again.
        /// </summary>
        private delegate void SetTextCallback(TextBox textBox, string text);
        private void SetText(TextBox textBox, string text)
        {
            if (textBox.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.BeginInvoke(d, new object[] { textBox, text });
            }
            else
            {
                textBox.Text = text;
            }
        }

        private delegate void SetLblCallback(Label Lbl, string text);
        /// <summary>
        /// Same posting pattern as SetText, applied to label text.
        /// </summary>
        private void SetLbl(Label Lbl, string text)
        {
            if (Lbl.InvokeRequired)
            {
                SetLblCallback d = new SetLblCallback(SetLbl);
                this.BeginInvoke(d, new object[] { Lbl, text });
            }
            else
            {
                Lbl.Text = text;
            }
        }


        private delegate void VisableTextCallback(TextBox textBox, bool fVisible);
        /// <summary>
        /// Same posting pattern, applied to a text box's visibility.
        /// </summary>
        private void VisableText(TextBox textBox, bool fVisible)
        {
            if (textBox.InvokeRequired)
            {
                VisableTextCallback d = new VisableTextCallback(VisableText);
                this.BeginInvoke(d, new object[] { textBox, fVisible });
            }
            else
            {
                textBox.Visible = fVisible;
            }
        }

        private delegate void VisableLabelCallback(Label LabelBox, bool fVisible);
        /// <summary>
        /// Same posting pattern, applied to a label's visibility.
        /// </summary>
        private void VisableLabel(Label LabelBox, bool fVisible)
        {
            if (LabelBox.InvokeRequired)
            {
                VisableLabelCallback d = new VisableLabelCallback(VisableLabel);
                this.BeginInvoke(d, new object[] { LabelBox, fVisible });
            }
            else
            {
                LabelBox.Visible = fVisible;
            }
        }

        private delegate void VisableComboCallback(ComboBox CmbBox, bool fVisible);
        /// <summary>
        /// Same posting pattern, applied to a combo's visibility.
        /// </summary>
        private void VisableCmb(ComboBox CmbBox, bool fVisible)
        {
            if (CmbBox.InvokeRequired)
            {
                VisableComboCallback d = new VisableComboCallback(VisableCmb);
                this.BeginInvoke(d, new object[] { CmbBox, fVisible });
            }
            else
            {
                CmbBox.Visible = fVisible;
            }
        }

        private delegate void SetComboCallback(ComboBox CmbBox, int index);
        /// <summary>
        /// Posts itself to the UI thread like SetText. Index 255 disables the combo without
        /// changing its selection; the version reply uses this for the data-bits combo when the
        /// firmware fixes 8 data bits. Setting SelectedIndex raises the combo's
        /// SelectedIndexChanged handler, which recomputes Set against the m* fields.
        /// </summary>
        private void SetCombo(ComboBox CmbBox, int index)
        {
            if (CmbBox.InvokeRequired)
            {
                SetComboCallback d = new SetComboCallback(SetCombo);
                this.BeginInvoke(d, new object[] { CmbBox, index });
            }
            else
            {
                if (index == 255)
                {
                    CmbBox.Enabled = false;
                }
                else
                {
                    CmbBox.SelectedIndex = index;
                }
            }

        }
        /// <summary>
        /// Runs on a serial-port worker thread whenever bytes arrive. It gathers a reply into a
        /// 256-byte buffer, polling every 50 ms until a poll brings no new bytes. Then it decodes
        /// the buffer and parses it according to fSend. Each handled case writes fRecv, updates
        /// fields directly and controls through the posting helpers, and sets hEvent to release
        /// fnc_Write. An exception shows an error box, sets NG and releases the wait.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            try
            {
                byte[] buf = new byte[256];
                byte off = 0;
                byte cnt = 0;
                string sText;
                string subStr;
                int indexSubX = 0;
                int lastIndexSubX = 0;
                byte fEndRec=0;
                byte fTimeout=0;

                do
                {
                    // Each pass appends whatever is waiting at offset off. The 50 ms sleep gives
                    // the rest of a reply time to arrive, so a reply split into two chunks less
                    // than 50 ms apart is parsed as one.
                    cnt = (byte)SerialPort.BytesToRead;
                    SerialPort.Read(buf, off, cnt);
                    off += cnt;
                    System.Threading.Thread.Sleep(50);
                    if (cnt>0)
                    {
                        fTimeout=0;
                        // For the combined listing, the loop also stops after the eleventh chunk
                        // that ends in a line feed, without waiting for a quiet poll.
                        if (fSend == Send_GetSetting)
                        {
                            if (buf[off - 1] == 0x0A)
                            {
                                fEndRec += 1;
                            }
                            if (fEndRec == 11)
                            {
                                break;
                            }
                        }
                        else if (fSend == Send_None)
                        {
                            // Nothing is expected, so the first bytes end the read; no switch case
                            // handles Send_None.
                            break;
                        }
                    }
                    else
                    {
                        // An empty poll ends the read, except for the hexadecimal DIP query. That
                        // query ends on the 21st consecutive empty poll, about a second of silence
                        // at 50 ms each.
                        if (fSend == Send_GetDIPSW2)
                        {
                            fTimeout += 1;
                            if (fTimeout==21)
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                } while (true);

                // The verdict is reset to NG here, so only a case that recognises the reply can
                // change it.
                fRecv = Recv_NG;

                // The whole 256-byte buffer is decoded, and unfilled bytes become NUL characters.
                // For ASCII replies sText is therefore about 256 characters long, which leaves
                // room for the fixed-length Substring checks below even when the reply is short.
                sText = System.Text.Encoding.GetEncoding("shift_jis").GetString(buf);
                // A lone "?\r\n" (exactly 3 bytes) leaves fRecv NG and returns. hEvent is set
                // only for the two commands that wait with no timeout; for the others fnc_Write
                // keeps waiting for a later reply or its timeout.
                if (sText.Substring(0,3)=="?\r\n" && off==3)
                {
                    if (fSend == Send_GetSetting || fSend == Send_GetStopBits)
                    {
                        hEvent.Set();
                    }
                    return;
                }

                // Each case reads the reply its own way, and almost all of them end by setting
                // hEvent. In the listing case, hEvent is set only when the "Rem=" field is found.
                switch (fSend)
                {

                    case Send_CmdModeStart:
                        // Accepted when "CMD\r\n" starts the buffer, or when "CMD" occurs later
                        // (index > 0) followed by CRLF. Anything else stays NG.
                        if (sText.Substring(0, 5) == "CMD\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                            indexSubX = sText.IndexOf("CMD");
                            if (indexSubX > 0)
                            {
                                subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                                if (subStr.Substring(0, 5) == "CMD\r\n")
                                {
                                    fRecv = Recv_OK;
                                }
                            }
                        }
                        hEvent.Set();
                        break;

                    case Send_CmdModeStop:
                        // Same two-place check as command-mode entry, looking for "END\r\n".
                        if (sText.Substring(0, 5) == "END\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                            indexSubX = sText.IndexOf("END");
                            if (indexSubX > 0)
                            {
                                subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                                if (subStr.Substring(0, 5) == "END\r\n")
                                {
                                    fRecv = Recv_OK;
                                }
                            }
                        }

                        hEvent.Set();
                        break;

                    // Each field is found by its label, and the value runs from the end of the
                    // label to the next CRLF. For "Parity=Even\r\n", lastIndexSubX is 11 and the
                    // value is the 4 characters after the 7-character label. A label at position 0
                    // is ignored because of the > 0 test.
                    case Send_GetSetting:
                        indexSubX = sText.IndexOf("BTA=");
                        if (indexSubX > 0)
                        {
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX + 4, lastIndexSubX - 4);

                            SetLbl(Lbl_BluetoothAdrs, subStr);
                        }

                        // The baud label with the switch marker is tried first, and "Baudrt=" only
                        // when it is missing. Both accept the short forms ("19.2", "115K") and the
                        // full numbers for the same index.
                        indexSubX = sText.IndexOf("Baudrt(SW4)=");
                        if (indexSubX > 0)
                        {
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX + 12, lastIndexSubX - 12);

                            if (subStr == "1200")
                                SetCombo(Cmb_BaudRate, 0);
                            else if (subStr == "2400")
                                SetCombo(Cmb_BaudRate, 1);
                            else if (subStr == "4800")
                                SetCombo(Cmb_BaudRate, 2);
                            else if (subStr == "9600")
                                SetCombo(Cmb_BaudRate, 3);
                            else if (subStr == "19.2")
                                SetCombo(Cmb_BaudRate, 4);
                            else if (subStr == "28.8")
                                SetCombo(Cmb_BaudRate, 5);
                            else if (subStr == "38.4")
                                SetCombo(Cmb_BaudRate, 6);
                            else if (subStr == "57.6")
                                SetCombo(Cmb_BaudRate, 7);
                            else if (subStr == "115K")
                                SetCombo(Cmb_BaudRate, 8);
                            else if (subStr == "230K")
                                SetCombo(Cmb_BaudRate, 9);
                            else if (subStr == "19200")
                                SetCombo(Cmb_BaudRate, 4);
                            else if (subStr == "28800")
                                SetCombo(Cmb_BaudRate, 5);
                            else if (subStr == "38400")
                                SetCombo(Cmb_BaudRate, 6);
                            else if (subStr == "57600")
                                SetCombo(Cmb_BaudRate, 7);
                            else if (subStr == "115200")
                                SetCombo(Cmb_BaudRate, 8);
                            else if (subStr == "230400")
                                SetCombo(Cmb_BaudRate, 9);
                            else if (subStr == "9600(dip_sw)")
                                SetCombo(Cmb_BaudRate, 3);
                        }
                        else
                        {
                            indexSubX = sText.IndexOf("Baudrt=");
                            if (indexSubX > 0)
                            {
                                subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                                lastIndexSubX = subStr.IndexOf("\r\n");
                                subStr = sText.Substring(indexSubX + 7, lastIndexSubX - 7);

                                if (subStr == "1200")
                                    SetCombo(Cmb_BaudRate, 0);
                                else if (subStr == "2400")
                                    SetCombo(Cmb_BaudRate, 1);
                                else if (subStr == "4800")
                                    SetCombo(Cmb_BaudRate, 2);
                                else if (subStr == "9600")
                                    SetCombo(Cmb_BaudRate, 3);
                                else if (subStr == "19.2")
                                    SetCombo(Cmb_BaudRate, 4);
                                else if (subStr == "28.8")
                                    SetCombo(Cmb_BaudRate, 5);
                                else if (subStr == "38.4")
                                    SetCombo(Cmb_BaudRate, 6);
                                else if (subStr == "57.6")
                                    SetCombo(Cmb_BaudRate, 7);
                                else if (subStr == "115K")
                                    SetCombo(Cmb_BaudRate, 8);
                                else if (subStr == "230K")
                                    SetCombo(Cmb_BaudRate, 9);
                                else if (subStr == "19200")
                                    SetCombo(Cmb_BaudRate, 4);
                                else if (subStr == "28800")
                                    SetCombo(Cmb_BaudRate, 5);
                                else if (subStr == "38400")
                                    SetCombo(Cmb_BaudRate, 6);
                                else if (subStr == "57600")
                                    SetCombo(Cmb_BaudRate, 7);
                                else if (subStr == "115200")
                                    SetCombo(Cmb_BaudRate, 8);
                                else if (subStr == "230400")
                                    SetCombo(Cmb_BaudRate, 9);
                                else if (subStr == "9600(dip_sw)")
                                    SetCombo(Cmb_BaudRate, 3);
                            }
                        }

                        indexSubX = sText.IndexOf("Parity=");
                        if (indexSubX > 0)
                        {
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX + 7, lastIndexSubX - 7);

                            // The parity value also carries the data-bit width: a " - 7BIT" suffix
                            // selects data-bits index 1, and otherwise index 0 is selected. Odd
                            // parity is accepted with or without a trailing space.
                            if (subStr == "None")
                            {
                                SetCombo(Cmb_Parity, 0);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (subStr == "Even")
                            {
                                SetCombo(Cmb_Parity, 1);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (subStr == "Odd ")
                            {
                                SetCombo(Cmb_Parity, 2);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (subStr == "None - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 0);
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else if (subStr == "Even - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 1);
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else if (subStr == "Odd  - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 2);
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else if (subStr == "Odd")
                            {
                                SetCombo(Cmb_Parity, 2);
                                SetCombo(Cmb_DataBits, 0);
                            }
                        }

                        // The label includes two spaces, so the value starts 7 characters after
                        // the match. "Slav" selects slave and "Auto" selects master; any other
                        // value changes nothing.
                        indexSubX = sText.IndexOf("Mode  =");
                        if (indexSubX > 0)
                        {
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX + 7, lastIndexSubX - 7);

                            if (subStr == "Slav")
                            {
                                SetCombo(Cmb_BT62Mode, 0);
                                SetLbl(Lbl_Mode, "スレーブ");
                            }
                            else if (subStr == "Auto")
                            {
                                SetCombo(Cmb_BT62Mode, 1);
                                SetLbl(Lbl_Mode, "マスター");
                            }

                        }

                        // Only when "Rem=" is found does this case set fRecv to OK and signal
                        // hEvent. The unset marker becomes an empty address in both the box and
                        // the field.
                        indexSubX = sText.IndexOf("Rem=");
                        if (indexSubX > 0)
                        {
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX + 4, lastIndexSubX - 4);

                            if (subStr == "NONE SET")
                            {
                                SetText(Txt_BluetoothAdrs_Master, "");
                                mBluetoothAdrs_Master = "";
                            }
                            else
                            {
                                SetText(Txt_BluetoothAdrs_Master, subStr);
                                mBluetoothAdrs_Master = subStr;
                            }

                            fRecv = Recv_OK;
                            hEvent.Set();
                        }




                        break;


                    // The first 8 characters are shown and compared. For 4.77 the data-bits combo
                    // stays available, while 6.15 and 6.30 disable and hide it and show a fixed
                    // "8". A reply matching no pattern leaves fVersion at its previous value and
                    // still counts as OK.
                    case Send_GetFirmVersion:     //Version取得
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = 8;
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        SetLbl(Lbl_FirmVersion, subStr);
                        if (subStr.Substring(0, 8) == "Ver 4.77")
                        {
                            fVersion = 477;
                            VisableCmb(Cmb_DataBits, true);
                            VisableLabel(Lbl_DataBits, false);

                        }
                        else if (subStr.Substring(0, 8) == "Ver 6.15")
                        {
                            fVersion = 615;
                            SetCombo(Cmb_DataBits, 255);
                            VisableCmb(Cmb_DataBits, false);
                            VisableLabel(Lbl_DataBits, true);
                            SetLbl(Lbl_DataBits, "8");
                        }
                        else if (subStr.Substring(0, 8) == "Ver 6.30")
                        {
                            fVersion = 630;
                            SetCombo(Cmb_DataBits, 255);
                            VisableCmb(Cmb_DataBits, false);
                            VisableLabel(Lbl_DataBits, true);
                            SetLbl(Lbl_DataBits, "8");
                        }
                        else if (subStr.Substring(0, 4) == "BT62")
                        {
                            // For the prefix-matched reply, the label shows everything from
                            // character 9 on. If characters 9 to 12 read "1.00" or "1.01", fFW102
                            // is cleared, which removes authentication from all later reads,
                            // writes and comparisons.
                            fVersion = 100;
                            VisableCmb(Cmb_DataBits, true);
                            VisableLabel(Lbl_DataBits, false);
                            SetLbl(Lbl_FirmVersion, sText.Substring(9, sText.Length-9));

                            if (sText.Substring(9, 4) == "1.00")
                            {
                                fFW102 = false;
                            }
                            else if (sText.Substring(9, 4) == "1.01")
                            {
                                fFW102 = false;
                            }
                        }
                        fRecv = Recv_OK;
                        hEvent.Set();
                        break;


                    case Send_GetBluetoothAdrs:
                        // The single-line replies from here on are read the same way: the text
                        // before the first CRLF. A reply without CRLF makes Substring throw, and
                        // the outer catch reports it as a receive error with NG.
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        SetLbl(Lbl_BluetoothAdrs, subStr);

                        fRecv = Recv_OK;
                        hEvent.Set();
                        break;

                    case Send_GetMode:      //Mode取得

                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        fRecv = Recv_OK;

                        // "Auto" and "Pair" both count as master and show the remote address
                        // controls; any other text is NG and hides them. mBT62Mode is written at
                        // once, while the combo follows later through BeginInvoke.
                        if (subStr == "Slav")
                        {
                            mBT62Mode = 0;
                            SetCombo(Cmb_BT62Mode, 0);
                            SetLbl(Lbl_Mode, "スレーブ");
                            VisableText(Txt_BluetoothAdrs_Master, false);
                            VisableLabel(label8, false);
                        }
                        else if (subStr == "Auto")
                        {
                            mBT62Mode = 1;
                            SetCombo(Cmb_BT62Mode, 1);
                            SetLbl(Lbl_Mode, "マスター");
                            VisableText(Txt_BluetoothAdrs_Master, true);
                            VisableLabel(label8, true);
                        }
                        else if (subStr == "Pair")
                        {
                            mBT62Mode = 1;
                            SetCombo(Cmb_BT62Mode, 1);
                            SetLbl(Lbl_Mode, "マスター");
                            VisableText(Txt_BluetoothAdrs_Master, true);
                            VisableLabel(label8, true);
                        }
                        else
                        {
                            fRecv = Recv_NG;
                            VisableText(Txt_BluetoothAdrs_Master, false);
                            VisableLabel(label8, false);
                        }


                        hEvent.Set();
                        break;

                    case Send_GetBaudRate:  //BaudRate取得
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        fRecv = Recv_OK;

                        // Same rate table as the listing parse, plus "(0) raw", which is shown as
                        // index 8. An unlisted value is NG.
                        if (subStr == "1200")
                            SetCombo(Cmb_BaudRate, 0);
                        else if (subStr == "2400")
                            SetCombo(Cmb_BaudRate, 1);
                        else if (subStr == "4800")
                            SetCombo(Cmb_BaudRate, 2);
                        else if (subStr == "9600")
                            SetCombo(Cmb_BaudRate, 3);
                        else if (subStr == "19.2")
                            SetCombo(Cmb_BaudRate, 4);
                        else if (subStr == "28.8")
                            SetCombo(Cmb_BaudRate, 5);
                        else if (subStr == "38.4")
                            SetCombo(Cmb_BaudRate, 6);
                        else if (subStr == "57.6")
                            SetCombo(Cmb_BaudRate, 7);
                        else if (subStr == "115K")
                            SetCombo(Cmb_BaudRate, 8);
                        else if (subStr == "230K")
                            SetCombo(Cmb_BaudRate, 9);
                        else if (subStr == "(0) raw")
                            SetCombo(Cmb_BaudRate, 8);
                        else if (subStr == "19200")
                            SetCombo(Cmb_BaudRate, 4);
                        else if (subStr == "28800")
                            SetCombo(Cmb_BaudRate, 5);
                        else if (subStr == "38400")
                            SetCombo(Cmb_BaudRate, 6);
                        else if (subStr == "57600")
                            SetCombo(Cmb_BaudRate, 7);
                        else if (subStr == "115200")
                            SetCombo(Cmb_BaudRate, 8);
                        else if (subStr == "230400")
                            SetCombo(Cmb_BaudRate, 9);
                        else if (subStr == "9600(dip_sw)")
                            SetCombo(Cmb_BaudRate, 3);
                        else
                            fRecv = Recv_NG;


                        hEvent.Set();
                        break;

                    case Send_GetDataBits:
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        fRecv = Recv_OK;

                        // "0" selects 8 bits (index 0) and "1" selects 7 bits (index 1), the same
                        // values the S7 command writes.
                        if (subStr == "0")
                            SetCombo(Cmb_DataBits, 0);
                        else if (subStr == "1")
                            SetCombo(Cmb_DataBits, 1);
                        else
                            fRecv = Recv_NG;

                        hEvent.Set();
                        break;

                    case Send_GetParity:
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        fRecv = Recv_OK;

                        // Odd parity is recognised with or without a trailing space. Any other
                        // text is NG.
                        if (subStr == "None")
                            SetCombo(Cmb_Parity, 0);
                        else if (subStr == "Even")
                            SetCombo(Cmb_Parity, 1);
                        else if (subStr == "Odd ")
                            SetCombo(Cmb_Parity, 2);
                        else if (subStr == "Odd")
                            SetCombo(Cmb_Parity, 2);
                        else
                            fRecv = Recv_NG;

                        hEvent.Set();
                        break;

                    case Send_GetStopBits:
                        // mStopBits is updated from the reply here, so the stop-bit comparison in
                        // the change handlers uses the device's value. Only "0" and "100" are
                        // accepted; anything else leaves NG with mStopBits at 0.
                        mStopBits = 0;
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        if (subStr == "0")
                        {
                            mStopBits = 0;
                            fRecv = Recv_OK;
                            SetCombo(Cmb_StopBits, 0);
                        }
                        else if (subStr == "100")
                        {
                            mStopBits = 1;
                            fRecv = Recv_OK;
                            SetCombo(Cmb_StopBits, 1);
                        }

                        hEvent.Set();
                        break;

                    case Send_GetBluetoothAdrs_Master:
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        // The unset marker becomes an empty address in both the box and
                        // mBluetoothAdrs_Master, so an empty box counts as unchanged.
                        if (subStr == "NOT SET")
                        {
                            SetText(Txt_BluetoothAdrs_Master, "");
                            mBluetoothAdrs_Master = "";
                        }
                        else
                        {
                            SetText(Txt_BluetoothAdrs_Master, subStr);
                            mBluetoothAdrs_Master = subStr;
                        }


                        fRecv = Recv_OK;
                        hEvent.Set();
                        break;

                    case Send_GetDIPSW:
                        // The "4=" entry must not start the buffer, and its value runs to the next
                        // CRLF. Anything other than "ON" or "OFF" is NG. If "4=" is missing, fRecv
                        // stays NG but hEvent is still set.
                        indexSubX = sText.IndexOf("4=");
                        if (indexSubX > 0)
                        {
                            if (sText.Length > indexSubX)
                            {
                                subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                                lastIndexSubX = subStr.IndexOf("\r\n");
                                if (lastIndexSubX > 2)
                                {
                                    subStr = sText.Substring(indexSubX + 2, lastIndexSubX - 2);
                                }

                                fRecv = Recv_OK;

                                if (subStr == "ON")
                                {
                                    fDipSw = true;
                                }
                                else if (subStr == "OFF")
                                {
                                    fDipSw = false;
                                }
                                else
                                {
                                    fRecv = Recv_NG;
                                }
                            }
                        }

                        hEvent.Set();
                        break;

                    case Send_GetDIPSW2:
                        if (off > 0)
                        {
                            indexSubX = 0;
                            subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                            lastIndexSubX = subStr.IndexOf("\r\n");
                            subStr = sText.Substring(indexSubX, lastIndexSubX);

                            // The line is parsed as hexadecimal, and the bit with value 2 decides
                            // fDipSw. For example, "3" gives 3 & 2 = 2 (true) and "5" gives 0
                            // (false). Text that is not hexadecimal throws and is reported as a
                            // receive error.
                            int wDat = Convert.ToInt32(subStr, 16);

                            fRecv = Recv_OK;
                            if ((wDat & 2) == 2)
                            {
                                fDipSw = true;
                            }
                            else
                            {
                                fDipSw = false;
                            }
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;
                    case Send_GetAuth:
                        // mAuth is reset to 0 first, so an unrecognised reply leaves it at 0 along
                        // with NG. Device value 4 maps to combo index 2 and reveals the PIN
                        // fields.
                        mAuth = 0;
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        fRecv = Recv_OK;
                        if (subStr == "0")
                        {
                            mAuth = 0;
                            SetCombo(Cmb_Auth, 0);
                        }
                        else if (subStr == "1")
                        {
                            mAuth = 1;
                            SetCombo(Cmb_Auth, 1);
                        }
                        else if (subStr == "4")
                        {
                            mAuth = 2;
                            SetCombo(Cmb_Auth, 2);

                            VisableText(Txt_PINCode, true);
                            VisableLabel(Lbl_PINCode, true);
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_GetPINCode:
                        indexSubX = 0;
                        subStr = sText.Substring(indexSubX, sText.Length - indexSubX);
                        lastIndexSubX = subStr.IndexOf("\r\n");
                        subStr = sText.Substring(indexSubX, lastIndexSubX);

                        // The line is accepted as is, whatever it contains, and becomes both the
                        // box text and the stored PIN.
                        SetText(Txt_PINCode, subStr);
                        mPINCode = subStr;


                        fRecv = Recv_OK;
                        hEvent.Set();
                        break;


                    case Send_SetAuth:
                        // Every write command is checked this way: only "AOK\r\n" at the very
                        // start of the buffer counts as success.
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetPINCode:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;



                    case Send_SetMode:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetBaudRate:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetDataBits:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetParity:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetStopBits:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                    case Send_SetBluetoothAdrs_Master:
                        if (sText.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;


                    case Send_Reboot:
                        // Compared over the first six characters. fnc_Write does not look at this
                        // result for Send_Reboot.
                        if (sText.Substring(0, 6) == "Reboot")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }

                        hEvent.Set();
                        break;

                }//switch
            }
            catch (TimeoutException err)
            {
                System.Windows.Forms.MessageBox.Show(err.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The reply counts as NG. fnc_Write is released only once the message is closed,
                // so this thread and the UI thread never show a window at the same time.
                fRecv = Recv_NG;
                hEvent.Set();
            }
            catch (Exception err)
            {
                // General failures, such as a Substring or hexadecimal parse error on an
                // unexpected reply, take the same path as the timeout above.
                System.Windows.Forms.MessageBox.Show(err.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fRecv = Recv_NG;
                hEvent.Set();
            }
        }

        /// <summary>
        /// Only switches the mode label and the remote address controls. It sends nothing and does
        /// not touch Btn_Set.
        /// </summary>
        private void Cmb_Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Cmb_Mode.SelectedIndex == 0)
            {
                SetLbl(Lbl_Mode, "スレーブ");
                VisableText(Txt_BluetoothAdrs_Master, false);
                VisableLabel(label8, false);
            }
            else
            {
                SetLbl(Lbl_Mode, "マスター");
                VisableText(Txt_BluetoothAdrs_Master, true);
                VisableLabel(label8, true);
            }
        }

        /// <summary>
        /// Updates the mode label and address visibility, then recomputes Set in three steps. It
        /// disables Set when everything matches the stored values. When only the address text
        /// differs, it also disables Set and puts the stored address back into the box. It enables
        /// Set whenever the mode differs from mBT62Mode.
        /// </summary>
        private void Cmb_BT62Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;

            if (Cmb_BT62Mode.SelectedIndex == 0)
            {
                SetLbl(Lbl_Mode, "スレーブ");
                VisableText(Txt_BluetoothAdrs_Master, false);
                VisableLabel(label8, false);
            }
            else
            {
                SetLbl(Lbl_Mode, "マスター");
                VisableText(Txt_BluetoothAdrs_Master, true);
                VisableLabel(label8, true);
            }



            if (fFW102 == true)
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }


            fOk = false;
            if (fFW102 == true)
            {

                // The same comparison as above except that the address must differ. Switching the
                // mode back to the stored one while an address edit is pending therefore discards
                // the edit.
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master != Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                )
                {
                    fOk = true;
                }
            }
            else
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master != Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
                // Assigning Text raises Txt_BluetoothAdrs_Master_TextChanged, which recomputes Set
                // from the restored text.
                Txt_BluetoothAdrs_Master.Text = mBluetoothAdrs_Master;
            }


            // Checked last, so a mode change enables Set regardless of the two checks above.
            if (mBT62Mode != Cmb_BT62Mode.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }


        }

        /// <summary>
        /// Switches the device between slave and master right away, after a confirmation whose
        /// wording depends on the selected COM port item's Blue flag. From slave, per fVersion: 477
        /// writes a placeholder address if none is set and then "SM,3"; 615 sends "SM,6" and
        /// "SA,0"; 630 sends "S~,6" and "SM,6"; 100 sends "SM,3". From master it sends "SM,0". A
        /// code matching none of these sends nothing but still reports success.
        /// </summary>
        private void Btn_Mode_Click(object sender, EventArgs e)
        {
            Btn_Exit.Enabled = false;
            bool fChgSetting = false;
            do
            {
                try
                {
                    if (Cmb_BT62Mode.SelectedIndex == 0)
                    {
                        // The list item is cast to MyComboBoxItem, so ComForm must be set and its
                        // selected item must be of that type.
                        MyComboBoxItem item = (MyComboBoxItem)ComForm.Cmb_COMPort.SelectedItem;
                        if (item.Blue == true)
                        {
                            var result = System.Windows.Forms.MessageBox.Show("スレーブモードからマスターモードへ変更を行います。\nこの設定を行うと、このRS-BT62CR/Mとの通信は切断されます。\n以降の設定変更作業は本製品を初期化して\nスレーブモードに戻す必要があります。継続しますか？", "RS-BT62CR/M設定変更アプリケーション",
                                                                    MessageBoxButtons.OKCancel,
                                                                    MessageBoxIcon.Exclamation,
                                                                    MessageBoxDefaultButton.Button2
                                                                );
                            if (result == DialogResult.Cancel)
                            {
                                break;
                            }
                        }
                        else
                        {
                            var result = System.Windows.Forms.MessageBox.Show("スレーブモードからマスターモードへ変更を行います。\n継続しますか?", "RS-BT62CR/M設定変更アプリケーション",
                                                                    MessageBoxButtons.OKCancel,
                                                                    MessageBoxIcon.Exclamation,
                                                                    MessageBoxDefaultButton.Button2
                                                                );
                            if (result == DialogResult.Cancel)
                            {
                                break;
                            }
                        }

                        if (fVersion == 477)
                        {
                            if (Txt_BluetoothAdrs_Master.Text.Length == 0)
                            {
                                fSend = Send_SetBluetoothAdrs_Master;
                                // The placeholder is twelve digits, the box's maximum length. It
                                // is copied into mBluetoothAdrs_Master so that the address does
                                // not count as a pending change.
                                if (fnc_Write("SR,012345678901\r\n", "SR,012345678901\r\n".Length) == false) break;
                                Txt_BluetoothAdrs_Master.Text = "012345678901";
                                mBluetoothAdrs_Master = Txt_BluetoothAdrs_Master.Text;
                            }

                            fSend = Send_SetMode;
                            if (fnc_Write("SM,3\r\n", 6) == false) break;
                        }
                        else if (fVersion == 615)
                        {
                            fSend = Send_SetMode;
                            if (fnc_Write("SM,6\r\n", 6) == false) break;

                            fSend = Send_SetMode;
                            if (fnc_Write("SA,0\r\n", 6) == false) break;
                        }
                        else if (fVersion == 630)
                        {
                            fSend = Send_SetMode;
                            if (fnc_Write("S~,6\r\n", 6) == false) break;

                            fSend = Send_SetMode;
                            if (fnc_Write("SM,6\r\n", 6) == false) break;
                        }
                        else if (fVersion == 100)
                        {
                            fSend = Send_SetMode;
                            if (fnc_Write("SM,3\r\n", 6) == false) break;
                        }
                    }
                    else
                    {
                        fSend = Send_SetMode;
                        if (fnc_Write("SM,0\r\n", 6) == false) break;
                    }

                    fSetting = true;

                    fChgSetting = true;

                    System.Windows.Forms.MessageBox.Show("RS-BT62CR/Mのモードを変更しました", "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.OK);

                }
                catch (TimeoutException err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                break;
            } while (true); ;

            // On success the stored mode and the combo flip to the other mode. mBT62Mode is
            // assigned first, so the SelectedIndexChanged handler raised by the combo already sees
            // them equal and does not enable Set because of the mode.
            if (SerialPort.IsOpen == true)
            {
                if (fChgSetting == true)
                {
                    if (Cmb_BT62Mode.SelectedIndex == 0)
                    {
                        mBT62Mode = 1;
                        Cmb_BT62Mode.SelectedIndex = 1;
                    }
                    else
                    {
                        mBT62Mode = 0;
                        Cmb_BT62Mode.SelectedIndex = 0;
                    }
                }
            }
            Btn_Exit.Enabled = true;

        }

        /// <summary>
        /// Disables Set when every control matches the stored values, and enables it when the baud
        /// rate itself differs. If the baud rate matches but another field differs, Set keeps its
        /// current state. The data-bits, parity and stop-bit handlers below follow this same
        /// two-step rule for their own field.
        /// </summary>
        private void Cmb_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }


            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }

            if (mBaudRate != Cmb_BaudRate.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }
        }

        /// <summary>
        /// Same rule as the baud-rate handler, keyed on data bits. When the version reply disables
        /// the data-bits combo, its selection is not changed, so it keeps matching mDataBits.
        /// </summary>
        private void Cmb_DataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }

            if (mDataBits != (byte)Cmb_DataBits.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }

        }

        /// <summary>
        /// Same rule as the baud-rate handler, keyed on parity.
        /// </summary>
        private void Cmb_Parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }

            if (mParity != (byte)Cmb_Parity.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }

        }

        /// <summary>
        /// Same rule as the baud-rate handler, keyed on stop bits. The stop-bit query reply also
        /// sets mStopBits directly.
        /// </summary>
        private void Cmb_StopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }

            if (mStopBits != (byte)Cmb_StopBits.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }

        }

        /// <summary>
        /// Set follows the full comparison alone: it is disabled when everything matches and
        /// enabled otherwise. For example, typing the stored address back in disables it again.
        /// </summary>
        private void Txt_BluetoothAdrs_Master_TextChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }
            else
            {
                Btn_Set.Enabled = true;
            }
        }

        /// <summary>
        /// Set follows the full comparison as in the address handler. The PIN box and label are
        /// visible only while index 2 is selected; hiding them does not clear the PIN text.
        /// </summary>
        private void Cmb_Auth_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }
            else
            {
                Btn_Set.Enabled = true;
            }

            Txt_PINCode.Visible = false;
            Lbl_PINCode.Visible = false;
            if (Cmb_Auth.SelectedIndex == 2)
            {
                Txt_PINCode.Visible = true;
                Lbl_PINCode.Visible = true;
            }
        }

        /// <summary>
        /// Set follows the full comparison, so a PIN difference matters only while index 2 is
        /// selected.
        /// </summary>
        private void Txt_PINCode_TextChanged(object sender, EventArgs e)
        {
            bool fOk = false;
            if (fFW102 == true)
            {

                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }

            if (fOk == true)
            {
                Btn_Set.Enabled = false;
            }
            else
            {
                Btn_Set.Enabled = true;
            }
        }

        /// <summary>
        /// Runs for every close, including the Close() calls in Btn_Exit_Click and fnc_Write. When
        /// the controls match the stored values or the port is already closed, it reboots the
        /// device if the port is still open and closes ComForm. Otherwise it asks, and No cancels
        /// the close.
        /// </summary>
        private void BT60Setting_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool fOk = false;


            if (fFW102 == true)
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex
                    && mAuth == (byte)Cmb_Auth.SelectedIndex
                    && (Cmb_Auth.SelectedIndex == 0 || Cmb_Auth.SelectedIndex == 1 || (Cmb_Auth.SelectedIndex == 2 && mPINCode == Txt_PINCode.Text))
                    )
                {
                    fOk = true;
                }
            }
            else
            {
                if (mBaudRate == Cmb_BaudRate.SelectedIndex
                    && mDataBits == (byte)Cmb_DataBits.SelectedIndex
                    && mParity == (byte)Cmb_Parity.SelectedIndex
                    && mStopBits == (byte)Cmb_StopBits.SelectedIndex
                    && mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text
                    && mBT62Mode == Cmb_BT62Mode.SelectedIndex)
                {
                    fOk = true;
                }
            }



            // A closed port means the exit button has already asked and rebooted the adapter, so
            // the question is not repeated.
            if (fOk == true || SerialPort.IsOpen == false)
            {
                if (SerialPort.IsOpen == true)
                {
                    fSend = Send_Reboot;
                    fnc_Write("R,1\r\n", 5);
                    SerialPort.Close();
                }

                if (ComForm != null)
                {
                    ComForm.Close();
                }
                ComForm = null;
            }
            else
            {
                switch (System.Windows.Forms.MessageBox.Show("通信設定が反映されていません。\n(変更箇所を反映させるには[設定]をクリックしてください。)\n終了してもよろしいですか？", "RS-BT62CR/M設定変更アプリケーション", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    case DialogResult.Yes:

                        if (SerialPort.IsOpen == true)
                        {
                            fSend = Send_Reboot;
                            fnc_Write("R,1\r\n", 5);
                            SerialPort.Close();
                        }

                        if (ComForm != null)
                        {
                            ComForm.Close();
                        }
                        ComForm = null;
                        break;

                    case DialogResult.No:
                        // Cancelling keeps the form, the port and ComForm open, with the unwritten
                        // changes still shown.
                        e.Cancel = true;
                        break;
                }
            }


        }


    }

}
