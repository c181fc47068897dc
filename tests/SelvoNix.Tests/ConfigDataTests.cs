using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using SelbeVex;
using Xunit;

namespace SelvoNix.Tests
{
    // Replies laid out as a device sends them (56-byte header, big-endian fields), parsed and answered by
    // the configuration classes themselves.
    public class ConfigDataTests
    {
        const uint MsgId = 0x11223344;
        const ushort DevType = 0x1521;
        static readonly byte[] Mac0 = { 0x02, 0x00, 0x00, 0x12, 0x34, 0x56 };
        static readonly byte[] Mac1 = { 0x02, 0x00, 0x00, 0x12, 0x34, 0x57 };

        class Wire
        {
            public readonly List<byte> B = new List<byte>();
            public Wire U8(int v) { B.Add((byte)v); return this; }
            public Wire U16(int v) { B.Add((byte)(v >> 8)); B.Add((byte)v); return this; }
            public Wire U32(uint v) { U16((int)(v >> 16)); return U16((int)(v & 0xFFFF)); }
            public Wire Raw(byte[] v) { B.AddRange(v); return this; }
            public Wire Ip(string ip) { return Raw(IPAddress.Parse(ip).GetAddressBytes()); }
            public Wire Text(string s, int size) { byte[] f = new byte[size]; Encoding.ASCII.GetBytes(s, 0, s.Length, f, 0); return Raw(f); }
        }

        static byte[] Reply(ushort version, ushort command, Wire payload)
        {
            Wire w = new Wire().U32(ConfigDataBase.CFGMSG_HDRMAGIC).U32(MsgId).U16(version).U16(DevType)
                .U32(0x00020000).U32(0x00123456).Raw(new byte[32]).U16(command | 0x8000).U16(payload.B.Count);
            w.Raw(payload.B.ToArray());
            return w.B.ToArray();
        }

        static ushort Be16(byte[] b, int o) { return (ushort)((b[o] << 8) | b[o + 1]); }
        static int Be32(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }
        static string Ip(byte[] b, int o) { return new IPAddress(new[] { b[o], b[o + 1], b[o + 2], b[o + 3] }).ToString(); }

        static void EthRecord(Wire w, int id, byte[] mac, string ip, string mask, string gw, int dhcpTimeout, int flag)
        {
            w.U16((id + 1) * 152).U16(id).Raw(mac).U16(0).Text(ip, 128).Ip(mask).Ip(gw).U16(dhcpTimeout).U8(flag).U8(0);
        }

        [Fact]
        public void EthernetBaseInfoV2_ParsesReply_AndSetCarriesNewValues()
        {
            Wire p = new Wire();
            EthRecord(p, 0, Mac0, "192.168.1.10", "255.255.255.0", "192.168.1.1", 45, 1);
            EthRecord(p, 1, Mac1, "10.0.0.2", "255.0.0.0", "255.255.255.255", 30, 0);
            EthernetBaseInfoV2 eth = new EthernetBaseInfoV2(2);
            eth.ParseDataBlob(Reply(0x0103, 0x4003, p), 0);

            Assert.Equal("192.168.1.10", eth.EthInfo[0].RemoteAddr);
            Assert.Equal("255.255.255.0", eth.EthInfo[0].SubnetMask.ToString());
            Assert.Equal("192.168.1.1", eth.EthInfo[0].Gateway.ToString());
            Assert.Equal(45, eth.EthInfo[0].DHCPtimeout);
            Assert.Equal(EthernetIpRetrieveModes.Dhcp, eth.EthInfo[0].Mode);
            Assert.Equal("02:00:00:12:34:57", eth.EthInfo[1].MAC.ToString());
            Assert.Equal("0.0.0.0", eth.EthInfo[1].Gateway.ToString());   // 255.255.255.255 means none
            Assert.True(eth.CompareTo(0x00020000, 0x00123457));

            eth.EthInfo[1].RemoteAddr = "10.0.0.99";
            eth.EthInfo[1].SubnetMask = IPAddress.Parse("255.255.0.0");
            eth.EthInfo[1].DHCPtimeout = 60;
            eth.EthInfo[1].Mode = EthernetIpRetrieveModes.All;
            Assert.True(eth.IsDirty);

            byte[] hash = new byte[32];
            hash[0] = 0xA5; hash[31] = 0x5A;
            byte[] buf = new byte[1500];
            int len = eth.GetUpdateDataBlob(buf, hash);

            Assert.Equal(56 + 2 * 152, len);
            Assert.Equal(MsgId, (uint)Be32(buf, 4));
            Assert.Equal(0xA5, buf[20]);
            Assert.Equal(0x5A, buf[51]);
            Assert.Equal((ushort)COMMANDID.SETETHCONF, Be16(buf, 52));
            Assert.Equal(2 * 152, Be16(buf, 54));
            int r = 56 + 152;
            Assert.Equal(2 * 152, Be16(buf, r));                       // offset of the next record
            Assert.Equal(1, Be16(buf, r + 2));
            Assert.Equal("10.0.0.99", Encoding.ASCII.GetString(buf, r + 12, 128).TrimEnd('\0'));
            Assert.Equal("255.255.0.0", Ip(buf, r + 140));
            Assert.Equal(60, Be16(buf, r + 148));
            Assert.Equal(3, buf[r + 150]);
        }

