/*
 * Holds PoE settings for a fixed number of Ethernet ports, and turns them into a device update
 * frame or fills them from a device reply. The update payload starts with a reserved block of
 * eight ushorts. Each port then writes its own entry, while a port id and a next-port value are
 * passed from one port to the next. Parsing jumps to a fixed position and lets each port read from
 * the shared cursor. Errors while writing return -1; errors while parsing are only logged.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortPoeInfoV2:ConfigDataBase
    {
        private uint m_EthPortAmount;
        private SinglePortPoeInfoV2[] m_PoEInfos;
        /// <summary>
        /// Eight ushorts written ahead of the port entries in each update frame. They are never
        /// changed after construction, so they go out as zeros.
        /// </summary>
        private ushort[] m_Reserve;

        public PortPoeInfoV2(uint amount)
        {
            m_Reserve = new ushort[8];
            this.m_EthPortAmount = amount;
            m_PoEInfos = new SinglePortPoeInfoV2[m_EthPortAmount];
            for (uint i = 0; i < m_EthPortAmount; i++)
            {
                m_PoEInfos[i] = new SinglePortPoeInfoV2();
            }
        }

        public SinglePortPoeInfoV2[] PoEInfos
        {
            get
            {
                return m_PoEInfos;
            }
        }

        public uint EthPortAmount
        {
            get { return m_EthPortAmount; }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETPOECONF; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETPOECONF; }
        }


        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortPoeInfoV2 m in m_PoEInfos)
                {
                    if (m.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                ushort portId = 1;
                // nextPort is passed into each port and replaced by that port's return value, so
                // each port's output depends on the previous one. portId counts 1, 2, 3 and so on
                // across the loop.
                ushort nextPort = 22;

                SelfMarshalledStruct marshalledDataBlob = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                marshalledDataBlob.Seek(0);
                marshalledDataBlob.Serialize(m_Reserve);
                // Jumps past the 16 bytes of the eight reserved ushorts, so port data begins right
                // after them.
                marshalledDataBlob.Seek(16);
                foreach (SinglePortPoeInfoV2 m in m_PoEInfos)
                {
                    nextPort = m.GetUpdateDataBlob(marshalledDataBlob, portId++, nextPort);
                }

                int totalLength = marshalledDataBlob.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)marshalledDataBlob.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return totalLength;
            }
            catch (IndexOutOfRangeException ioe)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, ioe.Message, this.ToString());
                // A negative length tells the caller that no frame was built.
                return -1;
            }
            catch (Exception exp)
            {
                SelnoviaLog.LogException(exp, this.ToString());
                return -1;
            }
        }
        

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, 0);
            try
            {
                // base.ParseDataBlob still runs on the header, but its returned position is
                // replaced by the fixed seek just below.
                marshaled.Seek(base.ParseDataBlob(data, 0));
                // Ports are numbered from 1 here, matching the port ids used when writing.
                int i = 1;
                marshaled.Seek(72);
                foreach (SinglePortPoeInfoV2 m in m_PoEInfos)
                {
                    m.ParseDataBlob(i++, marshaled, data);
                }
            }
            catch (Exception exp)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Source + ":" + exp.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.StackTrace);
            }
            OnDataUpdated(this);
            return marshaled.Current;
        }
    }
}
