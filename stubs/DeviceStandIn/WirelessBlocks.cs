/*
 * Stand-in for the network devices (hardware these machines lack): the wireless side of a device.
 * The WLAN settings of a wireless device server (new protocol get 0x4400 / set 0x0400, old protocol
 * get 0x0060 / set 0x4060: one layout for both, with the capability flags only in the get) are held
 * as values; the site survey (new 0x4800, old 0x0070) lists the access points the device "sees":
 * those of the file AccessPoints.txt beside the program (SSID,MAC,channel,type,encrypted,signal a
 * line), else a small built-in list. The old wireless models take the addresses of an Ethernet set
 * (0x4010) byte-reversed. The access points' own WLAN blocks (0x4203/0x4204, same layout
 * both ways) start from factory defaults and are then kept as last set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DeviceStandIn
{
    /// <summary>One access point heard by the device.</summary>
    class AccessPoint
    {
        public string Ssid;
        public byte[] Mac;
        public byte Channel, NetType = 1, Encrypted, Signal;

        public static List<AccessPoint> Load()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccessPoints.txt");
            string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[] {
                "Office-AP,02-00-00-AA-00-01,1,1,1,82", "Workshop,02-00-00-AA-00-02,6,1,0,64", "Lab-AdHoc,02-00-00-AA-00-03,11,2,1,37" };
            List<AccessPoint> list = new List<AccessPoint>();
            foreach (string line in lines)
            {
                string[] f = line.Split('#')[0].Split(',');
                if (f.Length < 6) continue;
                list.Add(new AccessPoint { Ssid = f[0].Trim(), Mac = Array.ConvertAll(f[1].Trim().Split('-', ':'), s => Convert.ToByte(s, 16)),
                    Channel = byte.Parse(f[2]), NetType = byte.Parse(f[3]), Encrypted = byte.Parse(f[4]), Signal = byte.Parse(f[5]) });
            }
            return list;
        }
    }

    /// <summary>WLAN settings of a wireless device server.</summary>
    class WlanConfig
    {
        public const ushort Version = 0x0102;                 // from 0x0102 on: WEP mode/key index as bytes, WPA key
        public uint Region = 1, Mode = 1, Channel = 6;
        public ushort SpeedCurrent;
        public string Ssid = "any";
        /// <summary>ParaConf (which advanced values the device offers), beacon, RTS, fragment, long/short retry, listen,
        /// DTIM, ATIM, active/passive scan, authentication/association timeout, preamble, antenna, Tx power, config flags.</summary>
        public uint[] Para = { 0x79007, 100, 2432, 2346, 4, 7, 1, 1, 0, 100, 200, 500, 500, 0, 0, 100, 0 };
        /// <summary>WPA type, 3 reserved, roaming enabled, RSSI, boundary, frequency.</summary>
        public byte[] Wpa8 = { 1, 0, 0, 0, 0, 70, 15, 100 };
        public ushort AuthType = 1, WepMode;
        public byte WepKeySelected;
        public string[] WepKeys = { "", "", "", "", "" };     // 64-bit keys 1-4, 128-bit key
        public string WpaKey = "";
    }

    partial class Device
    {
        static readonly List<AccessPoint> s_AccessPoints = AccessPoint.Load();
        WlanConfig m_Wlan;

        /// <summary>The WLAN settings and site survey as they are now, an access point's WLAN factory default (null: not a wireless block).</summary>
        byte[] WirelessDefaultBlock(ushort cmd, ushort ver)
        {
            switch (cmd)
            {
                case 0x4400: Note("get WLAN settings"); return WlanInfo();
                case 0x4800: return SiteSurvey();
                case 0x4203:
                case 0x4204: return WirelessLan(cmd - 0x4203);
            }
            return null;
        }

        /// <summary>Old protocol: get 0x0060 / set 0x4060 WLAN settings, get 0x0070 site survey; null for other commands.</summary>
        byte[] WirelessCommandV1(ushort cmd, byte[] p)
        {
            switch (cmd)
            {
                case 0x0060: Note("get WLAN settings"); return WlanInfo();
                case 0x4060: SetWlanInfo(p); return Result(0);
                case 0x0070: return SiteSurvey();
                case 0x4010:
                    // the wireless models (ADAM-4571W 0xC571, ADAM-4570W 0xC570) take the addresses of an
                    // Ethernet set in reversed byte order; turned round here, the set goes on as usual
                    if (Type == 0xC571 || Type == 0xC570)
                        for (int i = 16; i + 4 <= Math.Min(p.Length, 28); i += 4)
                            Array.Reverse(p, i, 4);
                    break;
            }
            return null;
        }

        byte[] WlanInfo()
        {
            WlanConfig c = m_Wlan;
            AccessPoint joined = s_AccessPoints.Find(a => a.Ssid == c.Ssid && a.NetType == c.Mode);
            Writer w = new Writer().Bytes(BitConverter.GetBytes(0x43464558u)).U16(WlanConfig.Version).U16(0);
            w.U32(0).U32(0).Ip(m_Ip[0]).Ip(m_Mask[0]).Ip(m_Gw[0]).Bytes(new byte[64]);
            w.U32(0x7).U32(c.Region).U32(0x3).U32(c.Mode).U32(c.Channel).U16(500).U16(c.SpeedCurrent);
            ushort[] speeds = { 2, 4, 11, 22, 12, 18, 24, 36, 48, 72, 96, 108 };   // in 500 kbps: 1 to 54 Mbps
            for (int i = 0; i < 32; i++)
                w.U16(i < speeds.Length ? speeds[i] : 0);
            w.Bytes(joined != null ? joined.Mac : new byte[6]).U16(0).U16(0).U16(joined != null ? joined.Ssid.Length : 0).Str(joined != null ? joined.Ssid : "", 32);
            w.Bytes(Mac).U16(0).U16(0).U16(c.Ssid.Length).Str(c.Ssid, 32);
            foreach (uint v in c.Para)
                w.U32(v);
            w.Bytes(new byte[56]).Bytes(c.Wpa8);
            w.U16(0x1F).U16(c.AuthType).U8(c.WepMode).U8(c.WepKeySelected).U16(0x10F).U16(0).U16(0);
            w.U16(0).U16(0).Bytes(new byte[128]).U16(0).U16(0).U16(0).U16(0).Str("", 64).Bytes(new byte[24]);
            w.U8(2).U8(1).U16(0).U16(joined != null ? joined.Signal : 0).U16(joined != null ? joined.Signal : 0);
            return w.U16(0).U16(0).ToArray();
        }

        /// <summary>New protocol sets: 0x0400 WLAN settings, 0x0203/0x0204 an access point's WLAN (kept as set).</summary>
        void SetWireless(ushort cmd, byte[] p)
        {
            if (cmd == 0x0400) { SetWlanInfo(p); return; }
            m_Blocks[(ushort)(cmd | 0x4000)] = p;
            Note("SET WLAN " + (cmd - 0x0203) + ": " + WirelessLanText(p));
        }

        void SetWlanInfo(byte[] p)
        {
            WlanConfig c = m_Wlan;
            Reader r = new Reader(p);
            r.Bytes(4 + 2 + 2 + 4 + 12 + 64);
            c.Region = r.U32(); c.Mode = r.U32(); c.Channel = r.U32(); r.U16(); c.SpeedCurrent = r.U16();
            byte[] station = r.Bytes(6);
            r.Bytes(4);
            int ssidLength = r.U16();
            c.Ssid = r.Str(32);
            if (ssidLength < c.Ssid.Length) c.Ssid = c.Ssid.Substring(0, ssidLength);
            c.Para[0] = r.U32(); r.U32();
            for (int i = 1; i < c.Para.Length; i++) c.Para[i] = r.U32();
            r.Bytes(56);
            c.Wpa8 = r.Bytes(8);
            c.AuthType = r.U16(); c.WepMode = r.U8(); c.WepKeySelected = r.U8();
            ushort changed = r.U16();
            r.U16();
            for (int k = 0; k < 5; k++)
            {
                byte[] cipher = r.Bytes(k < 4 ? 8 : 16);
                if ((changed & (k < 4 ? 1 << k : 0x100)) != 0)
                    c.WepKeys[k] = Encoding.ASCII.GetString(WepDecrypt(cipher, station, k < 4 ? 5 : 13));
            }
            r.Bytes(4 + 128 + 8 + 4 + 128);
            if (r.Left >= 64 + 32) c.WpaKey = r.Str(64);
            Note(string.Format("SET WLAN: SSID '{0}' type {1} region {2} channel {3} rate {4}, authentication {5}, WEP mode {6} key {7} '{8}', WPA type {9} key '{10}', beacon {11} RTS {12} fragment {13}, roaming {14}",
                c.Ssid, c.Mode, c.Region, c.Channel, c.SpeedCurrent, c.AuthType, c.WepMode, c.WepKeySelected + 1,
                c.WepMode == 2 ? c.WepKeys[4] : c.WepKeys[Math.Min((int)c.WepKeySelected, 3)], c.Wpa8[0], c.WpaKey, c.Para[1], c.Para[2], c.Para[3], c.Wpa8[4]));
        }

        /// <summary>The device's WEP key cipher: each byte nibble-swapped, inverted and XORed with the station MAC.</summary>
        static byte[] WepDecrypt(byte[] cipher, byte[] mac, int length)
        {
            byte[] plain = new byte[length];
            for (int i = 0; i < length; i++)
            {
                byte octet = (byte)~(cipher[i] ^ mac[i % 6]);
                plain[i] = (byte)((octet << 4) | (octet >> 4));
            }
            return plain;
        }

        byte[] SiteSurvey()
        {
            Note("SITE SURVEY: " + s_AccessPoints.Count + " access point(s) heard: " + string.Join(", ", s_AccessPoints.ConvertAll(a => a.Ssid + " ch " + a.Channel)));
            Writer w = new Writer().U32(0x41504C53).U16(1).U16(s_AccessPoints.Count).Bytes(new byte[32]);
            foreach (AccessPoint a in s_AccessPoints)
                w.Str(a.Ssid, 32).Bytes(a.Mac).U8(a.Channel).U8(a.NetType).U8(a.Encrypted).U8(a.Signal).U16(0);
            return w.ToArray();
        }

        /// <summary>Factory WLAN of band 0 (2.4 GHz) or 1 (5 GHz): enabled, open, SSID after the device; host byte order.</summary>
        byte[] WirelessLan(int band)
        {
            Note("get WLAN " + band + ": factory default");
            Writer w = new Writer().U8(1).U8(1).U8(0).U8(band).Str(FactoryName + (band == 0 ? "-2.4G" : "-5G"), 38).Bytes(MacOf(band + 1));
            w.U8(0).U8(band).U8(band == 0 ? 1 : 5).U8(0);
            w.Bytes(BitConverter.GetBytes(band == 0 ? 6u : 0u)).Bytes(BitConverter.GetBytes(band == 0 ? 0u : 36u));
            w.U8(0).U8(1);
            for (int k = 0; k < 4; k++) w.Str("", 14).U8(1);
            w.U8(2).U8(1).Str("", 68).U8(0).Str("", 68).Str("", 68).U8(0).U16(0);
            return w.Bytes(new byte[4]).Bytes(BitConverter.GetBytes((ushort)1812)).Str("", 68).Str("", 68).U8(0).U8(0).ToArray();
        }

        /// <summary>A set WLAN block of an access point, as the stand-in prints it.</summary>
        static string WirelessLanText(byte[] p)
        {
            Reader r = new Reader(p);
            r.Bytes(4);
            string ssid = r.Str(38);
            r.Bytes(10);
            uint ch2 = BitConverter.ToUInt32(r.Bytes(4), 0), ch5 = BitConverter.ToUInt32(r.Bytes(4), 0);
            int encryption = r.U8(), wepIndex = r.U8();
            string[] wep = new string[4];
            for (int k = 0; k < 4; k++) { wep[k] = r.Str(14); r.U8(); }
            r.Bytes(2);
            string phrase = r.Str(68);
            return string.Format("SSID '{0}' channel {1}/{2} encryption {3} WEP key {4} '{5}' pass phrase '{6}'", ssid, ch2, ch5, encryption,
                wepIndex, wepIndex >= 1 && wepIndex <= 4 ? wep[wepIndex - 1] : "", phrase);
        }
    }
}
