/*
 * Reads one access point record from a byte buffer: an SSID of length 32, a MAC address, four
 * single-byte fields and a two-byte reserved field, in that order. Only ParseDataBlob fills the
 * values, and the properties are read-only.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class AccessPointInfoV1 : ConfigDataBase
    {
        private string m_SSID = string.Empty;
        private MACAddress m_MACAddress = new MACAddress();
        private byte m_Channel;
        private byte m_NetType;
        private byte m_WepStatus;
        private byte m_SignalStrength;

        public AccessPointInfoV1() : base()
        {

        }

        public string SSID
        {
            get { return m_SSID; }
        }

        public MACAddress MAC
        {
            get { return m_MACAddress; }
        }


		public byte Channel
		{
			get { return m_Channel; }
		}

		public byte NetType
		{
			get { return m_NetType; }
		}

		public byte WepStatus
		{
			get { return m_WepStatus; }
		}

		public byte SignalStrength
		{
			get { return m_SignalStrength; }
		}

        /// <summary>
        /// Places the cursor at the given absolute offset and returns the offset just past the
        /// record, so a caller can parse records back to back. An IndexOutOfRangeException is
        /// logged and turned into -1.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);
                ss.Seek(offset);
                m_SSID = ss.Deserilize(m_SSID, 32);
                m_MACAddress = ss.Deserilize(m_MACAddress);
                m_Channel = ss.Deserilize(m_Channel);
                m_NetType = ss.Deserilize(m_NetType);
                m_WepStatus = ss.Deserilize(m_WepStatus);
                m_SignalStrength = ss.Deserilize(m_SignalStrength);

                // The reserved field is read only to move the cursor past it, and its value is
                // discarded.
                ushort reserved = 0;
                ss.Deserilize(reserved);
                return ss.Current;
            }
            catch (IndexOutOfRangeException ioe)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ioe.Message, this.ToString());
                return -1;
            }
        }
    }
}
