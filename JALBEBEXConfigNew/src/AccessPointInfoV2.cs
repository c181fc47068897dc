/*
 * Reads one access point record out of a byte buffer and exposes its fields as read-only
 * properties. ParseDataBlob starts at the given offset and reads the fields in a fixed order:
 * SSID, MACAddress, channel, net type, WEP status, signal strength and a two-byte reserved value.
 * It returns the position just after the record, so a caller can parse the next record from there.
 * If reading runs past the data it logs the message and returns -1.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew   
{
    public class AccessPointInfoV2 : ConfigDataBase
    {
        private string m_SSID = string.Empty;
        private MACAddress m_MACAddress = new MACAddress();
        private byte m_Channel;
        private byte m_NetType;
        private byte m_WepStatus;
        private byte m_SignalStrength;
        private ushort m_Reserved;

        public AccessPointInfoV2()
        { 
        }

        /// Access Point's SSID
        public string SSID
        {
            get { return m_SSID; }
        }

        /// Access Point's MAC address
        public MACAddress MAC
        {
            get { return m_MACAddress; }
        }

        /// Access Point's channal
        public byte Channel
        {
            get { return m_Channel; }
        }

        /// WLAN type. 
        public byte NetType
        {
            get { return m_NetType; }
        }

        /// WEP Status.
        public byte WepStatus
        {
            get { return m_WepStatus; }
        }

        /// Signal strength (100%)
        public byte SignalStrength
        {
            get { return m_SignalStrength; }
        }

        public override int ParseDataBlob(Byte[] Data, int offset)
        {
            try
            {
                // The struct covers the whole buffer from position 0 and then seeks, so the
                // position returned is absolute within Data and not relative to offset.
                SelfMarshalledStruct ms = new SelfMarshalledStruct(Data, 0);
                ms.Seek(offset);
                m_SSID = (String)ms.Deserilize(m_SSID, 32);
                m_MACAddress = (MACAddress)ms.Deserilize(m_MACAddress);
                m_Channel = (Byte)ms.Deserilize(m_Channel);
                m_NetType = (Byte)ms.Deserilize(m_NetType);
                m_WepStatus = (Byte)ms.Deserilize(m_WepStatus);
                m_SignalStrength = (Byte)ms.Deserilize(m_SignalStrength);
                // Of all the fields, only this two-byte value is passed through ntoh.
                m_Reserved = SelnoviaNetUtil.ntoh((ushort)ms.Deserilize(m_Reserved));
                // AccessPointListInfoV2 feeds this end position back in as the offset of the next
                // record.
                return ms.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                // -1 takes the place of a position, so a caller that seeks to the result must
                // check for it first.
                return -1;
            }
        }

    }
}
