/*
 * Holds a device's MQTT configuration: an enable flag, interval, mode, status, current server
 * number and four 32-byte identifier fields. It also holds three per-server blocks of
 * SinglePortMQTTInfoV2, followed by four reserved uints. GetUpdateDataBlob writes these in that
 * order after the header space, converting scalar fields with hton and letting each server block
 * append itself to the shared cursor. ParseDataBlob reads the same order back with ntoh, but only
 * for message versions from 0x0112 up to, not including, 0x0120. The object counts as dirty if its
 * own flag or any server's flag is set.
 */
using System;
using System.Text;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class MQTTInfoV2 : ConfigDataBase
    {
        private uint m_EnMQTT;       // 1 enable 0 disable
        private ushort m_Interval; // mqtt interval
        private byte m_Mode;
        private byte m_Status;
        private byte m_CurrentServer;
        private byte[] m_GroupId;
        private byte[] m_NodeId;
        private byte[] m_DeviceId;
        private byte[] m_HostId;
        private SinglePortMQTTInfoV2[] m_SeverInfos;
        private uint[] m_Reserve;

        /// Constructor.
        public MQTTInfoV2()
        {
            m_GroupId = new byte[32];
            m_NodeId = new byte[32];
            m_DeviceId= new byte[32];
            m_HostId= new byte[32];

            // The count is fixed at three servers, and serialization and parsing walk all three in
            // array order.
            m_SeverInfos = new  SinglePortMQTTInfoV2[3];
            for (int i = 0; i < 3; i++)
            {
                m_SeverInfos[i] = new SinglePortMQTTInfoV2();
            }
            m_Reserve = new uint[4];
        }


        /// Query / update info for all MQTT.
        public  SinglePortMQTTInfoV2[] ServerInfos
        {
            get { return m_SeverInfos; }
        }

       
        /// True when some value of this property was changed; otherwise, false.
        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortMQTTInfoV2 server in m_SeverInfos)
                {
                    if (server.IsDirty) { return true; }
                }
                // The object's own flag is reached only when no server reports dirty.
                return m_IsDirty;
            }
        }
        /// Enable MQTT.
        public bool EnableMQTT
        {
            get { return m_EnMQTT == 0 ? false : true; }
            set
            {
                if (value)
                {
                    m_EnMQTT = 1;
                }
                else
                {
                    m_EnMQTT = 0;
                }
                m_IsDirty = true;
            }
        }

        /// Device interval
        public string Interval
        {
            // The stored ushort is shown as decimal text, so 300 becomes "300".
            get { return Convert.ToString(m_Interval).TrimEnd('\0'); }
            set
            {
                // "300" stores 300, and null stores 0. Non-numeric text throws FormatException and
                // values above 65535 throw OverflowException; in both cases the old value and flag
                // stay unchanged.
                m_Interval = Convert.ToUInt16(value);
                m_IsDirty = true;
            }
        }

        ///local/cloud
         public  byte Mode
        {
            get { return m_Mode; }
            set
            {
                m_Mode = Convert.ToByte(value);
                m_IsDirty = true;
            }
        }

        public  byte MqttStatus 
        {
            get { return m_Status; }
            set
            {
                m_Status = Convert.ToByte(value);
                m_IsDirty = true;
            }
        }
        public  string CurrentServer 
        {
            get { return Convert.ToString(m_CurrentServer).TrimEnd('\0'); }
            set
            {
                // "2" stores 2. Text outside 0 to 255 throws OverflowException before the dirty
                // flag is set.
                m_CurrentServer= Convert.ToByte(value);
                m_IsDirty = true;
            }
        }
        public string GROUPID
        {
            get { return System.Text.Encoding.Default.GetString(m_GroupId).TrimEnd('\0'); }
            set
            {
                // The buffer is cleared first so a shorter ID leaves no stale bytes, and the
                // getter trims trailing zeros. A value longer than 32 characters makes GetBytes
                // throw ArgumentException after the buffer is already cleared.
                Array.Clear(m_GroupId, 0, 32);
                System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, m_GroupId, 0);
                m_IsDirty = true;
            }
        }

        public  string NOIDID 
        {
            get { return System.Text.Encoding.Default.GetString(m_NodeId).TrimEnd('\0'); }
            set
            {
                Array.Clear(m_NodeId, 0, 32);
                System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, m_NodeId, 0);
                m_IsDirty = true;
            }
        }
        public  string DEVICEID 
        {
            get { return System.Text.Encoding.Default.GetString(m_DeviceId).TrimEnd('\0'); }
            set
            {
                Array.Clear(m_DeviceId, 0, 32);
                System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, m_DeviceId, 0);
                m_IsDirty = true;
            }
        }

        public  string HOSTID 
        {
            get { return System.Text.Encoding.Default.GetString(m_HostId).TrimEnd('\0'); }
            set
            {
                Array.Clear(m_HostId, 0, 32);
                System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, m_HostId, 0);
                m_IsDirty = true;
            }
        }

        /// CommandID when checking query status.
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GetMQTTConf; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SetMQTTConf; }
        }

        /// Serialize data blob for updating operation.
        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            try
            {
                // Servers are numbered from 1 in this call. n starts at 22, and each server's
                // return value becomes the next server's n, so the three calls are chained in
                // array order.
                UInt16 i = 1;
                UInt16 n = 22;
                SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                ms.Seek(0);
                ms.Serialize(SelnoviaNetUtil.hton(m_EnMQTT));
                ms.Serialize(SelnoviaNetUtil.hton(m_Interval));
                ms.Serialize(SelnoviaNetUtil.hton(m_Mode));
                ms.Serialize(SelnoviaNetUtil.hton(m_Status));
                ms.Serialize(SelnoviaNetUtil.hton(m_CurrentServer));
                ms.Serialize(m_GroupId);
                ms.Serialize(m_NodeId);
                ms.Serialize(m_DeviceId);
                ms.Serialize(m_HostId); 
                foreach (SinglePortMQTTInfoV2 server in m_SeverInfos)
                {
                    n = server.GetUpdateDataBlob(ms, i++, n);
                }
                // The reserved block closes the payload, after all server blocks.
                ms.Serialize(m_Reserve);
                int fullSize = ms.Current + HEADER_SIZE;
                ExtraDataLength = (ushort)ms.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return fullSize;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }

        /// Deserilize data blob to a structured class object.
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
                ms.Seek(base.ParseDataBlob(data, 0));
                if (this.MessageVersion >= (ushort)0x0112 && this.MessageVersion < (ushort)0x0120)
                {
                    // Servers are numbered 1 to 3 here, matching GetUpdateDataBlob.
                    int i = 1;
                    m_EnMQTT = SelnoviaNetUtil.ntoh(ms.Deserilize(m_EnMQTT));
                    m_Interval = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Interval));
                    m_Mode = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Mode));
                    m_Status = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Status));
                    m_CurrentServer = SelnoviaNetUtil.ntoh(ms.Deserilize(m_CurrentServer));
                    m_GroupId = (byte[])ms.Deserilize(m_GroupId);
                    m_NodeId = (byte[])ms.Deserilize(m_NodeId);
                    m_DeviceId = (byte[])ms.Deserilize(m_DeviceId);
                    m_HostId = (byte[])ms.Deserilize(m_HostId);
                    foreach (SinglePortMQTTInfoV2 server in m_SeverInfos)
                    {
                        server.ParseDataBlob(i++, ms, data);
                    }
                    // The return value is dropped; only the cursor advance matters.
                    ms.Deserilize(m_Reserve);   
                }
            
                OnDataUpdated(this);
                return ms.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                // Failure returns -1 and skips OnDataUpdated. Fields read before the failure keep
                // their new values.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, ToString());
                return -1;
            }
        }
    }
}
