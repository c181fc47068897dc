/*
 * Groups the Mbus slave settings of each serial port into one configuration object. That object
 * can be serialized into a device update frame, filled from a device reply, copied across ports,
 * and saved to or loaded from settings nodes. The ports live in an array sized once from the
 * constructor argument. Every member loops over it in index order, so the first array element is
 * always the first one written to and read from the frame. Failures while parsing are logged
 * rather than thrown.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortMbusSlaveInfoV2 : ConfigDataBase
    {
        private uint m_ComPortAmount;
        /// <summary>
        /// Host idle timeout limits, 10 to ushort.MaxValue by default. They are only stored and
        /// returned, never used in serialization.
        /// </summary>
        private ushort m_MaxHostIdleTimeout = ushort.MaxValue;
        private ushort m_MinHostIdleTimeout = 10;
        private SinglePortMbusSlaveInfoV2[] m_MbusSlaveInfos;

        public PortMbusSlaveInfoV2(uint amount)
        {
            this.m_ComPortAmount = amount;
            // The array length equals the port count; a count of 0 yields no ports and a payload
            // of zero bytes.
            m_MbusSlaveInfos = new SinglePortMbusSlaveInfoV2[m_ComPortAmount];
            for (uint i = 0; i < m_ComPortAmount; i++)
            {
                m_MbusSlaveInfos[i] = new SinglePortMbusSlaveInfoV2();
            }
        }

        /// <summary>
        /// Callers get the same array instance, so edits to its elements change what is serialized.
        /// </summary>
        public SinglePortMbusSlaveInfoV2[] MbusSlaveInfos
        {
            get
            {
                return this.m_MbusSlaveInfos;
            }
        }

        public uint ComPortAmount
        {
            get
            {
                return this.m_ComPortAmount;
            }
        }

        public ushort MaxHostIdleTimeout
        {
            set
            {
                {
                    this.m_MaxHostIdleTimeout = value;
                }
            }
            get
            {
                return this.m_MaxHostIdleTimeout;
            }
        }

        public ushort MinHostIdleTimeout
        {
            set
            {
                this.m_MinHostIdleTimeout = value;
            }
            get
            {
                return this.m_MinHostIdleTimeout;
            }
        }
                
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETMBUSSLAVEMODE; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETMBUSSLAVEMODE; }
        }

        public override bool IsDirty
        {
            get
            {
                // True as soon as one slave port reports changes; false when there are no ports.
                foreach (SinglePortMbusSlaveInfoV2 slave in m_MbusSlaveInfos)
                {
                    if (slave.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // The struct is based at HEADER_SIZE, so Seek(0) points at the first payload byte.
            // After the loop, Current is the payload size, and the return value adds the header
            // back.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            marshaled.Seek(0);
            foreach (SinglePortMbusSlaveInfoV2 master in m_MbusSlaveInfos)
            {
                master.GetUpdateDataBlob(marshaled);                
            }
            int totalLength = marshaled.Current + HEADER_SIZE;
            // Must be set first, because the base call writes the header from this value.
            this.ExtraDataLength = (ushort)marshaled.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, 0);
            try
            {
                // The base parser reads the header and returns where the payload starts; the
                // offset argument plays no part.
                marshaled.Seek(base.ParseDataBlob(data, 0));
                
                int i = 0;
                foreach (SinglePortMbusSlaveInfoV2 e in m_MbusSlaveInfos)
                {
                    // Ports consume the payload in array order with indexes 0, 1, 2 and so on.
                    e.ParseDataBlob(i++, marshaled, data);
                }
            }
            catch (Exception exp)
            {
                // Errors are logged with this object's name and then swallowed.
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Source + ":" + exp.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.StackTrace);
            }
            // Fired unconditionally, so listeners may see a partially parsed state.
            OnDataUpdated(this);
            return marshaled.Current;
        }

        public bool SetAllPorts(SinglePortMbusSlaveInfoV2 slaveInfo)
        {
            bool result = true;
            foreach (SinglePortMbusSlaveInfoV2 m in m_MbusSlaveInfos)
            {
                // Every port is set even if an earlier one fails; the result is true only if all
                // succeed.
                result &= m.SetAs(slaveInfo);
            }
            return result;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortMbusSlaveInfoV2 m in MbusSlaveInfos)
            {
                // Each port's key is its ToString text with dots as underscores plus its index, so
                // two ports with the same text stay apart by their index.
                result &= m.ExportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;            
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortMbusSlaveInfoV2 m in MbusSlaveInfos)
            {
                result &= m.ImportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }
        
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortMbusSlaveInfoV2 m in m_MbusSlaveInfos)
            {
                // Device-level export writes all ports into one shared node.
                result &= m.ExportDeviceSetting(node);
            }
            return result;
            
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortMbusSlaveInfoV2 m in m_MbusSlaveInfos)
            {
                result &= m.ImportDeviceSetting(node);
            }
            return result;
        }
    }
}
