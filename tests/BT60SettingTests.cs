/*
 * Drives the real windows end to end against the adapter in SerialPort.Device. xUnit builds a new
 * instance of this class for each test, so every test gets a fresh Adapter, port hookup and output
 * capture. The stub writes one Console line per command, captured in trace, so TraceSince shows
 * what was sent after a given point. Connect opens the windows and returns the settings form. Each
 * test then works that form's controls and checks shown, the texts of the boxes Answer closed, and
 * the adapter's stored fields, with replies for boxes queued before the action that raises them.
 */
extern alias app;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using app::BT60Setting;
using Xunit;
using Adapter = app::System.IO.Ports.Adapter;
using Port = app::System.IO.Ports.SerialPort;

// Each test starts the COM port window as Program.Main does, connects to the stand-in's adapter
// with 接続 and works the settings window's own controls. A Windows Forms timer answers each
// message box and the Msg dialog in turn and keeps their texts. A box that the receive thread
// shows while the UI thread waits is answered from a thread-pool timer on its own thread.
public class BT60SettingTests : IDisposable
{
    /// <summary>
    /// Receives everything the stub writes to Console; its length taken before an action marks
    /// where TraceSince starts.
    /// </summary>
    private readonly StringWriter trace = new StringWriter();
    /// <summary>
    /// Texts of the message boxes answered, in order, or the form name for a Msg dialog; both
    /// timers write it, hence its lock.
    /// </summary>
    private readonly List<string> shown = new List<string>();
    /// <summary>
    /// Answers for the coming boxes, taken one per box in the order the boxes appear; an empty
    /// queue gives OK.
    /// </summary>
    private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
    /// <summary>
    /// Forms already answered, so a box still open on the next 50 ms tick is not recorded or
    /// answered twice.
    /// </summary>
    private readonly HashSet<Form> answered = new HashSet<Form>();
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    /// <summary>
    /// The initializer runs after the constructor, so these override STUB_ADAPTER_FIRMWARE and
    /// STUB_ADAPTER_DIPSW; built without a file, the adapter keeps nothing between runs.
    /// </summary>
    private readonly Adapter adapter = new Adapter { Firmware = "BT62 Ver 1.02", DipSwitch = false };
    /// <summary>
    /// The thread that runs the test and creates the windows; Answer compares against it to tell
    /// which timer should close a box.
    /// </summary>
    private readonly Thread ui = Thread.CurrentThread;
    private readonly System.Threading.Timer offUi;
    private ComSetting com;

    public BT60SettingTests()
    {
        Console.SetOut(trace);
        // Off by default so settings-window updates made from the receive thread do not throw; one
        // test turns it back on.
        Control.CheckForIllegalCrossThreadCalls = false;
        // Each test installs its own adapter, so settings stored by one test never reach the next.
        Port.Device = adapter;
        timer.Tick += Answer;
        // Fires every 50 ms on a pool thread and answers only boxes made off the UI thread, which
        // the UI timer cannot reach while that thread is busy.
        offUi = new System.Threading.Timer(delegate { Answer(null, null); }, null, 50, 50);
    }

