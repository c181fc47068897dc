/*
 * Reads the 2G and 5G peeking state from the device. The query carries only the command header.
 * ParseDataBlob copies the reply's status bytes into fields, and PeekingStatus turns them into
 * booleans. Each build and parse path logs exceptions and returns -1 instead of throwing, and a
 * successful parse raises OnDataUpdated.
 */
using SelbeVex;
using System;

namespace JALBEBEXConfigNew
{
    public class GetAirPeekStatusMsg : JALBEBEXConfigBase.ConfigDataBase
    {
        public class AirPeekStatus
        {
            public bool Is2GPeeking { get; set; }
            public bool Is5GPeeking { get; set; }
        }
        
        private byte m_2g_status;
        private byte m_5g_status;
        private byte[] m_reserved2 = new byte[2];
        private AirPeekStatus m_peeking_statis;
        /// <summary>
        /// Every read returns the same cached instance, refreshed from the current bytes, so a
        /// reference kept from an earlier read changes after the next parse and read. Example:
        /// status bytes 1 and 2 give Is2GPeeking true and Is5GPeeking false, since only exactly 1
        /// counts.
        /// </summary>
        public AirPeekStatus PeekingStatus
        {
            get
            {
                if (m_peeking_statis == null)
                { m_peeking_statis = new AirPeekStatus(); }
                m_peeking_statis.Is2GPeeking = (1 == m_2g_status);
                m_peeking_statis.Is5GPeeking = (1 == m_5g_status);
                return m_peeking_statis;
            }
        }

        private bool Is2GPeeking { get { return (m_2g_status == 1) ; } }
        private bool Is5GPeeking { get { return (m_5g_status == 1); } }
        
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.RESP_GET_PEEKING_STATUS; }

        }

        public override bool IsDirty
        {
            // Always true whatever was assigned; the setter stores into the base, but this getter
            // never reads it back.
            get { return true; }
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                pkg.Seek(0);

                // The wrapper starts HEADER_SIZE into the buffer and nothing is serialized, so
                // Current stays 0, ExtraDataLength becomes 0 and the result is just HEADER_SIZE.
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

                // Reads are relative to offset. The 2G byte, 5G byte and 2 reserved bytes start
                // HEADER_SIZE past it, and the return value is the position after the reserved
                // bytes.
                pkg.Seek(HEADER_SIZE);

                m_2g_status = pkg.Deserilize(m_2g_status);
                m_5g_status = pkg.Deserilize(m_5g_status);
                m_reserved2 = pkg.Deserilize(m_reserved2);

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
