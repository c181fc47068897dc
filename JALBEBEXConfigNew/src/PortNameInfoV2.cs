/*
 * Holds the name records for one block of ports, chosen by a base index. There are always eight
 * records, whatever amount is passed; amount is only reported back through ComPortAmount. The base
 * index picks the 8-port or 16-port command pair and sets the first port index expected during
 * parsing. Packets use the same pattern as the other port lists: records in array order after a
 * header that the base class fills or reads.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace JALBEBEXConfigNew
{
    public class PortNameInfoV2 : ConfigDataBase
    {
        private SinglePortNameInfoV2[] m_PortNameInfos;
        private int m_BaseIndex;
        private uint m_ComPortAmount;
        public PortNameInfoV2(int baseIndex, uint amount)
        {
            m_BaseIndex = baseIndex;
            m_ComPortAmount = amount;
            // The array size is fixed at eight and does not depend on amount, so a four-port
            // device still gets eight records, and every one is serialized.
            m_PortNameInfos = new SinglePortNameInfoV2[8];
            for (int i = 0; i < 8;++i )
            {
                m_PortNameInfos[i] = new SinglePortNameInfoV2();
            }
        }

        #region Properties
        public SinglePortNameInfoV2[] PortNameInfo { get { return m_PortNameInfos; } }
        public uint ComPortAmount { get { return m_ComPortAmount; } } 
        #endregion

        public override COMMANDID QueryCommandID 
	    { 
		    get 
		    {
                // A base index below 7 selects the 8-port commands and any other value selects the
                // 16-port ones. For example, base 0 gives GET8PORTNAME and base 8 gives
                // GET16PORTNAME.
                if (m_BaseIndex < 7)
                { 
                    return COMMANDID.GET8PORTNAME; 
                }
                return COMMANDID.GET16PORTNAME;
            }
	    }
        public override COMMANDID UpdateCommandID 
	    { 
		    get 
		    {
                // Uses the same threshold as QueryCommandID so queries and updates target the same
                // block.
                if (m_BaseIndex < 7)
                {
                    return COMMANDID.SET8PORTNAME;
                }
                return COMMANDID.SET16PORTNAME;
            }
	    }
	
	    #region Overrides of ConfigDataBase
        public override bool IsDirty
        {
	        get 
	        {
                foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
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
            // The write cursor starts just past the header, so Current measures only the name
            // payload.
            SelfMarshalledStruct updateDataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            updateDataStruct.Seek(0);
            foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
            {
                portInfo.GetUpdateDataBlob(updateDataStruct);
            }
            int updatePacketLength = updateDataStruct.Current + HEADER_SIZE;
            // The cast to ushort wraps a payload longer than 65535 bytes.
            ExtraDataLength = (ushort)updateDataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return updatePacketLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            // An exception stops the loop part way through. It is logged, and OnDataUpdated still
            // fires.
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                // Expected port IDs start at the base index, so base 8 checks records against 8
                // through 15.
                int i = m_BaseIndex;
                foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
                {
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

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            // Export keys use the local index 0 to 7, not the base index, so two blocks produce
            // identical key names inside their own nodes.
            int i = 0;
            foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
            {
                result &= portInfo.ExportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                ++i;
            }
            return result;
        }
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
            {
                result &= portInfo.ImportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                ++i;
            }
            return result;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
            {
                // All eight records receive the same node, so any separation between ports depends
                // on each record's own keys.
                result &= portInfo.ExportDeviceSetting(node);
            }
            return result;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortNameInfoV2 portInfo in m_PortNameInfos)
            {
                result &= portInfo.ImportDeviceSetting(node);
            }
            return result;
        }
        #endregion
    }
}
