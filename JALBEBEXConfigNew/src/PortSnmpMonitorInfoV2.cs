/*
 * Holds the SNMP monitoring settings for a fixed number of serial ports, one
 * SinglePortSnmpMonitorInfoV2 per port, read from a device reply but never sent back.
 * ParseDataBlob skips the base header and then hands one shared cursor to each per-port record in
 * array order, so each record starts where the previous one stopped. IsDirty reports whether any
 * record changed.
 */
using System;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortSnmpMonitorInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        private SinglePortSnmpMonitorInfoV2[] m_SnmpMonitorInfos;
        public SinglePortSnmpMonitorInfoV2[] SnmpMonitorInfos
        {
            get { return m_SnmpMonitorInfos; }
        }
        private uint m_ComPortAmount;
        public uint ComPortAmount
        {
            get { return m_ComPortAmount; }
        }
        /// <summary>
        /// The array length is fixed here, and each slot gets a new record. An amount of 0 gives an
        /// empty array, and IsDirty then stays false.
        /// </summary>
        public PortSnmpMonitorInfoV2(uint amount)
        {
            m_ComPortAmount = amount;
            m_SnmpMonitorInfos = new SinglePortSnmpMonitorInfoV2[m_ComPortAmount];
            for (int i = 0; i < m_ComPortAmount; i++)
            {
                m_SnmpMonitorInfos[i] = new SinglePortSnmpMonitorInfoV2();
            }
        }

        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.GetSnmpMonitorConf; }
        }

        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortSnmpMonitorInfoV2 conf in m_SnmpMonitorInfos)
                {
                    if (conf.IsDirty)
                        return true;
                }
                return false;
            }
        }

        #region	UPDATE COMMAND	FORBIDDEN

        /// <summary>
        /// Writes nothing into dataBuffer and reports a length of 0.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            return 0;
        }

        #endregion

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct tagstruct = new SelfMarshalledStruct(data, 0);
            try
            {
                tagstruct.Seek(base.ParseDataBlob(data, 0));
                foreach (SinglePortSnmpMonitorInfoV2 conf in m_SnmpMonitorInfos)
                {
                    conf.ParseDataBlob(tagstruct, data);
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Source + ":" + ex.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.StackTrace);
            }
            
            // Runs even after an exception was logged above, so listeners are notified whether or
            // not every port record was parsed.
            OnDataUpdated(this);
            return tagstruct.Current;
        }
    }
}
