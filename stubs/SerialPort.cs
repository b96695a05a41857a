// Stand-in for the COM port and the adapter behind it, compiled into the program only off Windows
// (see src/BT60Setting.csproj): Mono's SerialPort never raises DataReceived and cannot open a
// pseudo-terminal here. It offers one port, COM1, with one adapter behind it that keeps its
// settings, answers the commands the program sends, and stays silent while the port's framing
// differs from its own. Each command and reply is written to standard output.
// STUB_ADAPTER_FIRMWARE sets its firmware line, STUB_ADAPTER_DIPSW=1 turns its DIP switch on,
// STUB_ADAPTER_FILE names a text file that keeps COM1's stored settings from one run to the next.
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort : Component
    {
        /// <summary>
        /// The adapter behind COM1. Tests may put a fresh one in place.
        /// </summary>
        public static Adapter Device = new Adapter(Environment.GetEnvironmentVariable("STUB_ADAPTER_FILE"));

        private readonly MemoryStream rx = new MemoryStream();
        private bool fOpen = false;

        /// <summary>
        /// As in the real class, the port adds itself to the container it is given.
        /// </summary>
        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public event SerialDataReceivedEventHandler DataReceived;

        /// <summary>
        /// Setters here take any value, where the real SerialPort rejects out-of-range ones such as
        /// a BaudRate of zero or DataBits outside 5 to 8. Handshake and both timeouts are stored
        /// but never used.
        /// </summary>
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Handshake Handshake { get; set; } = Handshake.None;
        public int ReadTimeout { get; set; } = -1;
        public int WriteTimeout { get; set; } = -1;
        public string PortName { get; set; } = "COM1";
        public bool IsOpen { get { return fOpen; } }

        /// <summary>
        /// Works on a closed port here; the real property throws InvalidOperationException when the
        /// port is not open.
        /// </summary>
        public int BytesToRead
        {
            get { lock (rx) { return (int)(rx.Length - rx.Position); } }
        }

        /// <summary>
        /// Always the one fixed name in this stub, unlike the real method, which lists the ports
        /// the system has.
        /// </summary>
        public static string[] GetPortNames()
        {
            return new string[] { "COM1" };
        }

        /// <summary>
        /// Only the name is checked: opening a port that is already open succeeds here, where the
        /// real SerialPort throws InvalidOperationException.
        /// </summary>
        public void Open()
        {
            if (PortName != "COM1")
            {
                throw new IOException("The port '" + PortName + "' does not exist.");
            }
            fOpen = true;
        }

        public void Close()
        {
            fOpen = false;
        }

        public void DiscardInBuffer()
        {
            lock (rx) { rx.SetLength(0); }
        }

        /// <summary>
        /// Empty in this stub and accepted on a closed port, where the real method throws
        /// InvalidOperationException.
        /// </summary>
        public void DiscardOutBuffer()
        {
        }

        /// <summary>
        /// Returns at once with what is buffered, 0 when nothing is, and ignores both ReadTimeout
        /// and a closed port. The real Read waits for at least one byte and throws TimeoutException
        /// when ReadTimeout runs out.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (rx)
            {
                return rx.Read(buffer, offset, Math.Min(count, BytesToRead));
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!fOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            string reply = Device.Receive(this, Encoding.ASCII.GetString(buffer, offset, count));
            if (reply.Length == 0)
            {
                return;
            }
            lock (rx)
            {
                long pos = rx.Position;
                rx.Seek(0, SeekOrigin.End);
                byte[] bytes = Encoding.ASCII.GetBytes(reply);
                rx.Write(bytes, 0, bytes.Length);
                rx.Position = pos;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                SerialDataReceivedEventHandler handler = DataReceived;
                if (fOpen && handler != null)
                {
                    // The event gets null for its arguments here, where the real port passes a
                    // SerialDataReceivedEventArgs carrying an EventType.
                    handler(this, null);
                }
            });
        }
    }

    /// <summary>
    /// The adapter: its settings as stored, and the framing it talks at until its next reboot.
    /// </summary>
    public class Adapter
    {
        private static readonly int[] Rates = { 1200, 2400, 4800, 9600, 19200, 28800, 38400, 57600, 115200, 230400 };
        private static readonly string[] RateCodes = { "12", "24", "48", "96", "19", "28", "38", "57", "11", "23" };
        private static readonly string[] RateTexts = { "1200", "2400", "4800", "9600", "19.2", "28.8", "38.4", "57.6", "115K", "230K" };

        public string Firmware = Environment.GetEnvironmentVariable("STUB_ADAPTER_FIRMWARE") ?? "BT62 Ver 1.02";
        public bool DipSwitch = Environment.GetEnvironmentVariable("STUB_ADAPTER_DIPSW") == "1";
        public string Address = "0006660A1B2C";
        public string Mode = "0";
        public int BaudRate = 9600;
        public int DataBits = 8;
        public Parity Parity = Parity.None;
        public StopBits StopBits = StopBits.One;
        public string Remote = "";
        public string Auth = "0";
        public string PinCode = "1234";
        public string Profile = "0";
        /// <summary>
        /// Replies that tests put in place of the adapter's own, by command name, sent as they are.
        /// </summary>
        public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();

        private int activeBaudRate;
        private int activeDataBits;
        private Parity activeParity;
        private StopBits activeStopBits;
        private bool fCommand;
        private string line = "";
        private readonly string file;

        public Adapter() : this(null)
        {
        }

        /// <summary>
        /// An adapter that starts from the settings stored in file, if it exists, and stores
        /// them there again after each set command.
        /// </summary>
        public Adapter(string file)
        {
            this.file = file;
            if (file != null && File.Exists(file))
            {
                foreach (string entry in File.ReadAllLines(file))
                {
                    string[] pair = entry.Split(new char[] { '=' }, 2);
                    switch (pair[0])
                    {
                        case "Mode": Mode = pair[1]; break;
                        case "BaudRate": BaudRate = int.Parse(pair[1]); break;
                        case "DataBits": DataBits = int.Parse(pair[1]); break;
                        case "Parity": Parity = (Parity)Enum.Parse(typeof(Parity), pair[1]); break;
                        case "StopBits": StopBits = (StopBits)Enum.Parse(typeof(StopBits), pair[1]); break;
                        case "Remote": Remote = pair[1]; break;
                        case "Auth": Auth = pair[1]; break;
                        case "PinCode": PinCode = pair[1]; break;
                        case "Profile": Profile = pair[1]; break;
                    }
                }
            }
            Reboot();
        }

        /// <summary>
        /// Takes what the port wrote and returns the adapter's reply, empty when it says nothing.
        /// </summary>
        public string Receive(SerialPort port, string text)
        {
            lock (this)
            {
                int baud = DipSwitch ? 9600 : activeBaudRate;
                if (port.BaudRate != baud || port.DataBits != activeDataBits || port.Parity != activeParity || port.StopBits != activeStopBits)
                {
                    Console.WriteLine("{0} > {1}   (no reply: the adapter talks at {2}/{3}/{4}/{5})", port.PortName, text.Trim(), baud, activeDataBits, activeParity, activeStopBits);
                    return "";
                }
                StringBuilder reply = new StringBuilder();
                foreach (char c in text)
                {
                    if (c == '\r')
                    {
                        if (fCommand)
                        {
                            reply.Append(Command(port.PortName, line));
                        }
                        line = "";
                    }
                    else if (c != '\n')
                    {
                        line += c;
                        if (line == "$$$")
                        {
                            fCommand = true;
                            line = "";
                            reply.Append(Answer(port.PortName, "$$$", "CMD"));
                        }
                    }
                }
                return reply.ToString();
            }
        }

        private string Command(string portName, string cmd)
        {
            int comma = cmd.IndexOf(',');
            string name = comma < 0 ? cmd : cmd.Substring(0, comma);
            string arg = comma < 0 ? "" : cmd.Substring(comma + 1);
            string reply;
            if (Replies.TryGetValue(name, out reply))
            {
                Console.WriteLine("{0} > {1}   < {2}", portName, cmd, reply.Trim());
                return reply;
            }
            switch (name)
            {
                case "V": reply = Firmware; break;
                case "GB": reply = Address; break;
                case "GM": reply = Mode == "3" ? "Auto" : Mode == "6" ? "Pair" : "Slav"; break;
                case "GU": reply = DipSwitch ? "9600(dip_sw)" : RateTexts[Array.IndexOf(Rates, BaudRate)]; break;
                case "G7": reply = DataBits == 7 ? "1" : "0"; break;
                case "GL": reply = Parity == Parity.Even ? "Even" : Parity == Parity.Odd ? "Odd" : "None"; break;
                case "GQ": reply = StopBits == StopBits.Two ? "100" : "0"; break;
                case "GR": reply = Remote.Length == 0 ? "NOT SET" : Remote; break;
                case "&": reply = "1=OFF,2=OFF,3=OFF,4=" + (DipSwitch ? "ON" : "OFF"); break;
                case "B": reply = (DipSwitch ? 2 : 0).ToString("X2"); break;
                case "GA": reply = Auth; break;
                case "GP": reply = PinCode; break;
                case "SU": reply = Store(Array.IndexOf(RateCodes, arg) >= 0, () => BaudRate = Rates[Array.IndexOf(RateCodes, arg)]); break;
                case "S7": reply = Store(arg == "0" || arg == "1", () => DataBits = arg == "1" ? 7 : 8); break;
                case "SL": reply = Store(arg == "N" || arg == "E" || arg == "O", () => Parity = arg == "E" ? Parity.Even : arg == "O" ? Parity.Odd : Parity.None); break;
                case "SQ": reply = Store(arg == "0" || arg == "256", () => StopBits = arg == "256" ? StopBits.Two : StopBits.One); break;
                case "SA": reply = Store(arg == "0" || arg == "1" || arg == "4", () => Auth = arg); break;
                case "SP": reply = Store(arg.Length > 0 && arg.Length <= 20 && IsMatch(arg, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"), () => PinCode = arg); break;
                case "SR": reply = Store(arg.Length == 12 && IsMatch(arg, "0123456789ABCDEFabcdef"), () => Remote = arg); break;
                case "SM": reply = Store(arg == "0" || arg == "3" || arg == "6", () => Mode = arg); break;
                case "S~": reply = Store(arg.Length == 1 && IsMatch(arg, "0123456"), () => Profile = arg); break;
                case "R":
                    if (arg != "1")
                    {
                        reply = "?";
                        break;
                    }
                    Reboot();
                    reply = "Reboot!";
                    break;
                default: reply = "?"; break;
            }
            return Answer(portName, cmd, reply);
        }

        /// <summary>
        /// Restarts the adapter: it leaves command mode and talks at its stored framing.
        /// </summary>
        public void Reboot()
        {
            activeBaudRate = BaudRate;
            activeDataBits = DataBits;
            activeParity = Parity;
            activeStopBits = StopBits;
            fCommand = false;
        }

        private string Store(bool fValid, Action store)
        {
            if (!fValid)
            {
                return "ERR";
            }
            store();
            if (file != null)
            {
                File.WriteAllLines(file, new string[] { "Mode=" + Mode, "BaudRate=" + BaudRate, "DataBits=" + DataBits,
                    "Parity=" + Parity, "StopBits=" + StopBits, "Remote=" + Remote, "Auth=" + Auth, "PinCode=" + PinCode, "Profile=" + Profile });
            }
            return "AOK";
        }

        private static bool IsMatch(string text, string allowed)
        {
            foreach (char c in text)
            {
                if (allowed.IndexOf(c) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static string Answer(string portName, string cmd, string reply)
        {
            Console.WriteLine("{0} > {1}   < {2}", portName, cmd, reply);
            return reply + "\r\n";
        }
    }
}
