/*
 * Stand-in for the network devices (serial device servers) that the program finds and configures,
 * hardware these machines lack. Written from the configuration protocol alone: it references no part
 * of the program. One process plays one or more devices, each on its own 127.0.0.x address:
 * new-protocol devices on UDP and TCP 5058, old-protocol devices on UDP 5048, always replying from
 * the port they listen on. Each device answers the discovery query with its system information,
 * keeps its configuration blocks (factory defaults until a set changes them), answers a get with
 * what it holds and a set by storing it, and acknowledges lock, unlock, reset, restore default,
 * locate and stop locate, and takes firmware and CA files and sends its image (Transfers.cs). It prints every request it receives with the values it decoded.
 *
 * Usage: mono DeviceStandIn.exe [-f file] [device ...]
 *   device = address,type,MAC,name,firmware[,old][,eth=N][,com=N][,ver=0xNNNN][,mbus=ID/ID...]
 *   e.g.     127.0.0.2,0x1521,02-00-00-15-21-01,EKI-1521,1.20,eth=2,com=1
 *   A file holds one device a line in the same form ('#' starts a comment). Without arguments the
 *   file DeviceStandIn.txt beside the program is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    static class Program
    {
        static readonly object s_PrintLock = new object();

        public static void Print(string text)
        {
            lock (s_PrintLock)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + text);
                Console.Out.Flush();
            }
        }

        static int Main(string[] args)
        {
            List<Device> devices = new List<Device>();
            try
            {
                if (args.Length == 0)
                    args = new string[] { "-f", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.txt") };
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == "-f" && i + 1 < args.Length)
                    {
                        foreach (string line in File.ReadAllLines(args[++i]))
                        {
                            string text = line.Split('#')[0].Trim();
                            if (text.Length > 0)
                                devices.Add(Device.Parse(text));
                        }
                    }
                    else
                        devices.Add(Device.Parse(args[i]));
                }
                if (devices.Count == 0)
                    throw new ArgumentException("no device given");
                foreach (Device device in devices)
                    device.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DeviceStandIn: " + ex.Message);
                Console.Error.WriteLine("usage: DeviceStandIn.exe [-f file] [address,type,MAC,name,firmware[,old][,eth=N][,com=N][,ver=0xNNNN][,mbus=ID/ID...] ...]");
                return 1;
            }
            Print("ready: " + devices.Count + " device(s)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>
    /// The network side of one device: its sockets and the framing of requests and replies.
    /// The configuration it keeps is in DeviceConfig.cs.
    /// </summary>
    partial class Device
    {
        public const uint Magic = 0x4D414441;
        public const int HeaderSize = 56;
        public const int NewPort = 5058, OldPort = 5048;

        public IPAddress Address;
        public ushort Type;
        public byte[] Mac;
        public string FactoryName;
        public ushort FwMajor, FwMinor;
        public bool Old;
        public int EthCount = 1, ComCount = 1;
        public ushort Version = 0x0103;
        /// <summary>Modbus slave IDs present on the serial lines (option mbus=1/5/17), found by a slave-ID scan.</summary>
        public List<uint> MbusSlaves = new List<uint>();

        byte[] m_Session;

        public uint NodeIdHigh { get { return (uint)(Mac[0] << 16 | Mac[1] << 8 | Mac[2]); } }
        public uint NodeIdLow { get { return (uint)(Mac[3] << 16 | Mac[4] << 8 | Mac[5]); } }
        string Tag { get { return "[" + Address + " " + FactoryName + "]"; } }

        public static Device Parse(string spec)
        {
            string[] f = spec.Split(spec.Contains(",") ? new char[] { ',' } : new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length < 5)
                throw new ArgumentException("device needs address,type,MAC,name,firmware: " + spec);
            Device d = new Device();
            d.Address = IPAddress.Parse(f[0].Trim());
            d.Type = Convert.ToUInt16(f[1].Trim().Replace("0x", ""), 16);
            d.Mac = Array.ConvertAll(f[2].Trim().Split(':', '-'), s => Convert.ToByte(s, 16));
            if (d.Mac.Length != 6)
                throw new ArgumentException("MAC needs 6 bytes: " + f[2]);
            d.FactoryName = f[3].Trim();
            string[] fw = f[4].Trim().Split('.');
            d.FwMajor = ushort.Parse(fw[0]);
            d.FwMinor = fw.Length > 1 ? ushort.Parse(fw[1]) : (ushort)0;
            for (int i = 5; i < f.Length; i++)
            {
                string o = f[i].Trim();
                if (o == "old") { d.Old = true; d.Version = 0x0100; }
                else if (o.StartsWith("eth=")) d.EthCount = int.Parse(o.Substring(4));
                else if (o.StartsWith("com=")) d.ComCount = int.Parse(o.Substring(4));
                else if (o.StartsWith("mbus=")) d.MbusSlaves = new List<string>(o.Substring(5).Split('/')).ConvertAll(uint.Parse);
                else if (o.StartsWith("ver=")) d.Version = Convert.ToUInt16(o.Substring(4).Replace("0x", ""), 16);
                else throw new ArgumentException("unknown option " + o);
            }
            if (d.Version >= 0x0120)
                throw new ArgumentException("ver must stay below 0x0120");
            // a fixed session per device, derived from its MAC
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] h1 = md5.ComputeHash(d.Mac);
                byte[] h2 = md5.ComputeHash(h1);
                d.m_Session = new byte[32];
                Array.Copy(h1, d.m_Session, 16);
                Array.Copy(h2, 0, d.m_Session, 16, 16);
            }
            d.RestoreDefaults();
            return d;
        }

        public void Start()
        {
            int port = Old ? OldPort : NewPort;
            Socket udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udp.Bind(new IPEndPoint(Address, port));
            Background(() => ServeUdp(udp));
            if (!Old)
            {
                TcpListener tcp = new TcpListener(Address, NewPort);
                tcp.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                tcp.Start();
                Background(() => { while (true) { Socket c = tcp.AcceptSocket(); Background(() => ServeTcp(c)); } });
            }
            Program.Print(Tag + string.Format(" type 0x{0:X4}, MAC {1}, firmware {2}.{3:D2}, {4} protocol 0x{5:X4}, UDP {6}{7}, {8} Ethernet, {9} serial port(s)",
                Type, BitConverter.ToString(Mac), FwMajor, FwMinor, Old ? "old" : "new", Version, port, Old ? "" : " and TCP 5058", EthCount, ComCount));
        }

        static void Background(ThreadStart work)
        {
            Thread t = new Thread(work);
            t.IsBackground = true;
            t.Start();
        }

        void ServeUdp(Socket udp)
        {
            byte[] buf = new byte[2048];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = udp.ReceiveFrom(buf, ref from); }
                catch (SocketException) { continue; }
                byte[] reply = Handle(buf, n, "UDP " + from);
                try
                {
                    if (reply != null)
                        udp.SendTo(reply, from);
                }
                catch (SocketException) { }
            }
        }

        /// <summary>Over TCP each request is one header plus its payload; each reply is sent in one write.</summary>
        void ServeTcp(Socket c)
        {
            string from = "TCP " + c.RemoteEndPoint;
            byte[] buf = new byte[HeaderSize + 0x10000];
            try
            {
                while (ReadFull(c, buf, 0, 4) && !ReceiveImage(c, buf) && ReadFull(c, buf, 4, HeaderSize - 4))
                {
                    int n = buf[54] << 8 | buf[55];
                    if (!ReadFull(c, buf, HeaderSize, n))
                        break;
                    byte[] reply = Handle(buf, HeaderSize + n, from);
                    if (reply != null)
                        c.Send(reply);
                }
            }
            catch (SocketException) { }
            c.Close();
        }

        static bool ReadFull(Socket c, byte[] buf, int off, int count)
        {
            while (count > 0)
            {
                int n = c.Receive(buf, off, count, SocketFlags.None);
                if (n <= 0)
                    return false;
                off += n;
                count -= n;
            }
            return true;
        }

        /// <summary>
        /// Checks the header, lets the configuration answer and frames the reply: the request's
        /// message id echoed, the command with 0x8000 added, the device's session.
        /// </summary>
        byte[] Handle(byte[] q, int len, string from)
        {
            Reader r = new Reader(q);
            if (len < HeaderSize || r.U32() != Magic)
                return null;
            uint id = r.U32();
            ushort ver = r.U16(), type = r.U16();
            uint high = r.U32(), low = r.U32();
            r.Bytes(32);
            ushort cmd = r.U16(), n = r.U16();
            if (type != 0xFFFF && type != Type)
                return null;
            bool anyNode = high == 0xFFFFFFFF && low == 0xFFFFFFFF;
            if (!anyNode && (high != NodeIdHigh || low != NodeIdLow))
                return null;
            byte[] payload = new byte[Math.Min(n, len - HeaderSize)];
            Array.Copy(q, HeaderSize, payload, 0, payload.Length);

            byte[] answer;
            lock (this)
            {
                if (cmd == 0x0000)
                {
                    // discovery query: answered only in a protocol version the device speaks
                    if (ver > Version)
                        return null;
                    Program.Print(string.Format("{0} {1} QUERY v0x{2:X4} id {3:X8} -> system information", Tag, from, ver, id));
                    ver = Version;
                    type = Type;
                    high = NodeIdHigh;
                    low = NodeIdLow;
                    answer = Old ? SysInfoV1() : SysInfoV2(Version);
                }
                else
                {
                    Program.Print(string.Format("{0} {1} command 0x{2:X4} v0x{3:X4} id {4:X8}, {5} byte(s)", Tag, from, cmd, ver, id, payload.Length));
                    try
                    {
                        byte[] auth = new byte[32];
                        Array.Copy(q, 20, auth, 0, 32);
                        answer = Old ? CommandV1(cmd, payload) : Command(cmd, ver, payload, auth);
                    }
                    catch (Exception ex)
                    {
                        Program.Print(Tag + "   malformed request: " + ex.Message);
                        answer = Result(2);
                    }
                }
            }
            Writer w = new Writer();
            w.U32(Magic).U32(id).U16(ver).U16(type).U32(high).U32(low).Bytes(m_Session);
            w.U16(cmd | 0x8000).U16(answer.Length).Bytes(answer);
            return w.ToArray();
        }

        /// <summary>Payload of a set's acknowledgement: 0 = done.</summary>
        static byte[] Result(uint code)
        {
            return new Writer().U32(code).ToArray();
        }
    }
}
