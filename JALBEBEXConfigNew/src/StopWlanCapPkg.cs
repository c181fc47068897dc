/*
 * Stops a running wireless capture. The update request carries only the command header, and the
 * response gives a remaining file count and the last file name. ParseDataBlob stores the raw bytes
 * and raises OnDataUpdated, and RespInfo decodes them on each read.
 */
using SelbeVex;
using System;
using System.Text;

namespace JALBEBEXConfigNew
{
    public class StopWlanCapPkg : JALBEBEXConfigBase.ConfigDataBase
    {
        public class ResponseInfo
        {
            public ushort RemainingFileCount { get; set; }
            public string LastFileName { get; set; } = string.Empty;
        }

        private byte m_file_num;
        /// <summary>
        /// Response layout after the header is 1 count byte, 12 name bytes and 3 reserved bytes, 16
        /// bytes in all.
        /// </summary>
        private byte[] m_last_file_name = new byte[12];
        private byte[] m_reserved3 = new byte[3];
        private ResponseInfo m_resp_info;
        public ResponseInfo RespInfo
        {
            // Reuses one cached ResponseInfo and refreshes it on every read. The name is decoded
            // with Encoding.Default, whose code page depends on the platform, and trailing NULs
            // are trimmed. A 10-byte name plus 2 zero bytes yields the 10-character string.
            get
            {
                if (m_resp_info == null)
                { m_resp_info = new ResponseInfo(); }
                m_resp_info.RemainingFileCount = m_file_num;
                m_resp_info.LastFileName = Encoding.Default.GetString(m_last_file_name).TrimEnd('\0');
                return m_resp_info;
            }
        }

        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.RESP_STOP_WIRELESS_LAN_CAPTURE; }

        }

        public override bool IsDirty
        {
            get { return true; }
            set { base.IsDirty = value; }
        }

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

                // No payload is serialized, so ExtraDataLength becomes 0 and the result is
                // HEADER_SIZE.
                int ret_size = pkg.Current + HEADER_SIZE;

                base.ExtraDataLength = (ushort)pkg.Current;
                
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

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

                // Reads start HEADER_SIZE past offset, and the returned position is just past the
                // reserved bytes.
                pkg.Seek(HEADER_SIZE);

                m_file_num = SelnoviaNetUtil.ntoh(pkg.Deserilize(m_file_num));
                m_last_file_name = pkg.Deserilize(m_last_file_name);
                m_reserved3 = pkg.Deserilize(m_reserved3);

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
