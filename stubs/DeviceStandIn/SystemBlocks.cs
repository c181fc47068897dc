/*
 * Stand-in for the network devices (hardware these machines lack): the system-side blocks of the new
 * protocol (SNMP agent and alerts, DNS, serial-line counters, clock/NTP, services, LLDP, PoE, MQTT,
 * port events), with their factory defaults in the layouts the device sends them. A set is kept as
 * the block a later get returns; where the get layout differs from the set layout (PoE, port events)
 * or the value runs on (the clock), the get block is built from the set.
 */
using System;
using System.Net;
using System.Text;

namespace DeviceStandIn
{
    partial class Device
    {
        const int SnmpStrings = 14, PoePorts = 8, EventCount = 4, MqttServers = 3;

        /// <summary>Factory default (or, for the clock, the running value) of a system-side get block; null when unknown.</summary>
        byte[] SystemDefaultBlock(ushort cmd, ushort ver)
        {
            Writer w = new Writer();
            switch (cmd)
            {
                case 0x4101: // SNMP: trap version, 7 system alerts, DCD/DSR alerts of 16 ports, then 14 strings by length/offset
                    {
                        w.U16(1);
                        for (int i = 0; i < 7 + 64; i++) w.U16(0);
                        string[] s = { "", "", "", "", "", "", "", "", "", "public", "", "", "public", "private" };
                        return Strings(w, s);
                    }
                case 0x4102: // DNS of each Ethernet port: next, id, enable, 2 servers, DHCP timeout, reserved
                    for (int i = 0; i < 2; i++)
                    {
                        int start = w.Pos;
                        w.U16(0).U16(i).U32(0).Ip(IPAddress.Any).Ip(IPAddress.Any).U16(m_DhcpTimeout[i]).U16(0).Bytes(new byte[31 * 4]);
                        w.PutU16(start, w.Pos);
                    }
                    return w.ToArray();
                case 0x4103: // serial line state and counters of each port
                    for (int i = 0; i < ComCount; i++)
                    {
                        SerialPort s = m_Ports[i];
                        int start = w.Pos;
                        w.U16(i).U16(0).U32(s.Baud).U16(s.Databits).U16(s.Stopbits).U16(s.Parity);
                        w.U16(s.Flow == 1 ? 1 : 0).U16(s.Flow == 2 ? 1 : 0).U16(s.Flow == 3 ? 1 : 0);
                        w.U16(1).U16(1).U16(1).U16(1).U16(0).U16(0).U32(0).U32(0).U32(0).U32(0);
                        w.PutU16(start + 2, w.Pos);
                    }
                    return w.ToArray();
                case 0x4104: // clock: time zone, date, time, daylight saving, NTP server
                    {
                        byte[] set;
                        short zone = 0;
                        TimeSpan offset = TimeSpan.Zero;
                        byte[] dst = new byte[10];
                        string ntp = "pool.ntp.org";
                        if (m_Blocks.TryGetValue(0x0104, out set))
                        {
                            Note("clock: as last set, running on since");
                            Reader r = new Reader(set);
                            zone = (short)r.U16();
                            DateTime was = new DateTime(r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16());
                            offset = was - m_ClockSetAt;
                            dst = r.Bytes(10);
                            int length = r.I32(), skip = r.I32();
                            r.Pos += skip;
                            ntp = r.Str(length);
                        }
                        DateTime now = DateTime.Now + offset;
                        w.U16(zone).U16(now.Year).U16(now.Month).U16(now.Day).U16(now.Hour).U16(now.Minute).U16(now.Second).Bytes(dst);
                        return w.U32((uint)ntp.Length).U32(0).Bytes(Encoding.ASCII.GetBytes(ntp)).ToArray();
                    }
                case 0x4105: // services: web, telnet, SNMP agent; from 0x0112 Modbus mapping, idle time, EEE, BC, BC rate, VIP port, loop detect
                    w.U32(1).U32(1).U32(1);
                    if (ver >= 0x0112)
                        w.U32(0).U32(0).U32(0).U32(0).U32(0).U32(0).U32(0).Bytes(new byte[26 * 4]);
                    return w.ToArray();
                case 0x4107: // LLDP: enabled, every 30 s
                    return w.U16(1).U16(30).Bytes(new byte[32 * 4]).ToArray();
                case 0x4109: // PoE of each switch port: next, id (from 1), enabled, voltage, current, power, temperature, reserved
                    w.Bytes(new byte[16]);
                    for (int i = 1; i <= PoePorts; i++)
                        w.U16(w.Pos + 26).U16(i).U16(1).U16(0).U16(0).U16(0).U16(25).Bytes(new byte[28]);
                    return w.ToArray();
                case 0x410B: // MQTT: enabled, interval, mode, status, current server, 4 ids, 3 brokers, reserved
                    w.U32(0).U16(60).U8(0).U8(0).U8(0).Str("", 32).Str("", 32).Str(FactoryName, 32).Str("", 32);
                    for (int i = 0; i < MqttServers; i++)
                        w.U32(0).U32(0).Str("", 16).Str("", 16).U32(0).U16(1883).Str("", 20);
                    return w.Bytes(new byte[16]).ToArray();
                case 0x4004: // port events: next, id, action flag, action, trigger, server port, reserved, server
                    for (int i = 0; i < EventCount; i++)
                    {
                        int start = w.Pos;
                        w.U16(0).U16(i).U16(0).U16(0).U32(0).U16(0).U16(0).Ip(IPAddress.Any);
                        w.PutU16(start, w.Pos);
                    }
                    return w.ToArray();
            }
            return null;
        }