        static Wire SysInfoPayload(int nameOffset)
        {
            Wire p = new Wire().U16(1).U16(40).U16(0x0002).U16(0);
            p.Raw(Mac0).U16(0).Ip("192.168.1.10").Ip("255.255.255.0").Ip("192.168.1.1");
            p.Raw(Mac1).U16(1).Ip("10.0.0.2").Ip("255.0.0.0").Ip("255.255.255.255");
            p.Raw(new byte[32]).U8(0).U8(0).U16(4).U16(1).U8(1).U8(0);
            p.U32(0).U32(6).U32((uint)nameOffset).U32(4).U32(10);   // access list, name, description
            p.U16(20).U16(25);                                      // DHCP timeouts (version 265)
            return p.Ip("192.168.1.100").Text("EKI-01", 6).Text("lab1", 4);
        }

        [Fact]
        public void PortSnmpMonitorInfoV2_ReadsTheBaudRateBeforeTheSerialSettings()
        {
            // port id, next port, baud rate at 0x0014, then data bits, stop bits, parity, flow, line states, counters
            Wire p = new Wire().U16(0).U16(0).U32(115200).U16(7).U16(2).U16(1).U16(1).U16(0).U16(0);
            p.U16(1).U16(1).U16(0).U16(1).U16(0).U16(0).U32(10).U32(20).U32(30).U32(40);
            PortSnmpMonitorInfoV2 monitor = new PortSnmpMonitorInfoV2(1);
            monitor.ParseDataBlob(Reply(0x0103, 0x4103, p), 0);

            SinglePortSnmpMonitorInfoV2 port = monitor.SnmpMonitorInfos[0];
            Assert.Equal(115200u, port.BaudRate);
            Assert.Equal(7, port.DataBits);
            Assert.Equal(2, port.StopBits);
            Assert.Equal(1, port.Parity);
            Assert.Equal(10u, port.TxCount);
        }

        [Fact]
        public void SysInfoV2_ParsesReply_AndSetCarriesNewValues()
        {
            SysInfoV2 sys = new SysInfoV2(2);
            Assert.NotEqual(-1, sys.ParseDataBlob(Reply(265, 0x0000, SysInfoPayload(4)), 0));

            Assert.Equal(1, sys.wFWVMajor);
            Assert.Equal(40, sys.wFWVMinor);
            Assert.Equal("EKI-01", sys.Name);
            Assert.Equal("lab1", sys.Description);
            Assert.Equal("192.168.1.100", sys.GetAccessibleIP(0).ToString());
            Assert.Equal("0.0.0.0", sys.GetDefaultGateway(1).ToString());
            Assert.Equal(25, sys.GetDhcpTimeout(1));
            Assert.True(sys.CompareTo(0x00020000, 0x00123456));

            sys.SetIPAddress(1, IPAddress.Parse("10.0.0.77"));
            sys.SetDhcpTimeout(0, 90);
            sys.Name = "Line-7";
            byte[] buf = new byte[1500];
            int len = sys.GetUpdateDataBlob(buf, new byte[32]);

            int b = 56 + 40 + 8 + 4 + 6 * 4 + 4;                    // start of the lists
            Assert.Equal(b + 4 + 6 + 4, len);
            Assert.Equal((ushort)COMMANDID.SETSYSYCONF, Be16(buf, 52));
            Assert.Equal(265, Be16(buf, 8));
            Assert.Equal(1, Be16(buf, 56 + 26));                       // EthID of NIC 1
            Assert.Equal("10.0.0.77", Ip(buf, 56 + 28));
            Assert.Equal(90, Be16(buf, b - 4));
            Assert.Equal(6, Be32(buf, 56 + 52));                       // name length
            Assert.Equal(4, Be32(buf, 56 + 56));                       // name offset, after the one access IP
            Assert.Equal("192.168.1.100", Ip(buf, b));
            Assert.Equal("Line-7", Encoding.ASCII.GetString(buf, b + 4, 6));
        }

        [Fact]
        public void SysInfoV2_RejectsReplyWithNameOutsideTheMessage()
        {
            SysInfoV2 sys = new SysInfoV2(2);
            Assert.Equal(-1, sys.ParseDataBlob(Reply(265, 0x0000, SysInfoPayload(4000)), 0));
            Assert.Equal(string.Empty, sys.Name);
        }

        [Fact]
        public void EthInfoV1_SetCarriesSpeedModeAndProtocolBigEndian()
        {
            JALBEBEXConfigOld.EthInfoV1 eth = new JALBEBEXConfigOld.EthInfoV1();
            eth.EthSpeed = 2;
            eth.EthMode = 1;
            eth.NetConfigProtocol = 3;
            byte[] buf = new byte[1500];
            eth.GetUpdateDataBlob(buf, new byte[32]);

            Assert.Equal(2, Be16(buf, 56));
            Assert.Equal(1, Be16(buf, 58));
            Assert.Equal(3, Be32(buf, 68));
        }
    }
}
