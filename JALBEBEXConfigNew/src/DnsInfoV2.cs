/*
 * Holds DNS settings for a fixed number of Ethernet ports, one SingleEthernetDnsInfoV2 per port,
 * and passes every operation on to them in array order. GetUpdateDataBlob lets each port append
 * its block to one shared SelfMarshalledStruct after the header space, then records the payload
 * length before the base call. ParseDataBlob reads the header through the base class, then lets
 * each port read its block from the same cursor. Save, load and port import/export give each port
 * its own child node, while device import/export give every port the same node.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
   public class DnsInfoV2: ConfigDataBase
    {
        private SingleEthernetDnsInfoV2[] m_EthernetDnsInfos;
        private uint m_EthPortAmount;
        private bool m_SupportDhcpTimeout;

        /// Constructor.
        public DnsInfoV2(uint ethPortAmount)
        {
            m_EthPortAmount = ethPortAmount;
            // The array length fixes how many port blocks are serialized and parsed. With 0 ports
            // the array is empty, IsDirty is false and the payload is empty.
            m_EthernetDnsInfos = new SingleEthernetDnsInfoV2[m_EthPortAmount];
            for (int i = 0; i < m_EthPortAmount; i++)
            {
                m_EthernetDnsInfos[i] = new SingleEthernetDnsInfoV2();
            }
        }

        /// DNS Info for all network controllers (NICs).
        public SingleEthernetDnsInfoV2[] DnsInfo
        {
            get { return m_EthernetDnsInfos; }
        }

        /// Enable/Disable DHCP timeout
        public  bool SupportDhcpTimeout
        {
            get { return m_SupportDhcpTimeout; }
            set { m_SupportDhcpTimeout = value; }
        }

        /// CommandID when checking query status.
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GetDnsConf; }
        }

        /// CommandID when checking update status. 
        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SetDnsConf; }
        }

        /// True when some value of this property was changed; otherwise, false.
        public override bool IsDirty
        {
            get
            {
                // The object's own m_IsDirty is not read here; only changes made on a port object
                // count.
                foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
                {
                    if (iNic.IsDirty) { return true; }
                }
                return false;
            }
        }

        /// Serialize data blob for updating operation.
        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ms.Seek(0);
            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                iNic.GetUpdateDataBlob(ms);
            }
            int fullSize = ms.Current + HEADER_SIZE;
            // This is set before the base call, so the base method sees this payload's length. The
            // cast keeps only the low 16 bits.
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
                // where the port data begins. Ports get indices from 0 upward.
                ms.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
                {
                    iNic.ParseDataBlob(i++, ms, data);
                }
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown. Ports parsed before the failure keep their
                // new values, OnDataUpdated still fires, and the cursor position reached so far is
                // returned.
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
            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                // The child key is the port's ToString with dots changed to underscores, plus the
                // index. For example, a ToString of "A.B" gives "A_B0", then "A_B1". The index
                // keeps keys unique when ports return the same text, and LoadDataFromNode builds
                // identical keys. &= does not short-circuit, so every port is saved and the result
                // is false if any one fails.
                bRet &= iNic.SaveDataToNode(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }
            return bRet;
        }

        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            bool bRet = true;
            int index = 0;
            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                bRet &= iNic.LoadDataFromNode(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }
            return bRet;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool bRet = true;
            int index = 0;

            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                bRet &= iNic.ExportPortSetting(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }

            return bRet;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool bRet = true;
            int index = 0;

            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                bRet &= iNic.ImportPortSetting(node[iNic.ToString().Replace('.', '_') + index.ToString()]);
                index++;
            }

            return bRet;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool bRet = true;

            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                // Every port receives this same node, with no per-port key.
                bRet &= iNic.ExportDeviceSetting(node);
            }

            return bRet;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool bRet = true;

            foreach (SingleEthernetDnsInfoV2 iNic in m_EthernetDnsInfos)
            {
                bRet &= iNic.ImportDeviceSetting(node);
            }

            return bRet;
        }
    }
}
