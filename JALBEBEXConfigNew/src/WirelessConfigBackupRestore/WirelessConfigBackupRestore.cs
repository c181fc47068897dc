/*
 * Backs up and restores the device's wireless configuration through an FTP server.
 * WirelessConfigBackup sends the server address, port and credentials as a query.
 * WirelessConfigRestore sends the same credentials plus a config file name, backup mode, protocol
 * and IP settings as an update. Both read one 32-bit status word from the response, expose it
 * through Reply as true when it is 0, and raise OnDataUpdated. Errors while building or parsing
 * are logged and turned into a -1 result.
 */
using SelbeVex;
using System;
using System.Net;

namespace JALBEBEXConfigNew.WirelessConfigBackupRestore
{
    /// <summary>
    /// Server details shared by both requests. The user name and password are fixed 32-byte
    /// buffers, passed whole to the serializer whatever the text length.
    /// </summary>
    public class FtpInformation
    {
        public static readonly int MAX_STR_LENGTH = 32;

        public IPAddress IP = IPAddress.None;
        public UInt16 Port = 21;
        private byte[] m_user_name = new byte[MAX_STR_LENGTH];
        private byte[] m_password = new byte[MAX_STR_LENGTH];

        public byte[] UserName
        {
            get { return m_user_name; }
            // Clears all 32 bytes, then copies, so a 6-byte name leaves 26 trailing zeros. More
            // than 32 bytes makes Array.Copy throw ArgumentException, and null throws on
            // value.Length, after the buffer is already cleared.
            set { Array.Clear(m_user_name, 0, MAX_STR_LENGTH); Array.Copy(value, 0, m_user_name, 0, value.Length); }
        }
        public byte[] Password
        {
            get { return m_password; }
            set { Array.Clear(m_password, 0, MAX_STR_LENGTH); Array.Copy(value, 0, m_password, 0, value.Length); }
        }

    }
    /// <summary>
    /// Plain holder of restore settings, with a string CfgFile where WirelessConfigRestore uses a
    /// byte buffer.
    /// </summary>
    public class RestoreData
    {
        public byte BackupMode { get; set; }
        public byte Protocol { get; set; }
        public IPAddress IP { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public string CfgFile { get; set; }
    }
    public class WirelessConfigBackup : JALBEBEXConfigBase.ConfigDataBase
    {
        private FtpInformation m_ftp_info;
        private int m_reply;
        /// <summary>
        /// The setter replaces the instance. If it is set to null, GetQueryDataBlob throws on
        /// m_ftp_info.IP, logs it and returns -1.
        /// </summary>
        public FtpInformation FtpInfo
        {
            get { return m_ftp_info; }
            set { m_ftp_info = value; }
        }

        /// <summary>
        /// True only for a reply of exactly 0. Before any parse m_reply is 0, so it also reads true
        /// then.
        /// </summary>
        public bool Reply { get { return m_reply == 0; } }
        
        public WirelessConfigBackup()
            : base()
        {
            m_ftp_info = new FtpInformation();
        }

        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.WIRELESS_CONFIG_BACKUP_REQ; }

        }

        public override bool IsDirty
        {
            get { return true; }
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                pkg.Seek(0);

                // Payload order is IP, port, user name, password. Current counts only these bytes
                // because the wrapper starts HEADER_SIZE into the buffer.
                pkg.Serialize(m_ftp_info.IP);
                pkg.Serialize(m_ftp_info.Port);
                pkg.Serialize(m_ftp_info.UserName);
                pkg.Serialize(m_ftp_info.Password);

                // The result adds SIZE_COMMAND_DATA_HEADER to the payload length. ExtraDataLength
                // is set before the base builds the header.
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

                // The status word sits right after SIZE_COMMAND_DATA_HEADER and passes through
                // SelnoviaNetUtil.ntoh before Reply compares it with 0.
                pkg.Seek(SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER);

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
    public class WirelessConfigRestore : JALBEBEXConfigBase.ConfigDataBase
    {
        private FtpInformation m_ftp_info;
        /// <summary>
        /// Config file name buffer, fixed at FtpInformation.MAX_STR_LENGTH (32) bytes like the
        /// credentials.
        /// </summary>
        private byte[] m_config_name = new byte[FtpInformation.MAX_STR_LENGTH];
        private byte m_backup_mode;
        private byte m_protocol;
        private IPAddress m_ip;
        private IPAddress m_subnet_mask;
        private IPAddress m_gateway;
        private int m_reply;

        public byte[] ConfigFile
        {
            get { return m_config_name; }
            // Same clear-then-copy rule as the credentials: up to 32 bytes, zero padded, and
            // longer input throws.
            set { Array.Clear(m_config_name, 0, FtpInformation.MAX_STR_LENGTH); Array.Copy(value, 0, m_config_name, 0, value.Length); }
        }
        public FtpInformation FtpInfo
        {
            get { return m_ftp_info; }
            set { m_ftp_info = value; }
        }

        /// <summary>
        /// Write-only settings. The IP fields stay null unless set and are serialized as they are.
        /// </summary>
        public byte BackupMode { set { m_backup_mode = value; } }
        public byte Protocol { set { m_protocol = value; } }
        public IPAddress IP { set { m_ip = value; } }
        public IPAddress SubnetMask { set { m_subnet_mask = value; } }
        public IPAddress Gateway { set { m_gateway = value; } }
        
        public bool Reply { get { return m_reply == 0; } }
        
        public WirelessConfigRestore()
            : base()
        {
            m_ftp_info = new FtpInformation();
        }
        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.WIRELESS_CONFIG_RESTORE_REQ; }
        }

        public override bool IsDirty
        {
            get { return true; }
            set { base.IsDirty = value; }
        }

        /// <summary>
        /// The restore is sent as an update, so the query path writes nothing and returns 0.
        /// </summary>
        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            return 0;
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                pkg.Seek(0);

                // Payload order is FTP IP, port, user name, password, config name, backup mode,
                // protocol, IP, subnet mask, gateway.
                pkg.Serialize(m_ftp_info.IP);
                pkg.Serialize(m_ftp_info.Port);
                pkg.Serialize(m_ftp_info.UserName);
                pkg.Serialize(m_ftp_info.Password);
                pkg.Serialize(m_config_name);
                pkg.Serialize(m_backup_mode);
                pkg.Serialize(m_protocol);
                pkg.Serialize(m_ip);
                pkg.Serialize(m_subnet_mask);
                pkg.Serialize(m_gateway);

                // The result is the payload length plus HEADER_SIZE. An exception anywhere above,
                // such as from a null FtpInfo, is logged and returns -1.
                int ret_size = pkg.Current + HEADER_SIZE;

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

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);

                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(data, offset);

                pkg.Seek(SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER);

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
