/*
 * Holds a read-only monitoring snapshot for each COM port. It has a query command, but
 * GetUpdateDataBlob writes nothing and returns 0. ParseDataBlob reads the header through the base
 * class and then each port's record in array order. It stamps LatestUpdateTime and raises
 * OnDataUpdated after every parse, including one that failed partway.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class PortMonitorInfoV2 : ConfigDataBase
    {
        private SinglePortMonitorInfoV2[] m_MonitorInfos;
        private uint m_ComPortAmount;

        public PortMonitorInfoV2(uint amount)
        {
            m_ComPortAmount = amount;
            m_MonitorInfos = new SinglePortMonitorInfoV2[m_ComPortAmount];
            for (int i = 0; i < m_ComPortAmount; ++i)
            {
                m_MonitorInfos[i] = new SinglePortMonitorInfoV2();
            }
        }

        /// <summary>
        /// Starts at construction time, so it holds a value before any reply has been parsed.
        /// </summary>
        private DateTime m_LatestUpdateTime = DateTime.Now;
        #region Properties
        public SinglePortMonitorInfoV2[] MonitorInfos { get { return m_MonitorInfos; } }
        public uint ComPortAmount { get { return m_ComPortAmount; } }
        public DateTime LatestUpdateTime { get { return m_LatestUpdateTime; } }
        #endregion

        public override COMMANDID QueryCommandID { get { return COMMANDID.GETMONITORCONF; } }
	
	    #region Overrides of ConfigDataBase
        public override bool IsDirty
        {
	        get 
	        {
                foreach (SinglePortMonitorInfoV2 portInfo in m_MonitorInfos)
                {
                    if (portInfo.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
	        }
        }
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            return 0;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SinglePortMonitorInfoV2 portInfo in m_MonitorInfos)
                {
                    // i is the 0-based port index each record is checked against.
                    portInfo.ParseDataBlob(i++, dataStruct, data);                    
                }
            }
            catch (Exception ex)
            {
                // After an exception the remaining ports keep their old values.
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Source + ":" + ex.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.StackTrace);
            }
            // This runs after the catch, so the timestamp also moves on a parse that threw.
            m_LatestUpdateTime = DateTime.Now;
            OnDataUpdated(this);
            return dataStruct.Current;
        }
        #endregion
    }
}