    public void Dispose()
    {
        timer.Stop();
        offUi.Dispose();
        // A copy is iterated because disposing a form removes it from Application.OpenForms.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
            f.Dispose();
        }
    }

    private void Answer(object sender, EventArgs e)
    {
        bool onUi = Thread.CurrentThread == ui;
        List<Form> forms;
        // Snapshot taken under a lock because the pool timer reads the collection while the UI
        // thread opens and closes forms.
        lock (Application.OpenForms)
        {
            forms = Application.OpenForms.Cast<Form>().ToList();
        }
        // Both timers may run Answer at once; this lock keeps shown, answers and answered
        // consistent.
        lock (shown)
        {
            foreach (Form f in forms)
            {
                // A form with a private msgbox_text field is taken as a message box, and that
                // field gives its text.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                // The private creator_thread field tells which thread made the form; each timer
                // handles only the forms of its own side.
                bool fromUi = typeof(Control).GetField("creator_thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f) == ui;
                // answered.Add is false for a form seen before, so each box is recorded and
                // answered once.
                if ((text != null || f is Msg) && fromUi == onUi && answered.Add(f))
                {
                    shown.Add(text != null ? (string)text.GetValue(f) : f.Name);
                    DialogResult result = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                    if (onUi)
                    {
                        // Setting DialogResult on a modal form closes it and makes ShowDialog
                        // return that value.
                        f.DialogResult = result;
                    }
                    else
                    {
                        // Queued to the form's own thread with BeginInvoke, since the pool thread
                        // did not create the form.
                        f.BeginInvoke((MethodInvoker)delegate { f.DialogResult = result; });
                    }
                }
            }
        }
    }

    private static T Find<T>(Control parent, string name) where T : Control
    {
        // Searches all descendants; Single throws when the name matches no control or more than
        // one.
        return (T)parent.Controls.Find(name, true).Single();
    }

    private static void Pump()
    {
        // About 200 ms of message processing, 10 rounds of DoEvents and a 20 ms sleep, so replies
        // raised from the pool thread and timer ticks are handled before the asserts.
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Opens the COM port window, sets its lists by index (baud, data bits, parity, stop bits),
    /// clicks 接続 and returns the settings window once its updates have landed.
    /// </summary>
    private app::BT60Setting.BT60Setting Connect(int baud = 3, int dataBits = 0, int parity = 0, int stopBits = 0, bool dipSw = false)
    {
        // Started before any window opens so that boxes shown during the connect are answered.
        timer.Start();
        com = new ComSetting();
        com.Show();
        // The defaults pick 9600, 8, none and 1, the framing of a fresh adapter; the stub gives no
        // reply while the port and adapter framing differ.
        Find<ComboBox>(com, "Cmb_BaudRate").SelectedIndex = baud;
        Find<ComboBox>(com, "Cmb_DataBits").SelectedIndex = dataBits;
        Find<ComboBox>(com, "Cmb_Parity").SelectedIndex = parity;
        Find<ComboBox>(com, "Cmb_StopBits").SelectedIndex = stopBits;
        Find<CheckBox>(com, "Chk_BaudRate").Checked = dipSw;
        Find<Button>(com, "Btn_Connect").PerformClick();
        Pump();
        // Single throws unless the connect left exactly one settings window open.
        return Application.OpenForms.OfType<app::BT60Setting.BT60Setting>().Single();
    }

    /// <summary>
    /// Returns what was logged after start; an empty string means no command was sent.
    /// </summary>
    private string TraceSince(int start)
    {
        return trace.ToString().Substring(start);
    }

    [Fact]
    public void Reading_ShowsWhatTheAdapterHolds_AndSetIsDisabled()
    {
        // Stored values differ from the defaults so each field proves it was read. Reboot moves
        // the adapter to the new framing, which Connect matches with indexes 9, 1 and 1 (230400,
        // even, 2).
        adapter.BaudRate = 230400;
        adapter.Parity = System.IO.Ports.Parity.Even;
        adapter.StopBits = System.IO.Ports.StopBits.Two;
        adapter.Remote = "0011223344AA";
        adapter.Auth = "4";
        adapter.PinCode = "5678";
        adapter.Reboot();
        // As on Windows under a debugger, a control touched off the UI thread throws.
        Control.CheckForIllegalCrossThreadCalls = true;

        var win = Connect(baud: 9, parity: 1, stopBits: 1);

        Assert.Empty(shown);
        Assert.Equal("0006660A1B2C", Find<Label>(win, "Lbl_BluetoothAdrs").Text);
        Assert.StartsWith("1.02", Find<Label>(win, "Lbl_FirmVersion").Text);
        Assert.Equal("230400", Find<ComboBox>(win, "Cmb_BaudRate").Text);
        Assert.Equal("偶数", Find<ComboBox>(win, "Cmb_Parity").Text);
        Assert.Equal("2", Find<ComboBox>(win, "Cmb_StopBits").Text);
        Assert.Equal("0011223344AA", Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text);
        Assert.Equal("PIN認証", Find<ComboBox>(win, "Cmb_Auth").Text);
        Assert.Equal("5678", Find<TextBox>(win, "Txt_PINCode").Text);
        Assert.True(Find<TextBox>(win, "Txt_PINCode").Visible);
        Assert.False(Find<Button>(win, "Btn_Set").Enabled);
    }

    [Theory]
    [InlineData("GP", "1234", "受信データエラー(22)")]
    [InlineData("GQ", "?\r\n", "受信データエラー(8)")]
    public void Reading_UnexpectedReply_EndsTheReadWithAnError(string command, string reply, string error)
    {
        // The replacement goes out exactly as given, so the GP reply has no line end and the GQ
        // reply is the adapter's error mark; the window must survive the error box.
        adapter.Replies[command] = reply;

        var win = Connect();

        Assert.Contains(error, shown);
        Assert.False(win.IsDisposed);
    }

    [Fact]
    public void Reading_MasterMode_ExitsWithoutAsking()
    {
        // Mode 3 makes the adapter report Auto for GM, which the window shows as マスター.
        adapter.Mode = "3";

        var win = Connect();
        Assert.Equal("マスター", Find<ComboBox>(win, "Cmb_BT62Mode").Text);
        Find<Button>(win, "Btn_Exit").PerformClick();

        Assert.Empty(shown);
        Assert.True(win.IsDisposed);
    }

    [Theory]
    [InlineData("Ver 4.77", true, true)]
    [InlineData("Ver 6.15", false, true)]
    [InlineData("BT62 Ver 1.01", true, false)]
    public void Reading_FollowsTheFirmware(string firmware, bool dataBitsList, bool auth)
    {
        adapter.Firmware = firmware;

        var win = Connect();

        Assert.Empty(shown);
        Assert.Equal(dataBitsList, Find<ComboBox>(win, "Cmb_DataBits").Visible);
        Assert.Equal(!dataBitsList, Find<Label>(win, "Lbl_DataBits").Visible);
        if (!dataBitsList)
        {
            Assert.Equal("8", Find<Label>(win, "Lbl_DataBits").Text);
        }
        Assert.Equal(auth, Find<ComboBox>(win, "Cmb_Auth").Visible);
        // GA in the trace shows whether the authentication setting was queried at all.
        Assert.Equal(auth, trace.ToString().Contains("GA"));
    }

    [Theory]
    [InlineData("BT62 Ver 1.02")]
    [InlineData("Ver 6.30")]
    public void Reading_DipSwitchOn_ShowsMsg(string firmware)
    {
        adapter.Firmware = firmware;
        // With the DIP switch on, the stub answers only at 9600 whatever BaudRate holds, so
        // Connect keeps its default 9600 index.
        adapter.DipSwitch = true;
        adapter.BaudRate = 115200;
        adapter.Reboot();

        var win = Connect(dipSw: true);

        Assert.Equal(new[] { "Msg" }, shown);
        Assert.Equal("9600", Find<ComboBox>(win, "Cmb_BaudRate").Text);
        Assert.False(Find<Button>(win, "Btn_Set").Enabled);
    }

    [Theory]
    [InlineData("BT62 Ver 1.02")]
    [InlineData("BT62 Ver 1.01")]
    public void ModeBackToSlave_DropsTheTypedAddress(string firmware)
    {
        adapter.Firmware = firmware;
        var win = Connect();
        // Index 1 selects the master mode so the address box takes a value; going back to index 0
        // must clear it.
        Find<ComboBox>(win, "Cmb_BT62Mode").SelectedIndex = 1;
        Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text = "0011223344AA";

        Find<ComboBox>(win, "Cmb_BT62Mode").SelectedIndex = 0;

        Assert.Equal("", Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text);
        Assert.False(Find<Button>(win, "Btn_Set").Enabled);
    }

    [Fact]
    public void Set_StoresBaudRateAndParity_ThenRebootsAndCloses()
    {
        var win = Connect();
        int start = trace.ToString().Length;
        // Index 4 is 19200 and parity index 1 is even, as the stored values checked below confirm.
        Find<ComboBox>(win, "Cmb_BaudRate").SelectedIndex = 4;
        Find<ComboBox>(win, "Cmb_Parity").SelectedIndex = 1;
        Assert.True(Find<Button>(win, "Btn_Set").Enabled);

        Find<Button>(win, "Btn_Set").PerformClick();

        // Assert.Single also proves that no other box appeared.
        Assert.EndsWith("の設定を変更しました", Assert.Single(shown));
        Assert.Equal(19200, adapter.BaudRate);
        Assert.Equal(System.IO.Ports.Parity.Even, adapter.Parity);
        Assert.Contains("R,1", TraceSince(start));
        Assert.True(win.IsDisposed);
        Assert.True(com.IsDisposed);
    }

    [Fact]
    public void Set_MasterMode_AsksThenStoresRemoteAddressAndMode()
    {
        var win = Connect();
        Find<ComboBox>(win, "Cmb_BT62Mode").SelectedIndex = 1;
        Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text = "0011223344AA";
        // Yes answers the confirmation the master mode raises; it is recorded as shown[0].
        answers.Enqueue(DialogResult.Yes);

        Find<Button>(win, "Btn_Set").PerformClick();

        Assert.StartsWith("マスターモードへ設定完了後", shown[0]);
        Assert.Equal("0011223344AA", adapter.Remote);
        Assert.Equal("3", adapter.Mode);
    }

    [Theory]
    [InlineData(0, "0", "0")]
    [InlineData(1, "6", "6")]
    public void Set_Firmware630_SwitchesProfileOnlyForMaster(int mode, string storedMode, string profile)
    {
        adapter.Firmware = "Ver 6.30";
        var win = Connect();
        // With firmware 6.30, index 1 stores mode 6 and profile 6, while index 0 leaves both at 0;
        // the parity is changed in both cases.
        Find<ComboBox>(win, "Cmb_BT62Mode").SelectedIndex = mode;
        Find<ComboBox>(win, "Cmb_Parity").SelectedIndex = 1;
        answers.Enqueue(DialogResult.Yes);

        Find<Button>(win, "Btn_Set").PerformClick();

        Assert.Equal(storedMode, adapter.Mode);
        Assert.Equal(profile, adapter.Profile);
    }

    [Fact]
    public void Set_PinAuth_StoresAuthAndPin()
    {
        var win = Connect();
        // Auth index 2 is stored as 4, the value the reading test shows as PIN認証.
        Find<ComboBox>(win, "Cmb_Auth").SelectedIndex = 2;
        Find<TextBox>(win, "Txt_PINCode").Text = "9876";

        Find<Button>(win, "Btn_Set").PerformClick();

        Assert.Equal("4", adapter.Auth);
        Assert.Equal("9876", adapter.PinCode);
    }

    [Fact]
    public void Set_Firmware477With7BitsNoParity1Stop_IsRefusedBeforeSending()
    {
        adapter.Firmware = "Ver 4.77";
        var win = Connect();
        int start = trace.ToString().Length;
        // Seven data bits with the default no parity and one stop bit. The trace since start must
        // stay empty, so the refusal comes before any command.
        Find<ComboBox>(win, "Cmb_DataBits").SelectedIndex = 1;

        Find<Button>(win, "Btn_Set").PerformClick();

        Assert.StartsWith("ファームウェアVer4.77では", shown.Single());
        Assert.Equal("", TraceSince(start));
        Assert.Equal(8, adapter.DataBits);
        Assert.False(win.IsDisposed);
    }

    [Fact]
    public void Set_ErrReply_RestoresTheStoredValueAndStops()
    {
        var win = Connect();
        int start = trace.ToString().Length;
        Find<ComboBox>(win, "Cmb_BT62Mode").SelectedIndex = 1;
        // XYZ fails the adapter's SR check for 12 hex digits, so the reply is ERR. shown[0] is the
        // confirmation answered Yes and shown[1] is the error; SM is never sent and the box goes
        // back to the stored empty address.
        Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text = "XYZ";
        answers.Enqueue(DialogResult.Yes);

        Find<Button>(win, "Btn_Set").PerformClick();

        Assert.Equal("受信データエラー(15)", shown[1]);
        Assert.Equal("", Find<TextBox>(win, "Txt_BluetoothAdrs_Master").Text);
        Assert.DoesNotContain("SM,", TraceSince(start));
        Assert.Equal("0", adapter.Mode);
        Assert.False(win.IsDisposed);
    }

    [Fact]
    public void Exit_Unchanged_RebootsAndEndsTheProgram()
    {
        var win = Connect();
        int start = trace.ToString().Length;

        // With nothing changed, no box appears, the adapter is rebooted with R,1 and both windows
        // close.
        Find<Button>(win, "Btn_Exit").PerformClick();

        Assert.Empty(shown);
        Assert.Contains("R,1", TraceSince(start));
        Assert.True(win.IsDisposed);
        Assert.True(com.IsDisposed);
    }

    [Fact]
    public void Exit_Changed_AsksOnceAndYesRebootsAndCloses()
    {
        var win = Connect();
        int start = trace.ToString().Length;
        Find<ComboBox>(win, "Cmb_Parity").SelectedIndex = 2;
        answers.Enqueue(DialogResult.Yes);
        // The second answer is a tripwire: shown.Single fails if a further box appears and takes
        // No.
        answers.Enqueue(DialogResult.No);

        Find<Button>(win, "Btn_Exit").PerformClick();

        Assert.StartsWith("通信設定が反映されていません", shown.Single());
        Assert.Contains("R,1", TraceSince(start));
        Assert.True(win.IsDisposed);
    }

    [Fact]
    public void Exit_Changed_AsksAndNoKeepsTheWindowOpen()
    {
        var win = Connect();
        int start = trace.ToString().Length;
        Find<ComboBox>(win, "Cmb_Parity").SelectedIndex = 2;
        // No keeps both windows open and sends nothing, so neither R,1 nor any other command
        // reaches the trace.
        answers.Enqueue(DialogResult.No);

        Find<Button>(win, "Btn_Exit").PerformClick();

        Assert.StartsWith("通信設定が反映されていません", shown.Single());
        Assert.Equal("", TraceSince(start));
        Assert.False(win.IsDisposed);
        Assert.False(com.IsDisposed);
    }
}
