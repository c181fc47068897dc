/*
 * Requests a range of recorded RSSI samples for one access point and exposes the reply. Callers
 * set ApIndex, RSSIIndexBegin and RSSIIndexEnd, and GetQueryDataBlob then writes them as the
 * request payload. ParseDataBlob stores the start time, channel, BSSID, sample count, a 600-entry
 * sample array, the returned index range and sixteen reserved bytes. ApRSSIInfo trims the sample
 * array to the reported count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class GetWLanSignalApMsg : ConfigDataBase
    {
        /// <summary>
        /// Every reply carries a sample array of this fixed length. The count field says how many
        /// of its entries are meaningful.
        /// </summary>
        private static readonly int MAX_RSSI_COUNT = 600;

        public class ApRSSIDataInfo
        {
            public MACAddress BSSID { get; set; }
            public byte Channel { get; set; }
            public List<sbyte> RSSIs { get; set; }
        }

        private ushort m_ap_index;
        private DateTime m_start_time;
        private MACAddress m_ap_bssid = new MACAddress();
        private byte m_ap_channel;
        private ushort m_count;
        private sbyte[] m_aprssi = new sbyte[MAX_RSSI_COUNT];
        /// <summary>
        /// RSSIIndexBegin and RSSIIndexEnd set these for the request. ParseDataBlob later
        /// overwrites them with the range carried in the reply.
        /// </summary>
        private ushort m_start_id;
        private ushort m_end_id;
        private byte[] m_reserved_16byte = new byte[16];
        private ApRSSIDataInfo m_ap_rssi_data_info;
        public ushort ApIndex
        {
            set { m_ap_index = value; }
        }

        public ushort RSSIIndexBegin
        {
            set { m_start_id = value; }
        }

        public ushort RSSIIndexEnd
        {
            set { m_end_id = value; }
        }

        /// <summary>
        /// Reuses one ApRSSIDataInfo object and rebuilds RSSIs from the array on each call.
        /// RemoveRange drops everything from index m_count on: with m_count 5 it removes 595
        /// entries and keeps the first five. m_count must not exceed 600, or RemoveRange throws
        /// ArgumentException.
        /// </summary>
        public ApRSSIDataInfo ApRSSIInfo
        {
            get
            {
                if (m_ap_rssi_data_info == null)
                {
                    m_ap_rssi_data_info = new ApRSSIDataInfo();
                }
                m_ap_rssi_data_info.BSSID = m_ap_bssid;
                m_ap_rssi_data_info.Channel = m_ap_channel;
                m_ap_rssi_data_info.RSSIs = m_aprssi.ToList();
                m_ap_rssi_data_info.RSSIs.RemoveRange(m_count, MAX_RSSI_COUNT - m_count);
                return m_ap_rssi_data_info;
            }
        }

        public DateTime StartTime
        {
            get { return m_start_time; }
            set { m_start_time = value; }
        }

        public GetWLanSignalApMsg()
        {
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.signalApData; }
        }

        public override bool IsDirty
        {
            get { return true;}
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                // The stream is positioned relative to HEADER_SIZE, so Current counts only payload
                // bytes. If each ushort takes two bytes, the three fields give Current 6,
                // ExtraDataLength 6 and a return value of HEADER_SIZE + 6.
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);
                xmsStream.Serialize(m_ap_index);
                xmsStream.Serialize(m_start_id);
                xmsStream.Serialize(m_end_id);

                int nResult = xmsStream.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)xmsStream.Current;
                base.GetQueryDataBlob(dataBuffer);
                return nResult;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return -1;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            return 0;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(data, offset);
                xmsStream.Seek(HEADER_SIZE);
                // The read order must match the reply layout exactly. Each read advances the
                // stream, so one field out of place misaligns everything after it.
                m_start_time = xmsStream.Deserilize(m_start_time);
                m_ap_channel = xmsStream.Deserilize(m_ap_channel);
                m_ap_bssid = xmsStream.Deserilize(m_ap_bssid);
                m_count = xmsStream.Deserilize(m_count);
                m_aprssi = xmsStream.Deserilize(m_aprssi);
                m_start_id = xmsStream.Deserilize(m_start_id);
                m_end_id = xmsStream.Deserilize(m_end_id);
                m_reserved_16byte = xmsStream.Deserilize(m_reserved_16byte);
                // Listeners are notified only after every field is stored. An exception before
                // this point leaves the fields read so far updated and returns -1 without
                // notifying.
                base.ParseDataBlob(data, 0);
                base.OnDataUpdated(this);
                return xmsStream.Current;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return -1;
            }
        }
    }
}
