using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    // QueryCommandID: UART_LIST_SLAVEID
    // Common to V1, and V2

    //
    // Padded Note: This struct direct mapping to device memory. Don't change this to another.
    //
    public class SlaveIDListInfoV2 : ConfigDataBase
    {
        // Constructor if version 2, Reference file: E2Device.h
        public SlaveIDListInfoV2():base()
        {
            
        }

        #region Readonly properties

        // To specify portID.
        ushort m_PortId;
        public ushort PortId { get { return m_PortId; } }

        // This must follow [port info] immediately.
        ushort m_MaxSlaveNum;   // The volume
        public ushort MaxSlaveNum { get { return m_MaxSlaveNum; } }
        ushort m_SlaveNum;      // Actual size
        public ushort SlaveNum { get { return m_SlaveNum; } }
        uint[] m_SlaveIDs;
        public uint[] SlaveIDs { get { return m_SlaveIDs; } 
            set
            {
                m_SlaveIDs = value;
                m_IsDirty = true;
            } 
        }
        ushort m_Reserved;    // this field is padding, do not delete

        #endregion

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETMBUSSLAVEID; }
        }

        // Reserved for parse slave id result, but do not download data
        public override int ParseDataBlob(byte[] data, int offset)
        {
            // Check Struct, Common part
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, offset);
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, offset));

                // Port Index
                m_PortId = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortId));
                // This must follow [port info] immediately.
                m_MaxSlaveNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MaxSlaveNum));
                m_SlaveNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveNum));
                // Not need to hton, padding 16bits data
                m_Reserved = dataStruct.Deserilize(m_Reserved);

                // Read actual the amount of slaveid send back.
                // Truncated to m_MaxSlaveNum
                m_SlaveIDs = new uint[m_MaxSlaveNum];
                for (int i = 0; i < m_MaxSlaveNum; i++)
                {
                    if (i < m_SlaveNum)
                        m_SlaveIDs[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveIDs[i]));
                    else
                        m_SlaveIDs[i] = 0;
                }
            }
            catch (System.Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Source + ":" + e.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, e.StackTrace);
            }

            return dataStruct.Current;
        }
    }
}
