/*
 * Holds one SinglePortBaseInfoV2 record per COM port and turns the whole set into one packet in
 * each direction. The constructor fills the array once, so the port count is fixed and no element
 * is null. GetUpdateDataBlob writes each port's record in array order after the header and then
 * calls the base class with the payload length in ExtraDataLength. ParseDataBlob lets the base
 * class read the header and then hands one shared cursor to each port in turn. Dirty checks, bulk
 * copy and import/export loop over the same array and AND together the per-port results.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class PortBaseInfoV2 : ConfigDataBase
    {
        private SinglePortBaseInfoV2[] m_PortBaseInfos;
        private uint m_ComPortAmount;

        public PortBaseInfoV2(uint amount)
        {
            m_ComPortAmount = amount;
            // An amount of 0 gives an empty array, so IsDirty is false and an update packet
            // carries only the header.
            m_PortBaseInfos = new SinglePortBaseInfoV2[m_ComPortAmount];
            for (int i = 0; i < m_ComPortAmount; ++i)
            {
                m_PortBaseInfos[i] = new SinglePortBaseInfoV2();
            }
        }
        
        #region Properties
        public SinglePortBaseInfoV2[] BaseInfo { get { return m_PortBaseInfos; } }
        public uint ComPortAmount { get { return m_ComPortAmount; } }

        #endregion
        public override COMMANDID QueryCommandID { get { return COMMANDID.GETPORTCONF; } }
        public override COMMANDID UpdateCommandID { get { return COMMANDID.SETPORTCONF; } }
        
        public override bool IsDirty
        {
	        get 
	        {
                foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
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
            // The cursor starts HEADER_SIZE bytes into dataBuffer, so Seek(0) lands on the first
            // payload byte and Current counts payload bytes only.
            SelfMarshalledStruct updateDataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            updateDataStruct.Seek(0);
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                portInfo.GetUpdateDataBlob(updateDataStruct);
            }
            // The return value is payload plus header. The cast to ushort wraps payloads longer
            // than 65535 bytes.
            int updatePacketLength = updateDataStruct.Current + HEADER_SIZE;
            ExtraDataLength = (ushort)updateDataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return updatePacketLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            // Any exception stops the loop, so later ports keep their earlier values. The
            // exception is logged, and OnDataUpdated still fires with the position reached so far.
            try
            {
                // This cursor counts from the start of data, and it jumps to the position the base
                // parse returns, just past the header.
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
                {
                    // i is the 0-based port index that each record is expected to carry.
                    portInfo.ParseDataBlob(i++, dataStruct, data);
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Source + ":" + ex.Message, ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.StackTrace);
            }
            OnDataUpdated(this);
            return dataStruct.Current;
        }
        public bool SetAllPorts(SinglePortBaseInfoV2 singlePortBaseInfo)
        {
            bool result = true;
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                // Because &= does not short-circuit, every port is still set after an earlier one
                // returns false.
                result &= portInfo.SetAs(singlePortBaseInfo);
            }
            return result;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                // Each port gets its own child node, keyed by its ToString with dots replaced by
                // underscores plus its index. For example, "A.B" at index 2 gives "A_B2".
                // ImportPortSetting must build the same keys.
                result &= portInfo.ExportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                ++i;
            }
            return result;
        }
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                result &= portInfo.ImportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                ++i;
            }
            return result;
        }
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                // Every port receives the same node, so any separation between ports depends on
                // each port's own key names.
                result &= portInfo.ExportDeviceSetting(node);
            }
            return result;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortBaseInfoV2 portInfo in m_PortBaseInfos)
            {
                result &= portInfo.ImportDeviceSetting(node);
            }
            return result;
        }
    }
}
