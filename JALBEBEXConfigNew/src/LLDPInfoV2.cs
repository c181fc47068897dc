/*
 * Holds the LLDP enable flag and interval for a device, read with GetLLDPConf and written with
 * SetLLDPConf. The payload is the flag and the interval converted with hton, followed by 32
 * reserved uints. ParseDataBlob reads the same layout back with ntoh, but only for message
 * versions from 0x0112 up to, not including, 0x0120. Both directions log any exception and return
 * -1 instead of a byte count, and both setters mark the object dirty.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class LLDPInfoV2 : ConfigDataBase
    {
        private ushort m_EnLLDP;       // 1 enable 0 disable
        private ushort m_LLDPInterval; // lldp interval
        private uint[] m_Reserve;

        /// Constructor.
        public LLDPInfoV2()
        {
            m_Reserve = new uint[32];
        }

        /// Enable LLDP message.
        public bool EnableLLDP
        {
            // Any nonzero stored value reads as enabled, though the setter only stores 1 or 0.
            get { return m_EnLLDP == 0 ? false : true; }
            set 
            {
                if (value)
                {
                    m_EnLLDP = 1;
                }
                else
                {
                    m_EnLLDP = 0;
                }
               
                m_IsDirty = true;
            }
        }

        /// Device LLDP interval
        public ushort LLDPInterval
        {
            get { return m_LLDPInterval; }
            set 
            { 
                    m_LLDPInterval = value;
                    m_IsDirty = true;
            }
        }

        /// CommandID when checking query status.
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GetLLDPConf; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SetLLDPConf; }
        }

        /// Serialize data blob for updating operation.
        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            try
            {
                SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                ms.Seek(0);
                ms.Serialize(SelnoviaNetUtil.hton(m_EnLLDP));
                ms.Serialize(SelnoviaNetUtil.hton(m_LLDPInterval));
                ms.Serialize(m_Reserve);
                int fullSize = ms.Current + HEADER_SIZE;
                ExtraDataLength = (ushort)ms.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return fullSize;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }

        /// Deserilize data blob to a structured class object.
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
                ms.Seek(base.ParseDataBlob(data, 0));
                // Example: version 0x0115 parses the fields. Versions 0x0111 and 0x0120 skip them,
                // so the fields keep their earlier values and the returned position is the end of
                // the header.
                if (this.MessageVersion >= (ushort)0x0112 && this.MessageVersion < (ushort)0x0120)
                {
                    m_EnLLDP = SelnoviaNetUtil.ntoh((ushort)ms.Deserilize(m_EnLLDP));
                    m_LLDPInterval = SelnoviaNetUtil.ntoh((ushort)ms.Deserilize(m_LLDPInterval));
                    // The result is not kept; the call only moves the cursor past the reserved
                    // block.
                    ms.Deserilize(m_Reserve);
                }
                OnDataUpdated(this);
                return ms.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }
    }
}
