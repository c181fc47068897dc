/*
 * Builds the request that starts a wireless capture on the device. CapParam splits a start time,
 * band, channel, frame filters and MAC into wire fields, and FtpInfo supplies the upload server.
 * GetQueryDataBlob serializes these fields in a fixed order after the command header.
 * ParseDataBlob reads one 32-bit reply word and raises OnDataUpdated, and the time, filter and MAC
 * fields keep their defaults until CapParam is set.
 */
using SelbeVex;
using System;
using System.Net;

namespace JALBEBEXConfigNew
{
    public class StartWlanCapPkg : JALBEBEXConfigBase.ConfigDataBase
    {
        public class CapPacketParam
        {
            public DateTime StartTime { get; set; }
            public byte Band { get; set; }
            public ushort Channel { get; set; }
            public MANAGEMENT Management { get; set; }
            public CONTROL Control { get; set; }
            public DATA Data { get; set; }
            public MACAddress WirelessMac { get; set; }
            public string UploadFolder { get; set; }
        }

        private ushort m_year;
        private byte m_month;
        private byte m_day;
        private byte m_hour;
        private byte m_min;
        private byte m_sec;
        private byte m_band;
        private ushort m_channel;
        private ushort m_management;
        private ushort m_control;
        private ushort m_data;
        private MACAddress m_wirelessmac;
        private byte[] m_reserved6 = new byte[6];
        private FtpInformation m_ftp_info;
        private byte[] m_reserved2 = new byte[2];
        private UInt32 m_reply;
        public FtpInformation FtpInfo
        {
            get { return m_ftp_info; }
            set { m_ftp_info = value; }
        }

        public CapPacketParam CapParam
        {
            // Write-only. A null value throws NullReferenceException on the first StartTime read,
            // before any field changes.
            set
            {
                // DateTime ranges fit these fields: Year 1–9999 fits a ushort, and Month, Day,
                // Hour, Minute and Second all fit a byte, so the casts never truncate.
                // Milliseconds are dropped.
                m_year = (ushort)value.StartTime.Year;
                m_month = (byte)value.StartTime.Month;
                m_day = (byte)value.StartTime.Day;
                m_hour = (byte)value.StartTime.Hour;
                m_min = (byte)value.StartTime.Minute;
                m_sec = (byte)value.StartTime.Second;
                m_band = value.Band;
                m_channel = value.Channel;
                // Enum values are cast straight to their 16-bit numbers, so ALL is sent as 0x8000;
                // any other value cast into the enum passes through unchanged.
                m_management = (ushort)value.Management;
                m_control = (ushort)value.Control;
                m_data = (ushort)value.Data;
                m_wirelessmac = value.WirelessMac;
            }
        }

        public class FtpInformation
        {
            public static readonly int MAX_STR_LENGTH = 32;
            public IPAddress IP = IPAddress.None;
            public UInt16 Port = 21;
            public byte Band;
            private byte[] m_user_name = new byte[MAX_STR_LENGTH];
            private byte[] m_password = new byte[MAX_STR_LENGTH];

            public byte[] UserName
            {
                get { return m_user_name; }
                // Clears the whole buffer before copying, so 5 bytes in give 5 bytes followed by
                // 27 zeros. More than 32 bytes makes Array.Copy throw ArgumentException, and null
                // throws on value.Length; in both cases the buffer is already cleared.
                set { Array.Clear(m_user_name, 0, MAX_STR_LENGTH); Array.Copy(value, 0, m_user_name, 0, value.Length); }
            }
            public byte[] Password
            {
                get { return m_password; }
                set { Array.Clear(m_password, 0, MAX_STR_LENGTH); Array.Copy(value, 0, m_password, 0, value.Length); }
            }
        }
        /// <summary>
        /// Each filter enum defines only ALL, the top bit of its 16-bit field.
        /// </summary>
        public enum MANAGEMENT : ushort
        {
            ALL = 0x8000
        }
        public enum CONTROL : ushort
        {
            ALL = 0x8000
        }
        public enum DATA : ushort
        {
            ALL = 0x8000
        }

        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.RESP_START_WIRELESS_LAN_CAPTURE; }

        }

        public override bool IsDirty
        {
            get { return true; }
            set { base.IsDirty = value; }
        }

        public StartWlanCapPkg()
            : base()
        {
            m_ftp_info = new FtpInformation();
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                // The wrapper starts HEADER_SIZE into dataBuffer, so Seek(0) puts the first field
                // right after the header and Current counts payload bytes only.
                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                pkg.Seek(0);
                
                // This order is the wire layout: year, month, day, hour, minute, second, band,
                // channel, three filters, MAC, 6 reserved bytes, FTP IP, port, user name,
                // password, 2 reserved bytes.
                pkg.Serialize(m_year);
                pkg.Serialize(m_month);
                pkg.Serialize(m_day);
                pkg.Serialize(m_hour);
                pkg.Serialize(m_min);
                pkg.Serialize(m_sec);
                pkg.Serialize(m_band);
                pkg.Serialize(m_channel);
                pkg.Serialize(m_management);
                pkg.Serialize(m_control);
                pkg.Serialize(m_data);
                pkg.Serialize(m_wirelessmac);
                pkg.Serialize(m_reserved6);
                pkg.Serialize(m_ftp_info.IP);
                pkg.Serialize(m_ftp_info.Port);
                pkg.Serialize(m_ftp_info.UserName);
                pkg.Serialize(m_ftp_info.Password);
                pkg.Serialize(m_reserved2);

                // The result is the payload length plus SIZE_COMMAND_DATA_HEADER. ExtraDataLength
                // is set first, so it is already in place when the base builds the header.
                int ret_size = pkg.Current + SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER;

                base.ExtraDataLength = (ushort)pkg.Current;
                base.GetQueryDataBlob(dataBuffer);

                return ret_size;
            }
            catch (IndexOutOfRangeException e)
            {
                SelbeVex.SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelbeVex.SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            return 0;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);

                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(data, offset);

                pkg.Seek(SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER);

                // The reply is the first 32-bit word after SIZE_COMMAND_DATA_HEADER, passed
                // through SelnoviaNetUtil.ntoh before it is stored. The return value is the
                // position just past it.
                m_reply = SelnoviaNetUtil.ntoh(pkg.Deserilize(m_reply));

                base.ParseDataBlob(data, 0);
                OnDataUpdated(this);

                return pkg.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelbeVex.SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelbeVex.SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }
    }
}