        DateTime m_ClockSetAt;

        /// <summary>Writes the strings' lengths and offsets, then the strings.</summary>
        static byte[] Strings(Writer w, string[] s)
        {
            int offset = 0;
            foreach (string t in s) { w.U32((uint)t.Length).U32((uint)offset); offset += t.Length; }
            foreach (string t in s) w.Bytes(Encoding.ASCII.GetBytes(t));
            return w.ToArray();
        }

        /// <summary>Keeps a system-side set as the block a later get returns, and prints what it holds.</summary>
        void SetSystemBlock(ushort cmd, ushort ver, byte[] p)
        {
            Reader r = new Reader(p);
            Writer w = new Writer();
            string text;
            switch (cmd)
            {
                case 0x0101:
                    {
                        ushort[] head = new ushort[8];
                        for (int i = 0; i < 8; i++) head[i] = r.U16();
                        ushort[] lines = new ushort[64];                // DCD of 16 ports, reserved, DSR of 16 ports, reserved
                        for (int i = 0; i < 64; i++) lines[i] = r.U16();
                        string[] s = StringsOf(r, SnmpStrings);
                        string ports = "";
                        for (int i = 0; i < 16; i++)
                            if (lines[i] != 0 || lines[32 + i] != 0) ports += string.Format("; port {0} DCD alert {1} DSR alert {2}", i + 1, lines[i], lines[32 + i]);
                        text = string.Format("trap v{0}, alerts cold {1} warm {2} auth {3} IP {4} password {5} eth1 {6} eth2 {7}; mail server '{8}' login '{9}' from '{10}' to '{11}' '{12}' '{13}' '{14}'; trap server '{15}' name '{16}'; contact '{17}' location '{18}' read community '{19}' write community '{20}'",
                            head[0], head[1], head[2], head[3], head[4], head[5], head[6], head[7], s[0], s[1], s[3], s[4], s[5], s[6], s[7], s[8], s[9], s[10], s[11], s[12], s[13]) + ports;
                        break;
                    }
                case 0x0102:
                    text = "";
                    while (r.Left >= 16)
                    {
                        int start = r.Pos, next = r.U16(), id = r.U16();
                        text += string.Format("eth {0}: DNS {1} servers {2} {3}; ", id, r.U32() != 0 ? "on" : "off", r.Ip(), r.Ip());
                        if (next <= start || next > p.Length) break;
                        r.Pos = next;
                    }
                    break;
                case 0x0104:
                    {
                        m_ClockSetAt = DateTime.Now;
                        short zone = (short)r.U16();
                        text = string.Format("time zone {0}, {1:D4}-{2:D2}-{3:D2} {4:D2}:{5:D2}:{6:D2}, daylight saving {7} ({8}/{9}-{10}/{11})",
                            zone, r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16(), r.U16());
                        int length = r.I32(), skip = r.I32();
                        r.Pos += skip;
                        text += ", NTP server '" + r.Str(length) + "'";
                        break;
                    }
                case 0x0105:
                    text = string.Format("web {0} telnet {1} SNMP agent {2}", r.U32(), r.U32(), r.U32());
                    if (r.Left >= 28)
                        text += string.Format(", Modbus mapping {0} idle time {1} EEE {2} BC {3} BC rate {4} VIP port {5} loop detect {6}",
                            r.U32(), r.U32(), r.U32(), r.U32(), r.U32(), r.U32(), r.U32());
                    break;
                case 0x0107:
                    text = string.Format("LLDP {0}, interval {1} s", r.U16(), r.U16());
                    break;
                case 0x0109: // set: next, id, enabled, 16 reserved bytes a port
                    text = "";
                    w.Bytes(r.Bytes(16));
                    while (r.Left >= 22)
                    {
                        r.U16();
                        int id = r.U16(), on = r.U16();
                        r.Bytes(16);
                        text += "port " + id + " PoE " + (on != 0 ? "on" : "off") + "; ";
                        w.U16(w.Pos + 26).U16(id).U16(on).U16(0).U16(0).U16(0).U16(25).Bytes(new byte[28]);
                    }
                    p = w.ToArray();
                    break;
                case 0x010B:
                    {
                        text = string.Format("MQTT {0}, interval {1} s, mode {2}, status {3}, server {4}, group '{5}' node '{6}' device '{7}' host '{8}'",
                            r.U32(), r.U16(), r.U8(), r.U8(), r.U8(), r.Str(32), r.Str(32), r.Str(32), r.Str(32));
                        for (int i = 0; i < MqttServers && r.Left >= 66; i++)
                            text += string.Format("; broker {0}: {1} TLS {2} user '{3}' password '{4}' {5}:{6} CA '{7}'",
                                i + 1, r.U32(), r.U32(), r.Str(16), r.Str(16), new IPAddress(r.Bytes(4)), r.U16(), r.Str(20));
                        break;
                    }
                default: // 0x0004 port events; set: next, id, action, server port, trigger, server
                    text = "";
                    for (int i = 0; i < EventCount && r.Left >= 16; i++)
                    {
                        int start = w.Pos;
                        r.U16();
                        int id = r.U16(), action = r.U16(), port = r.U16();
                        uint trigger = r.U32();
                        IPAddress server = r.Ip();
                        text += string.Format("event {0}: action {1} trigger 0x{2:X} server {3}:{4}; ", id, action, trigger, server, port);
                        w.U16(0).U16(id).U16(1).U16(action).U32(trigger).U16(port).U16(0).Ip(server);
                        w.PutU16(start, w.Pos);
                    }
                    p = w.ToArray();
                    break;
            }
            m_Blocks[(ushort)(cmd == 0x0104 ? cmd : cmd | 0x4000)] = p;
            Note(string.Format("SET block 0x{0:X4}: {1}", cmd, text));
        }

        static string[] StringsOf(Reader r, int count)
        {
            int[] length = new int[count], offset = new int[count];
            for (int i = 0; i < count; i++) { length[i] = r.I32(); offset[i] = r.I32(); }
            int b = r.Pos;
            string[] s = new string[count];
            for (int i = 0; i < count; i++) { r.Pos = b + offset[i]; s[i] = r.Str(length[i]); }
            return s;
        }
    }
}
