/*
 * Stand-in for the network devices (hardware these machines lack): the configuration a device keeps.
 * System information, Ethernet and serial port settings are held as values, because the protocol
 * reads them back in another layout than it writes them; every other block is kept as the bytes of
 * its last set, keyed by its get command, with factory defaults built from the block layouts.
 * New protocol: get = set + 0x4000. Old protocol: the reverse (get 0x00x0, set 0x40x0).
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace DeviceStandIn
{
    class SerialPort
    {
        public ushort Type = 232, State = 1, Mode = 1, Databits = 8, Parity, Stopbits, Flow;
        public ushort UsdgMode = 1, UsdgProto = 1, Enable, BufModeFlag = 1, BufMode = 1, BufFull = 1;
        public uint Baud = 9600, MaxBuf = 0x10000, BufSize;
        public string Name = "";

        public override string ToString()
        {
            return string.Format("type {0} state {1} mode {2} (USDG mode {9} protocol {10}) baud {3} {4}-{5}-{6} flow {7} name '{8}'",
                Type, State, Mode, Baud, Databits, Parity, Stopbits, Flow, Name, UsdgMode, UsdgProto);
        }
    }

    /// <summary>Data (socket) mode of one serial port and the peers it talks to.</summary>
    class DataMode
    {
        public const int MaxPeers = 8;
        public ushort Idle, DataPort, ATPort, TcpResponse, TcpFrameBreak, UdpResponse, UdpFrameBreak, UdpSendEth;
        public ushort PackMode, PackSize = 1024, PackInterval = 1000, PackDisplay = 1;
        public byte[] EndChars = new byte[4];
        public List<IPAddress> PeerIps = new List<IPAddress>();
        public List<ushort> PeerPorts = new List<ushort>(), LocalPorts = new List<ushort>();

        public override string ToString()
        {
            string peers = "";
            for (int i = 0; i < PeerIps.Count; i++)
                peers += " " + PeerIps[i] + ":" + PeerPorts[i] + (i < LocalPorts.Count ? "/" + LocalPorts[i] : "");
            return string.Format("idle {0} data port {1} AT port {2} TCP {3}/{4} UDP {5}/{6}, peers{7}",
                Idle, DataPort, ATPort, TcpResponse, TcpFrameBreak, UdpResponse, UdpFrameBreak, peers.Length > 0 ? peers : " none");
        }
    }

    partial class Device
    {
        string m_Name, m_Desc, m_Password;
        IPAddress[] m_Ip, m_Mask, m_Gw;
        byte[] m_EthFlag;
        ushort[] m_DhcpTimeout;
        ushort m_EthSpeed, m_EthMode;
        uint m_NetProtocol;
        List<IPAddress> m_Access;
        const int AccessMax = 16;
        SerialPort[] m_Ports;
        DataMode[] m_DataModes;
        /// <summary>Blocks other than the modelled ones, as last set, by get command.</summary>
        Dictionary<ushort, byte[]> m_Blocks;
        /// <summary>First-stage hash of the password the device is locked with; null when unlocked.</summary>
        byte[] m_LockHash;
        bool m_Locating;

        /// <summary>Factory defaults: the device's own address, a /8 mask, 9600 8-N-1 ports.</summary>
        void RestoreDefaults()
        {
            m_Name = FactoryName;
            m_Desc = "";
            m_Password = "";
            m_Ip = new IPAddress[2];
            m_Mask = new IPAddress[2];
            m_Gw = new IPAddress[2];
            for (int i = 0; i < 2; i++)
            {
                m_Ip[i] = i == 0 ? Address : IPAddress.Any;
                m_Mask[i] = i < EthCount ? IPAddress.Parse("255.0.0.0") : IPAddress.Any;
                m_Gw[i] = IPAddress.Any;
            }
            m_EthFlag = new byte[2];
            m_DhcpTimeout = new ushort[] { 30, 30 };
            m_EthSpeed = 0;
            m_EthMode = 0;
            m_NetProtocol = 0;
            m_Access = new List<IPAddress>();
            m_Ports = new SerialPort[ComCount];
            m_DataModes = new DataMode[ComCount];
            for (int i = 0; i < ComCount; i++)
            {
                m_Ports[i] = new SerialPort();
                m_DataModes[i] = new DataMode();
                m_DataModes[i].DataPort = (ushort)(4001 + i);
                m_DataModes[i].ATPort = (ushort)(5001 + i);
            }
            m_Blocks = new Dictionary<ushort, byte[]>();
            m_Wlan = new WlanConfig();
            m_LockHash = null;
        }

        byte[] MacOf(int nic)
        {
            byte[] mac = (byte[])Mac.Clone();
            mac[5] += (byte)nic;
            return mac;
        }

        void Note(string text) { Program.Print(Tag + "   " + text); }

        #region New protocol
        /// <summary>auth: the header's session slot, which carries the password hash on a set.</summary>
        byte[] Command(ushort cmd, ushort ver, byte[] p, byte[] auth)
        {
            // a locked device takes changes only with the hash of its password
            if (m_LockHash != null && (cmd & 0x4000) == 0 && cmd != 0x1020 && cmd != 0x0010 && cmd != 0x1010)
            {
                byte[] expected = Password.ForUnlock(m_Session, m_LockHash);
                for (int i = 0; i < 8; i++)
                {
                    if (auth[i] != expected[i])
                    {
                        Note("locked: refused, the request does not carry the password");
                        return Result(1);
                    }
                }
            }
            switch (cmd)
            {
                case 0x0001: SetSysInfoV2(ver, p); return Result(0);
                case 0x0002: SetPortsV2(ver, p); return Result(0);
                case 0x0003: SetEthernetV2(p); return Result(0);
                case 0x4002: Note("get serial ports"); return PortsV2(ver);
                case 0x4003: Note("get Ethernet"); return EthernetV2();
                case 0x4008: Note("get port status"); return MonitorV2();
                case 0x4200:
                case 0x4042: Note("get data mode"); return DataModeV2(ver, p.Length >= 4 ? new Reader(p).I32() : -1);
                case 0x0200:
                case 0x0042: SetDataModeV2(ver, p); return Result(0);
                case 0x4080:
                case 0x4100: Note("get port names"); return PortNamesV2(cmd == 0x4080 ? 0 : 8);
                case 0x0080:
                case 0x0100: SetPortNamesV2(p); return Result(0);
                case 0x4038: return MbusSlaveV3(ver, new Reader(p).I32());
                case 0x0038:
                    m_Blocks[(ushort)(0x4038 + (new Reader(p).U16() << 8))] = p;
                    Note("SET Modbus slave (V3) port " + new Reader(p).U16() + ": " + MbusSlaveV3Text(ver, p));
                    return Result(0);
                case 0x4880: return SlaveIdList(new Reader(p).I32());
                case 0x4881: return AutoScan(p);
                case 0x0400: case 0x0203: case 0x0204: SetWireless(cmd, p); return Result(0);
                case 0x4400: case 0x4800: return WirelessDefaultBlock(cmd, ver);
                case 0x0101: case 0x0102: case 0x0104: case 0x0105: case 0x0107: case 0x0109: case 0x010B: case 0x0004: SetSystemBlock(cmd, ver, p); return Result(0);
                case 0x0010: m_Locating = true; Note("LOCATE: LED blinking"); return Result(0);
                case 0x1010: m_Locating = false; Note("STOP LOCATE: LED normal"); return Result(0);
                case 0x0020:
                    m_LockHash = Password.FromLock(m_Session, new Reader(p).Bytes(8));
                    Note("LOCK: locked with a password");
                    return Result(0);
                case 0x1020:
                    {
                        byte[] given = new Reader(p).Bytes(8);
                        if (m_LockHash != null && Convert.ToBase64String(given) != Convert.ToBase64String(Password.ForUnlock(m_Session, m_LockHash)))
                        {
                            Note("UNLOCK: wrong password, stays locked");
                            return Result(1);
                        }
                        Note(m_LockHash != null ? "UNLOCK: password right, the device stays locked and takes changes that carry it" : "UNLOCK: not locked");
                        return Result(0);
                    }
                case 0x1040: Note("RESET: rebooting (configuration kept)"); return Result(0);
                case 0x1001:
                    RestoreDefaults();
                    Note("RESTORE DEFAULT" + (p.Length > 0 ? " mode " + p[0] : "") + ": factory settings back");
                    return Result(0);
                case 0x1002:
                case 0x1080:
                case 0x10A0: return Transfer(cmd, p);
            }
            if ((cmd & 0x4000) != 0)
                return Get(cmd, ver);
            m_Blocks[(ushort)(cmd | 0x4000)] = p;
            Note(string.Format("set block 0x{0:X4} stored: {1}", cmd | 0x4000, Hex(p)));
            if (cmd == 0x0028 || cmd == 0x0018 || cmd == 0x0106 || cmd == 0x0022)
                ForEachPort(p, (r, id) => Note(string.Format("  port {0}: {1}", id, cmd == 0x0028 ? MbusMasterText(ver, r) : cmd == 0x0018 ? MbusSlaveText(r) :
                    cmd == 0x0022 ? string.Format("control mode idle {0} guard time {1} hang-up '{2}'", r.U16(), r.U16(), r.Str(4)) :
                    string.Format("RFC2217 listen port {0} idle {1} response {2} frame break {3}", r.U16(), r.U16(), r.U16(), r.U16()))));
            return Result(0);
        }

        /// <summary>Calls show with a reader at the fields of each port record (after next and port id).</summary>
        static void ForEachPort(byte[] p, Action<Reader, int> show)
        {
            for (int start = 0; start + 4 <= p.Length; )
            {
                Reader r = new Reader(p);
                r.Pos = start;
                int next = r.U16(), id = r.U16();
                show(r, id);
                if (next <= start) break;
                start = next;
            }
        }

        static string MbusMasterText(ushort ver, Reader r)
        {
            int timeout = r.U16(), n = r.U16(), max = r.U16(), ascii = r.U16();
            string slaves = "";
            if (ver >= 0x0108)
                for (int i = 0; i < n; i++) { slaves += string.Format(" {0}:{1} id {2} offset {3}", r.Ip(), r.U16(), r.U16(), (short)r.U16()); r.U16(); }
            else
            {
                if (ver >= 0x0104) r.Bytes(2 * max);
                r.U32(); r.U32();
                IPAddress[] ips = new IPAddress[n];
                for (int i = 0; i < n; i++) ips[i] = r.Ip();
                for (int i = 0; i < n; i++) { slaves += " " + ips[i] + " id " + r.U16(); r.U16(); }
            }
            return string.Format("Modbus master timeout {0} ASCII char timeout {1}, slaves{2}", timeout, ascii, n > 0 ? slaves : " none");
        }

        static string MbusSlaveText(Reader r)
        {
            int timeout = r.U16(), tcp = r.U16(), n = r.U16();
            r.U16(); uint scan = r.U32(); r.U32();
            string ids = "";
            for (int i = 0; i < n; i++) { ids += " " + (r.U32() & 0xFF); r.Bytes(32); } // ID (description length above), 32-byte description
            return string.Format("Modbus slave timeout {0} TCP port {1} scan time {2}, slaves{3}", timeout, tcp, scan, n > 0 ? ids : " none");
        }

        byte[] Get(ushort cmd, ushort ver)
        {
            byte[] block;
            if (m_Blocks.TryGetValue(cmd, out block))
            {
                Note(string.Format("get block 0x{0:X4}: as last set, {1} byte(s)", cmd, block.Length));
                return block;
            }
            block = DefaultBlock(cmd, ver);
            if (block == null)
            {
                Note(string.Format("get block 0x{0:X4}: unknown to this device, error returned", cmd));
                return Result(1);
            }
            Note(string.Format("get block 0x{0:X4}: factory default, {1} byte(s)", cmd, block.Length));
            return block;
        }

        /// <summary>Factory defaults of the per-port blocks that are kept as bytes.</summary>
        byte[] DefaultBlock(ushort cmd, ushort ver)
        {
            switch (cmd)
            {
                case 0x4012: // virtual COM: host idle, response timeout, then fields by version
                    return PerPort(ver, (w, i) =>
                    {
                        w.U16(0).U16(0);
                        if (ver < 0x0102) return;
                        w.U16(0).U16(0).U16(0);                   // frame break, disable flag, delay
                        if (ver < 0x0103) { w.U16(0); return; }
                        w.U16(0).U16(0).U16(0).U16(0).U16(0).U16(0).U16(0); // buffer threshold/time, RTL, TTL, FCL, FCH, FIFO
                        if (ver >= 0x0105) w.U16(0).U16(0);       // RTS, DTR
                        if (ver >= 0x0107)
                        {
                            w.U16(0).U16(1024).U16(1000).U16(1);  // pack mode, size, interval, display
                            w.Bytes(new byte[4]).Bytes(new byte[16]);
                        }
                    });
                case 0x4022: // control mode: data idle 60 s, guard 1000 ms, hang-up "+"
                    return PerPort(ver, (w, i) => w.U16(60).U16(1000).Bytes(new byte[] { (byte)'+', 0, 0, 0 }));
                case 0x4028: // Modbus master: response timeout 1000 ms, no TCP slaves of 32, ASCII char timeout 100 ms
                    return PerPort(ver, (w, i) =>
                    {
                        w.U16(1000).U16(0).U16(MbusMaxPeers).U16(100);
                        if (ver >= 0x0108) return;                // then one 12-byte record per slave
                        if (ver >= 0x0104) w.Bytes(new byte[2 * MbusMaxPeers]); // ID offsets
                        w.U32(0).U32(0);                          // IP offset, ID offset (0 IPs)
                    });
                case 0x4018: // Modbus slave: timeout 1000 ms, TCP port 502+i, no slave of 32, scan time 3000 ms
                    return PerPort(ver, (w, i) => w.U16(1000).U16(502 + i).U16(0).U16(MbusMaxPeers).U32(3000).U32(0));
                case 0x4106: // RFC2217: listen 4001+i, idle 0, response 0, frame break 0
                    return PerPort(ver, (w, i) => w.U16(4001 + i).U16(0).U16(0).U16(0));
            }
            if (WirelessDefaultBlock(cmd, ver) is byte[] wlan) return wlan;
            if (SystemDefaultBlock(cmd, ver) is byte[] sys) return sys;
            return null;
        }

        /// <summary>One record per serial port: offset of the next record, port id, then the fields.</summary>
        byte[] PerPort(ushort ver, Action<Writer, int> fields)
        {
            Writer w = new Writer();
            for (int i = 0; i < ComCount; i++)
            {
                int start = w.Pos;
                w.U16(0).U16(i);
                fields(w, i);
                w.PutU16(start, w.Pos);
            }
            return w.ToArray();
        }

        const int MbusMaxPeers = 32;

        /// <summary>Names of ports first..first+7: next (0 after the 8th), id, padded length, name.</summary>
        byte[] PortNamesV2(int first)
        {
            Writer w = new Writer();
            for (int i = first; i < first + 8; i++)
            {
                string name = i < ComCount ? m_Ports[i].Name : "";
                int start = w.Pos, padded = (name.Length + 3) / 4 * 4;
                w.U16(0).U16(i).U32((uint)padded).Str(name, padded);
                w.PutU16(start, i % 8 == 7 ? 0 : w.Pos);
            }
            return w.ToArray();
        }

        void SetPortNamesV2(byte[] p)
        {
            Reader r = new Reader(p);
            for (int k = 0; k < 8 && r.Left > 0; k++)
            {
                r.U16();
                int id = r.U16();
                string name = r.Str(r.I32());
                if (id >= ComCount) continue;
                m_Ports[id].Name = name;
                Note("SET port name " + id + ": '" + name + "'");
            }
        }

        /// <summary>Modbus slave mode (V3) of one port: port, TCP port, timeout, max, count, delay, IDs, descriptions, ID map.</summary>
        byte[] MbusSlaveV3(ushort ver, int port)
        {
            byte[] block;
            if (m_Blocks.TryGetValue((ushort)(0x4038 + (port << 8)), out block))
            {
                Note("get Modbus slave (V3) port " + port + ": as last set");
                return block;
            }
            Note("get Modbus slave (V3) port " + port + ": factory default");
            Writer w = new Writer().U16(port).U16(502 + port).U16(1000).U16(MbusMaxPeers).U16(0).U16(0);
            w.Bytes(new byte[2 * MbusMaxPeers]).Bytes(new byte[32 * MbusMaxPeers]);
            if (ver >= 0x0104) w.Bytes(new byte[2 * MbusMaxPeers]);
            return w.ToArray();
        }

        string MbusSlaveV3Text(ushort ver, byte[] p)
        {
            Reader r = new Reader(p);
            r.U16();
            int tcp = r.U16(), timeout = r.U16(), max = r.U16(), n = r.U16(), delay = r.U16();
            string ids = "";
            for (int i = 0; i < max; i++) { ushort id = r.U16(); if (i < n) ids += " " + id; }
            r.Bytes(32 * max);
            if (ver >= 0x0104)
                for (int i = 0; i < n; i++) ids += (i == 0 ? ", map" : "") + " " + r.U16();
            return string.Format("TCP port {0} timeout {1} delay {2}, slaves{3}", tcp, timeout, delay, n > 0 ? ids : " none");
        }

        /// <summary>Scan of a port's serial line: the Modbus slaves present there (option mbus=).</summary>
        byte[] SlaveIdList(int port)
        {
            Note("SCAN slave IDs on port " + port + ": found " + (MbusSlaves.Count > 0 ? string.Join(" ", MbusSlaves) : "none"));
            Writer w = new Writer().U16(port).U16(MbusMaxPeers).U16(Math.Min(MbusSlaves.Count, MbusMaxPeers)).U16(0);
            for (int i = 0; i < Math.Min(MbusSlaves.Count, MbusMaxPeers); i++)
                w.U32(MbusSlaves[i]);
            return w.ToArray();
        }

        int m_ScanStart, m_ScanEnd;

        /// <summary>
        /// Auto scan (V3): Scan starts probing start..end (status Scanning), Get reports the
        /// finished scan (status Idle, one status byte per ID: 1 found, 2 timed out), Cancel stops it.
        /// </summary>
        byte[] AutoScan(byte[] p)
        {
            Reader r = new Reader(p);
            ushort port = r.U16(), command = r.U16(), status = r.U16(), timeout = r.U16(), start = r.U16(), end = r.U16();
            if (command == 1) { m_ScanStart = start; m_ScanEnd = Math.Min((int)end, 255); }
            byte[] found = new byte[256];
            if (command == 2)
                for (int id = m_ScanStart; id <= m_ScanEnd; id++)
                    found[id] = (byte)(MbusSlaves.Contains((uint)id) ? 1 : 2);
            Note(string.Format("AUTO SCAN port {0} {1} IDs {2}-{3}{4}", port, command == 1 ? "start, timeout " + timeout : command == 2 ? "get" : "cancel",
                m_ScanStart, m_ScanEnd, command == 2 ? ": found " + string.Join(" ", MbusSlaves.FindAll(id => id >= m_ScanStart && id <= m_ScanEnd)) : ""));
            return new Writer().U16(port).U16(command).U16(command == 1 ? 1 : command == 3 ? 2 : 0).U16(timeout)
                .U16(m_ScanStart).U16(m_ScanEnd).U16(command == 1 ? m_ScanStart : m_ScanEnd).U16(0).Bytes(found).ToArray();
        }

        byte[] SysInfoV2(ushort ver)
        {
            Writer w = new Writer();
            w.U16(FwMajor).U16(FwMinor).U16(1).U16(0);
            for (int i = 0; i < 2; i++)
                w.Bytes(MacOf(i)).U16(i).Ip(m_Ip[i]).Ip(m_Mask[i]).Ip(m_Gw[i]);
            w.Bytes(m_Session).U8(0).U8(m_LockHash != null ? 1 : 0).U16(AccessMax).U16(m_Access.Count);
            w.Bytes(m_EthFlag);
            byte[] name = Encoding.ASCII.GetBytes(m_Name), desc = Encoding.ASCII.GetBytes(m_Desc);
            int nameOffset = m_Access.Count * 4;
            w.U32(0).U32((uint)name.Length).U32((uint)nameOffset).U32((uint)desc.Length).U32((uint)(nameOffset + name.Length));
            if (ver >= 0x0109)
                w.U16(m_DhcpTimeout[0]).U16(m_DhcpTimeout[1]);
            foreach (IPAddress a in m_Access)
                w.Ip(a);
            return w.Bytes(name).Bytes(desc).ToArray();
        }

        void SetSysInfoV2(ushort ver, byte[] p)
        {
            Reader r = new Reader(p);
            for (int i = 0; i < 2; i++)
            {
                r.Bytes(8); // MAC and port id
                IPAddress ip = r.Ip(), mask = r.Ip(), gw = r.Ip();
                if (i < EthCount) { m_Ip[i] = ip; m_Mask[i] = mask; m_Gw[i] = gw; }
            }
            ushort passwordFlag = r.U16();
            r.U16();
            int accessNum = r.U16();
            m_EthFlag = r.Bytes(2);
            int accessOffset = r.I32();
            int nameLength = r.I32(), nameOffset = r.I32(), descLength = r.I32(), descOffset = r.I32();
            int pwdLength = r.I32(), pwdOffset = r.I32();
            if (ver >= 0x0109) { m_DhcpTimeout[0] = r.U16(); m_DhcpTimeout[1] = r.U16(); }
            int b = r.Pos;
            r.Pos = b + accessOffset;
            m_Access = new List<IPAddress>();
            for (int i = 0; i < Math.Min(accessNum, AccessMax); i++)
                m_Access.Add(r.Ip());
            r.Pos = b + nameOffset; m_Name = r.Str(nameLength);
            r.Pos = b + descOffset; m_Desc = r.Str(descLength);
            r.Pos = b + pwdOffset; string pwd = r.Str(pwdLength);
            if (passwordFlag != 0)
                m_Password = pwd;
            Note(string.Format("SET system: name '{0}' description '{1}' IP {2}/{3} gw {4}, modes {5}/{6}, DHCP timeouts {7}/{8}, {9} accessible IP(s), password flag {10}",
                m_Name, m_Desc, m_Ip[0], m_Mask[0], m_Gw[0], m_EthFlag[0], m_EthFlag[1], m_DhcpTimeout[0], m_DhcpTimeout[1], m_Access.Count, passwordFlag));
            if (!m_Ip[0].Equals(Address))
                Note("(the stand-in keeps listening on " + Address + ")");
        }

        /// <summary>
        /// The get layout has the peer limit after the peer count; the set has a reserved word at the end instead.
        /// A get naming a port (only >= 0) answers with that port's record alone.
        /// </summary>
        byte[] DataModeV2(ushort ver, int only)
        {
            Writer w = new Writer();
            for (int i = 0; i < ComCount; i++)
            {
                if (only >= 0 && i != only)
                    continue;
                DataMode d = m_DataModes[i];
                int start = w.Pos, n = d.PeerIps.Count;
                w.U16(0).U16(i).U16(d.Idle).U16(d.DataPort).U16(d.ATPort).U16(n).U16(DataMode.MaxPeers);
                if (ver != 0x0100)
                    w.U16(d.TcpResponse).U16(d.TcpFrameBreak).U16(d.UdpResponse).U16(d.UdpFrameBreak).U16(d.UdpSendEth);
                else
                    w.U16(0);
                if (ver >= 0x0106)
                    w.U16(d.PackMode).U16(d.PackSize).U16(d.PackInterval).U16(d.PackDisplay).Bytes(d.EndChars).Bytes(new byte[64]);
                else if (ver >= 0x0104)
                    for (int k = 0; k < DataMode.MaxPeers; k++)
                        w.U16(k < d.LocalPorts.Count ? d.LocalPorts[k] : 0);
                w.U32(0).U32((uint)(4 * n));
                if (ver >= 0x0106)
                    w.U32((uint)(8 * n));
                foreach (IPAddress a in d.PeerIps)
                    w.Ip(a);
                foreach (ushort port in d.PeerPorts)
                    w.U16(port).U16(0);
                if (ver >= 0x0106)
                    for (int k = 0; k < n; k++)
                        w.U16(k < d.LocalPorts.Count ? d.LocalPorts[k] : 0).U16(0);
                w.PutU16(start, w.Pos);
            }
            return w.ToArray();
        }

        void SetDataModeV2(ushort ver, byte[] p)
        {
            Reader r = new Reader(p);
            for (int i = 0; i < ComCount && r.Left > 0; i++)
            {
                int next = r.U16(), id = r.U16();
                DataMode d = id < ComCount ? m_DataModes[id] : new DataMode();
                d.Idle = r.U16(); d.DataPort = r.U16(); d.ATPort = r.U16();
                int n = Math.Min((int)r.U16(), DataMode.MaxPeers);
                if (ver != 0x0100)
                {
                    d.TcpResponse = r.U16(); d.TcpFrameBreak = r.U16(); d.UdpResponse = r.U16(); d.UdpFrameBreak = r.U16(); d.UdpSendEth = r.U16();
                    r.U16();
                }
                d.LocalPorts = new List<ushort>();
                if (ver >= 0x0106)
                {
                    d.PackMode = r.U16(); d.PackSize = r.U16(); d.PackInterval = r.U16(); d.PackDisplay = r.U16(); d.EndChars = r.Bytes(4);
                    r.Bytes(64);
                }
                else if (ver >= 0x0104)
                    for (int k = 0; k < DataMode.MaxPeers; k++)
                        d.LocalPorts.Add(r.U16());
                r.U32(); r.U32();
                if (ver >= 0x0106)
                    r.U32();
                d.PeerIps = new List<IPAddress>();
                d.PeerPorts = new List<ushort>();
                for (int k = 0; k < n; k++)
                    d.PeerIps.Add(r.Ip());
                for (int k = 0; k < n; k++) { d.PeerPorts.Add(r.U16()); r.U16(); }
                if (ver >= 0x0106)
                    for (int k = 0; k < n; k++) { d.LocalPorts.Add(r.U16()); r.U16(); }
                if (ver >= 0x0104 && ver < 0x0106)
                    d.LocalPorts.RemoveRange(n, d.LocalPorts.Count - n);
                Note("SET data mode " + id + ": " + d);
                if (next >= r.Pos && next <= p.Length)
                    r.Pos = next;
            }
        }

        /// <summary>Port status: monitor mode, next, id, port mode, status (0 = no host connected), hosts.</summary>
        byte[] MonitorV2()
        {
            Writer w = new Writer();
            for (int i = 0; i < ComCount; i++)
            {
                w.U16(0);
                int start = w.Pos;
                w.U16(0).U16(i).U16(m_Ports[i].Mode).U16(0).U16(0);
                w.PutU16(start, w.Pos);
            }
            return w.ToArray();
        }

        /// <summary>152-byte record per Ethernet port; the address travels as text.</summary>
        byte[] EthernetV2()
        {
            Writer w = new Writer();
            for (int i = 0; i < EthCount; i++)
            {
                int start = w.Pos;
                w.U16(0).U16(i).Bytes(MacOf(i)).U16(0).Str(m_Ip[i].ToString(), 128).Ip(m_Mask[i]).Ip(m_Gw[i]);
                w.U16(m_DhcpTimeout[i]).U8(m_EthFlag[i]).U8(0);
                w.PutU16(start, w.Pos);
            }
            return w.ToArray();
        }

        void SetEthernetV2(byte[] p)
        {
            Reader r = new Reader(p);
            for (int i = 0; i < EthCount; i++)
            {
                r.U16();
                int id = r.U16();
                r.Bytes(8);
                string ip = r.Str(128);
                IPAddress mask = r.Ip(), gw = r.Ip();
                ushort timeout = r.U16();
                byte flag = r.U8();
                r.U8();
                if (id >= 2) continue;
                IPAddress parsed;
                if (IPAddress.TryParse(ip, out parsed)) m_Ip[id] = parsed;
                m_Mask[id] = mask; m_Gw[id] = gw; m_DhcpTimeout[id] = timeout; m_EthFlag[id] = flag;
                Note(string.Format("SET Ethernet {0}: IP {1}/{2} gw {3} mode {4} DHCP timeout {5}", id, ip, mask, gw, flag, timeout));
            }
        }

        /// <summary>The get layout: capability masks and baud limits, then the settings.</summary>
        byte[] PortsV2(ushort ver)
        {
            Writer w = new Writer();
            for (int i = 0; i < ComCount; i++)
            {
                SerialPort s = m_Ports[i];
                int start = w.Pos;
                w.U16(0).U16(i);
                w.U16(0x001F).U16(0x0007).U16(0x001E).U16(0x001F).U16(0x0007).U16(0x000F).U16(0x0003).U16(0x0003);
                w.U32(921600).U32(50);
                w.U16(s.State).U16(s.Mode).U16(s.Type).U16(s.Databits).U16(s.Parity).U16(s.Stopbits).U16(s.Flow);
                w.U16(s.UsdgMode).U16(s.UsdgProto).U16(s.Enable).U32(s.Baud);
                if (ver >= 0x0110)
                    w.U16(0).U16(s.BufModeFlag).U16(s.BufMode).U16(s.BufFull).U32(s.MaxBuf).U32(s.BufSize);
                int padded = (s.Name.Length + 3) / 4 * 4;
                w.U32((uint)padded).Str(s.Name, padded);
                w.PutU16(start, w.Pos);
            }
            return w.ToArray();
        }

        void SetPortsV2(ushort ver, byte[] p)
        {
            Reader r = new Reader(p);
            for (int i = 0; i < ComCount && r.Left > 0; i++)
            {
                int next = r.U16(), id = r.U16();
                SerialPort s = id < ComCount ? m_Ports[id] : new SerialPort();
                s.Type = r.U16(); s.State = r.U16(); s.Databits = r.U16(); s.Parity = r.U16(); s.Stopbits = r.U16(); s.Flow = r.U16();
                s.Baud = r.U32(); s.Mode = r.U16(); s.UsdgMode = r.U16(); s.UsdgProto = r.U16(); s.Enable = r.U16();
                if (ver >= 0x0110)
                {
                    r.U16();
                    s.BufModeFlag = r.U16(); s.BufMode = r.U16(); s.BufFull = r.U16(); s.MaxBuf = r.U32(); s.BufSize = r.U32();
                }
                s.Name = r.Str(r.I32());
                Note("SET serial port " + id + ": " + s);
                if (next >= r.Pos && next <= p.Length)
                    r.Pos = next;
            }
        }
        #endregion

        #region Old protocol
        byte[] CommandV1(ushort cmd, byte[] p)
        {
            if (WirelessCommandV1(cmd, p) is byte[] wlan) return wlan;
            switch (cmd)
            {
                case 0x4000: SetSysInfoV1(p); return Result(0);
                case 0x0010: Note("get Ethernet"); return EthInfoV1();
                case 0x4010: SetEthInfoV1(p); return Result(0);
                case 0x0020: Note("get serial ports"); return PortsV1();
                case 0x4020: SetPortsV1(p); return Result(0);
                case 0x40F0: Note("RESET: rebooting (configuration kept)"); return Result(0);
                case 0x40F1:
                    {
                        Reader r = new Reader(p);
                        ushort target = r.U16(), mode = r.U16();
                        uint high = r.U32(), low = r.U32(), time = r.U32();
                        m_Locating = mode != 0;
                        Note(string.Format("LOCATE: target 0x{0:X4} {1:X6}{2:X6}, LED mode {3} ({4}), time 0x{5:X8}", target, high, low, mode, m_Locating ? "blinking" : "normal", time));
                        return Result(0);
                    }
            }
            if ((cmd & 0x4000) == 0)
            {
                byte[] block;
                if (m_Blocks.TryGetValue(cmd, out block))
                {
                    Note(string.Format("get block 0x{0:X4}: as last set, {1} byte(s)", cmd, block.Length));
                    return block;
                }
                if (cmd == 0x0030)
                {
                    // device block: TCP port, inter-character and frame timeouts, flags, config and
                    // peer host, UID-to-slave address, reserved, 32 Modbus hosts at most, none set
                    Note("get block 0x0030: factory default");
                    return new Writer().U16(5202).U16(0).U32(0).U32(0).Ip(IPAddress.Any).Ip(IPAddress.Any)
                        .U16(0).U16(0).U16(32).U16(0).ToArray();
                }
                Note(string.Format("get block 0x{0:X4}: unknown to this device, error returned", cmd));
                return Result(1);
            }
            m_Blocks[(ushort)(cmd & ~0x4000)] = p;
            Note(string.Format("set block 0x{0:X4} stored: {1}", cmd & ~0x4000, Hex(p)));
            return Result(0);
        }

        byte[] SysInfoV1()
        {
            byte[] name = Encoding.ASCII.GetBytes(m_Name), desc = Encoding.ASCII.GetBytes(m_Desc);
            Writer w = new Writer();
            w.U16(FwMajor).U16(FwMinor).U16(1).U16(Type).Bytes(Mac).U16(0);
            w.U32((uint)name.Length).U32(0).U32((uint)desc.Length).U32((uint)name.Length);
            return w.Bytes(name).Bytes(desc).ToArray();
        }

        void SetSysInfoV1(byte[] p)
        {
            Reader r = new Reader(p);
            int nameLength = r.I32(), nameOffset = r.I32(), descLength = r.I32(), descOffset = r.I32();
            int userLength = r.I32(), userOffset = r.I32();
            int b = r.Pos;
            r.Pos = b + nameOffset; m_Name = r.Str(nameLength);
            r.Pos = b + descOffset; m_Desc = r.Str(descLength).Trim();
            r.Pos = b + userOffset; string user = r.Str(userLength);
            Note(string.Format("SET system: name '{0}' description '{1}' user '{2}'", m_Name, m_Desc, user));
        }

        byte[] EthInfoV1()
        {
            return new Writer().U16(0x0003).U16(0x0003).U32(0x0003).U16(m_EthSpeed).U16(m_EthMode).Bytes(Mac).U16(0)
                .U32(m_NetProtocol).Ip(m_Ip[0]).Ip(m_Mask[0]).Ip(m_Gw[0]).ToArray();
        }

        void SetEthInfoV1(byte[] p)
        {
            Reader r = new Reader(p);
            m_EthSpeed = r.U16(); m_EthMode = r.U16();
            r.Bytes(8);
            m_NetProtocol = r.U32();
            m_Ip[0] = r.Ip(); m_Mask[0] = r.Ip(); m_Gw[0] = r.Ip();
            Note(string.Format("SET Ethernet: speed {0} mode {1} protocol {2} IP {3}/{4} gw {5}", m_EthSpeed, m_EthMode, m_NetProtocol, m_Ip[0], m_Mask[0], m_Gw[0]));
        }

        byte[] PortsV1()
        {
            Writer w = new Writer();
            for (int i = 0; i < ComCount; i++)
            {
                SerialPort s = m_Ports[i];
                int start = w.Pos;
                w.U16(0).U16(i).U16(0x0007).U16(0x001E).U16(0x001F).U16(0x0007).U16(0x000F);
                w.U16(s.Type).U16(s.Databits).U16(s.Parity).U16(s.Stopbits).U16(s.Flow).U16(s.State).U16(0);
                w.U32(921600).U32(50).U32(s.Baud).U32(0);
                int padded = (s.Name.Length + 3) / 4 * 4;
                w.U32((uint)padded).Str(s.Name, padded);
                w.PutU16(start, i == ComCount - 1 ? 0 : w.Pos);
            }
            return w.ToArray();
        }

        void SetPortsV1(byte[] p)
        {
            Reader r = new Reader(p);
            for (int i = 0; i < ComCount && r.Left > 0; i++)
            {
                int next = r.U16(), id = r.U16();
                SerialPort s = id < ComCount ? m_Ports[id] : new SerialPort();
                s.Type = r.U16(); s.State = r.U16(); s.Databits = r.U16(); s.Parity = r.U16(); s.Stopbits = r.U16(); s.Flow = r.U16();
                s.Baud = r.U32();
                r.U32();
                s.Name = r.Str(r.I32());
                Note("SET serial port " + id + ": " + s + string.Format(" (state: host idle timeout {0} min {1})", s.State & 0xFF, s.State >> 12 == 1 ? "on" : "off"));
                if (next == 0)
                    break;
                r.Pos = next;
            }
        }
        #endregion

        static string Hex(byte[] p)
        {
            string hex = BitConverter.ToString(p, 0, Math.Min(p.Length, 48));
            return p.Length > 48 ? hex + "... (" + p.Length + " bytes)" : hex;
        }
    }
}
