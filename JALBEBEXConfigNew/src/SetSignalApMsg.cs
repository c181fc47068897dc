/*
 * Builds the request that sets up access point monitoring. The constructor fills ten ApInfo slots,
 * and AddAp can replace them. The slots are written in order, followed by twelve reserved bytes,
 * the start time and one reserved byte. The reply is a single status byte that ParseDataBlob
 * stores.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class SetSignalApMsg : ConfigDataBase
    {
        public static readonly int MAX_STR_LENGTH = 32;

        private static readonly int MAX_MONITOR_NUM = 10;

        /// <summary>
        /// One record per slot. It is written as BSSID, Channel, SSID and then the reserved byte,
        /// the same order GetMonitorApInfoMsg reads back.
        /// </summary>
        public class ApInfo
        {
            public ApInfo()
            {
            }

            public MACAddress BSSID = MACAddress.Parse("00:00:00:00:00:00");
            private byte[] m_ssid = new byte[MAX_STR_LENGTH];
            public byte Channel;
            public byte Reserved_1byte;

            public byte[] SSID
            {
                get { return m_ssid; }
                // Clears the 32-byte buffer and copies at most 32 bytes. A 40-byte value keeps
                // only its first 32 bytes, and a 5-byte value leaves the rest zero.
                set
                {
                    Array.Clear(m_ssid, 0, MAX_STR_LENGTH);
                    Array.Copy(value, 0, m_ssid, 0, value.Length > MAX_STR_LENGTH ? MAX_STR_LENGTH : value.Length);
                }
            }
        }

        private DateTime m_start_time;
        private ApInfo[] m_ap_list = new ApInfo[MAX_MONITOR_NUM];
        private byte m_reserved_1byte;
        private byte[] m_reserved_12byte = new byte[12];
        private byte m_reply;
        
        /// <summary>
        /// Filling every slot means all ten are written even if AddAp is never called.
        /// </summary>
        public SetSignalApMsg()
        {
            for (int index = 0; index < MAX_MONITOR_NUM; index++)
            {
                m_ap_list[index] = new ApInfo();
            }
        }
        /// <summary>
        /// index is unsigned, so only the upper bound is checked: 10 or more returns false and
        /// leaves the list unchanged. The object is stored by reference, so later changes to it
        /// appear in the next request.
        /// </summary>
        public bool AddAp(uint index, ApInfo ap_info)
        {
            if (MAX_MONITOR_NUM <= index)
            {
                return false;
            }
            else
            {
                m_ap_list[index] = ap_info;
                return true;
            }
        }
        public DateTime StartTime
        {
            get { return m_start_time; }
            set { m_start_time = value; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.signalApConfig; }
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

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);
                // A null slot is left out of the payload entirely rather than written as zeros.
                foreach (ApInfo ap in m_ap_list)
                {
                    if (ap != null)
                    {
                        xmsStream.Serialize(ap.BSSID);
                        xmsStream.Serialize(ap.Channel);
                        xmsStream.Serialize(ap.SSID);
                        xmsStream.Serialize(ap.Reserved_1byte);
                    }
                }
                xmsStream.Serialize(m_reserved_12byte);
                xmsStream.Serialize(m_start_time);
                xmsStream.Serialize(m_reserved_1byte);

                // Current counts only payload bytes because the stream was positioned relative to
                // HEADER_SIZE. The return value adds the header back.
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

                m_reply = SelnoviaNetUtil.ntoh(xmsStream.Deserilize(m_reply));

                base.ParseDataBlob(data, 0);
                // Listeners are notified only after the status byte is stored. Any exception
                // before this returns -1 without notifying.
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
