/*
 * Sends FTP connection details to the device as a query and reads back one status word.
 * FtpInformation holds the address, port, band and two fixed 32-byte credential buffers.
 * GetQueryDataBlob writes those fields plus one reserved byte in a fixed order. ParseDataBlob
 * converts the reply from network byte order, and Reply reports true when the result is zero.
 */
using System;
using System.Net;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class ScanWLanSignalApMsg : ConfigDataBase
    {
        public class FtpInformation
        {
            public FtpInformation()
            {
            }

            /// <summary>
            /// Both credential buffers have this length. The getters return the buffers themselves,
            /// not copies.
            /// </summary>
            public static readonly int MAX_STR_LENGTH = 32;
            public IPAddress IP = IPAddress.None;
            public ushort Port = 21;
            public byte Band;
            private byte[] m_user_name = new byte[MAX_STR_LENGTH];
            private byte[] m_password = new byte[MAX_STR_LENGTH];

            public byte[] UserName
            {
                get { return m_user_name; }
                // Clears the buffer and then copies the new bytes in, so a 3-byte name leaves
                // bytes 3 to 31 as zero. A value longer than 32 bytes makes Array.Copy throw
                // ArgumentException after the buffer has already been cleared.
                set
                {
                    Array.Clear(m_user_name, 0, MAX_STR_LENGTH);
                    Array.Copy(value, 0, m_user_name, 0, value.Length);
                }
            }

            public byte[] Password
            {
                get { return m_password; }
                set
                {
                    Array.Clear(m_password, 0, MAX_STR_LENGTH);
                    Array.Copy(value, 0, m_password, 0, value.Length);
                }
            }
        }

        private ScanWLanSignalApMsg.FtpInformation m_ftp_info;
        private byte m_reserved;
        private uint m_reply;
        
        public ScanWLanSignalApMsg()
        {
            this.m_ftp_info = new ScanWLanSignalApMsg.FtpInformation();
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.ControllerQueryMsgExt; }
        }

        public override bool IsDirty
        {
            get { return true;}
            set { base.IsDirty = value; }
        }
        public ScanWLanSignalApMsg.FtpInformation FtpInfo
        {
            get { return m_ftp_info; }
            set { m_ftp_info = value; }
        }
        /// <summary>
        /// True only when the decoded status word is zero. m_reply starts at 0, so this also reads
        /// true before any reply has been parsed.
        /// </summary>
        public bool Reply
        {
            get { return m_reply == 0; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);
                // The write order IP, port, band, user name, password, reserved byte forms the
                // request layout. If FtpInfo was set to null, the first access here throws, and
                // the general handler logs it and returns -1.
                xmsStream.Serialize(m_ftp_info.IP);
                xmsStream.Serialize(m_ftp_info.Port);
                xmsStream.Serialize(m_ftp_info.Band);
                xmsStream.Serialize(m_ftp_info.UserName);
                xmsStream.Serialize(m_ftp_info.Password);
                xmsStream.Serialize(m_reserved);

                int nResult = xmsStream.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)xmsStream.Current;
                base.GetQueryDataBlob(dataBuffer);
                return nResult;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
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
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(data, offset);
                xmsStream.Seek(HEADER_SIZE);
                // ntoh puts the network-order status word into host order before Reply compares it
                // with zero.
                this.m_reply = SelnoviaNetUtil.ntoh(xmsStream.Deserilize(this.m_reply));
                base.ParseDataBlob(data, 0);
                base.OnDataUpdated(this);
                return xmsStream.Current;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return -1;
            }
        }
    }
}
