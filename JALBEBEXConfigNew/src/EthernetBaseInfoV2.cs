/*
 * Groups base Ethernet settings for a fixed count of NICs, one SingleEthernetBaseInfoV2 each, and
 * passes each operation on to them in array order. The update payload is the NICs' blocks appended
 * one after another after HEADER_SIZE. Parsing reads the header through the base class, then reads
 * each NIC in turn from the shared cursor. Save and load keep each NIC under its own indexed child
 * node, while device import and export hand every NIC the same node. CompareTo reports whether any
 * NIC matches a given pair of node id words.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class EthernetBaseInfoV2 : ConfigDataBase
    {
        private SingleEthernetBaseInfoV2[] m_EthInfos;
        private uint m_EthAmount;

        public EthernetBaseInfoV2(uint amount)
        {
            m_EthAmount = amount;
            // EthAmount and the array length stay equal, since nothing here reassigns the array
            // after construction.
            m_EthInfos = new SingleEthernetBaseInfoV2[m_EthAmount];
            for (int i = 0; i < m_EthAmount; i++)
            {
                m_EthInfos[i] = new SingleEthernetBaseInfoV2();
            }
        }

        /// Query / update info for all network controller (NIC).
        public SingleEthernetBaseInfoV2[] EthInfo
        {
            get { return m_EthInfos; }
        }

        /// Total number of NICs in the device.
        public uint EthAmount
        {
            get { return m_EthAmount; }
        }

        /// CommandID when checking query status
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETETHCONF; }
        }

        /// CommandID when checking update/restart status
        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETETHCONF; }
        }

        /// True when some value of this property was changed; otherwise, false.
        public override bool IsDirty
        {
            get
            {
                // The object is dirty only through a NIC; its own flag is not read.
                foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
                {
                    if (iNic.IsDirty) { return true; }
                }
                return false;
            }
        }

        /// Compare to current MAC ID.
        public bool CompareTo(uint nodeIdHigh, uint nodeIdLow)
        {
            // Stops at the first NIC that matches. With zero NICs the result is false.
            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                if (iNic.CompareTo(nodeIdHigh, nodeIdLow))
                {
                    return true;
                }
            }
            return false;
        }

        /// Serialize data blob for updating operation.
        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ms.Seek(0);
            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                iNic.GetUpdateDataBlob(ms);
            }
            int fullSize = ms.Current + HEADER_SIZE;
            // This is the payload length without the header, and it is set before the base call
            // runs.
            ExtraDataLength = (ushort)ms.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return fullSize;
        }

        /// Deserilize data blob to a structured class object.
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
            try
            {
                // Parsing always starts at data[0]. The base call consumes the header and returns
                // the start of the NIC data, and NICs receive indices 0, 1 and so on.
                ms.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
                {
                    iNic.ParseDataBlob(i++, ms, data);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed. NICs parsed earlier keep their values,
                // OnDataUpdated still fires, and the partial cursor position is returned.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Source + ":" + e.Message, ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, e.StackTrace);
            }
            OnDataUpdated(this);
            return ms.Current;
        }

        public override bool SaveDataToNode(SelnoviaDataNode node)
        {
            bool bRet = true;
            int index = 0;
            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                // The key is ToString with '.' turned into '_', plus the index. For example, "A.B"
                // at index 2 becomes "A_B2", and LoadDataFromNode must build the same key. &=
                // evaluates every NIC even after a failure.
                bRet &= iNic.SaveDataToNode(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }
            return bRet;
        }

        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            bool bRet = true;
            int index = 0;
            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                bRet &= iNic.LoadDataFromNode(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }
            return bRet;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool bRet = true;

            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                bRet &= iNic.ExportDeviceSetting(node);
            }

            return bRet;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool bRet = true;

            foreach (SingleEthernetBaseInfoV2 iNic in m_EthInfos)
            {
                bRet &= iNic.ImportDeviceSetting(node);
            }

            return bRet;
        }
    }
}
