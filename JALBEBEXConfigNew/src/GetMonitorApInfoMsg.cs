/*
 * Reads the device's table of monitored access points and presents it as a MonitorInfo snapshot.
 * The request carries only a header. ParseDataBlob fills ten fixed ApInfo slots, then reads twelve
 * reserved bytes, the start time and a monitoring flag, all in that order after the header.
 * MonitorApStatus copies that parsed state into one reused MonitorInfo object, so it shows a reply
 * only after a parse has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class GetMonitorApInfoMsg : ConfigDataBase
    {
        /// <summary>
        /// Every reply is parsed as exactly this many slots, however many are really in use, and
        /// the wire layout depends on this count.
        /// </summary>
        private static readonly int MAX_MONITOR_NUM = 10;

        public class MonitorInfo
        {
            public DateTime StartTime { get; set; }
            public bool IsMonitor { get; set; }
            public List<ApInfo> MonitoredList { get; set; } = new List<ApInfo>();
        }

        public class ApInfo
        {
            public MACAddress BSSID { get; set; } = MACAddress.Parse("00:00:00:00:00:00");
            public byte[] SSID { get; set; } = new byte[32];
            public byte Channel { get; set; }
            public byte Reserved_1byte { get; set; }
        }

        /// <summary>
        /// Slots start out null and are created on the first parse. Later replies overwrite the
        /// same ApInfo objects in place.
        /// </summary>
        private ApInfo[] m_ap_list = new ApInfo[MAX_MONITOR_NUM];
        private byte[] m_reserved_12byte = new byte[12];
        private DateTime m_start_time;
        private byte m_is_monitoring;
        private MonitorInfo m_monitor_ap_info;
        /// <summary>
        /// Each call returns the same MonitorInfo instance with its fields refreshed. MonitoredList
        /// is a new List holding the same ApInfo references as m_ap_list, so before any parse it
        /// holds ten nulls. IsMonitor is true only when the flag byte is exactly 1, so a value such
        /// as 2 reads as false.
        /// </summary>
        public MonitorInfo MonitorApStatus
        {
            get
            {
                if (m_monitor_ap_info == null)
                {
                    m_monitor_ap_info = new MonitorInfo();
                }
                m_monitor_ap_info.MonitoredList = m_ap_list.ToList();
                m_monitor_ap_info.StartTime = m_start_time;
                m_monitor_ap_info.IsMonitor = m_is_monitoring == 1 ? true : false;
                return m_monitor_ap_info;
            }
        }
        public GetMonitorApInfoMsg()
        {
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.signalApStatus; }
        }

        public override bool IsDirty
        {
            get { return true;}
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            return 0;
        }

        /// <summary>
        /// Nothing is serialized after Seek(0), so the payload is empty, ExtraDataLength becomes 0
        /// and the returned size is HEADER_SIZE alone. Both catch blocks log the error and return
        /// -1.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);

                int nResult = xmsStream.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)xmsStream.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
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

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(data, offset);
                xmsStream.Seek(HEADER_SIZE);
                // Each slot is read as BSSID, Channel, SSID and then one reserved byte.
                // SetSignalApMsg writes its slots in the same order, and a change here shifts
                // every later field.
                for (int i = 0; i < MAX_MONITOR_NUM; i++)
                {
                    if (m_ap_list[i] == null)
                    {
                        m_ap_list[i] = new ApInfo();
                    }
                    m_ap_list[i].BSSID = xmsStream.Deserilize(m_ap_list[i].BSSID);
                    m_ap_list[i].Channel = xmsStream.Deserilize(m_ap_list[i].Channel);
                    m_ap_list[i].SSID = xmsStream.Deserilize(m_ap_list[i].SSID);
                    m_ap_list[i].Reserved_1byte = xmsStream.Deserilize(m_ap_list[i].Reserved_1byte);
                }
                m_reserved_12byte = xmsStream.Deserilize(m_reserved_12byte);

                m_start_time = xmsStream.Deserilize(m_start_time);

                m_is_monitoring = xmsStream.Deserilize(m_is_monitoring);

                // OnDataUpdated runs only after every field is stored, so listeners see the whole
                // reply. An exception part way through leaves the earlier fields updated, skips
                // the notification and returns -1.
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
