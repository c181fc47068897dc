/*
 * Holds control-mode settings for a fixed number of serial ports, one SinglePortControlModeInfoV2
 * per port, and moves them between objects, device frames and settings nodes. GetUpdateDataBlob
 * has each port append its fields after the header space, then lets the base class write the
 * header with the payload length. ParseDataBlob reads the header through the base class and passes
 * one shared cursor to each port in array order. The port array is created once in the constructor
 * and used by every member, so its order decides both the wire order and the settings keys.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortControlModeInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Port count fixed at construction; it is also the length of m_ControlModeInfos.
        /// </summary>
        private uint m_ComPortAmount;
        private SinglePortControlModeInfoV2[] m_ControlModeInfos;
        /// <summary>
        /// These timeout limits default to the full ushort range starting at 1, with disabling
        /// allowed. None of this class's serialization or settings methods read these three fields;
        /// they are only stored for callers.
        /// </summary>
        private bool m_AllowDisableDataIdleTimeout = true;
        private ushort m_MaxDataIdleTimeout = ushort.MaxValue;
        private ushort m_MinDataIdleTimeout = 1;

        public PortControlModeInfoV2(uint amount)
        {
            this.m_ComPortAmount = amount;
            // Every slot is filled below, so members never meet a null port. An amount of 0 gives
            // an empty array, which makes IsDirty false and the payload zero bytes long.
            this.m_ControlModeInfos = new SinglePortControlModeInfoV2[m_ComPortAmount];

            for (uint i = 0; i < m_ComPortAmount; i++)
            {
                m_ControlModeInfos[i] = new SinglePortControlModeInfoV2();
            }
        }

        /// <summary>
        /// Returns the live array, so callers edit the same ports this object serializes.
        /// </summary>
        public SinglePortControlModeInfoV2[] ControlModeInfos
        {
            get
            {
                return m_ControlModeInfos;
            }
        }

        public uint ComPortAmount
        {
            get
            {
                return m_ComPortAmount;
            }
        }

        public bool AllowDisableDataIdleTimeout
        {
            set
            {
                m_AllowDisableDataIdleTimeout = value;
            }
            get
            {
                return m_AllowDisableDataIdleTimeout;
            }
        }

        public ushort MaxDataIdleTimeout
        {
            set
            {
                m_MaxDataIdleTimeout = value;
            }
            get
            {
                return m_MaxDataIdleTimeout;
            }
        }

        public ushort MinDataIdleTimeout
        {
            set
            {
                m_MinDataIdleTimeout = value;
            }
            get
            {
                return m_MinDataIdleTimeout;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETCTRLMODE; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETCTRLMODE; }
        }

        public override bool IsDirty
        {
            get
            {
                // Stops at the first dirty port, so the result is true if any port has unsaved
                // changes.
                foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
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
            // The cursor is based at HEADER_SIZE, so Current after the loop is the payload length
            // alone. For example, 40 payload bytes give ExtraDataLength 40 and a return value of
            // HEADER_SIZE + 40.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

            marshaled.Seek(0);
            foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
            {
               m.GetUpdateDataBlob(marshaled);
            }
            int totalLength = marshaled.Current + HEADER_SIZE;
            // ExtraDataLength must be set before the base call, so the header it writes carries
            // the payload size.
            this.ExtraDataLength = (ushort)marshaled.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            // The offset argument is not used; parsing always starts at index 0 of data and
            // continues from where the base header ends.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, 0);
            try
            {
                marshaled.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
                {
                    // Ports are numbered from 0, and each one advances the shared cursor past its
                    // own data.
                    m.ParseDataBlob(i++, marshaled, data);
                }
            }
            catch (Exception exp)
            {
                // Any failure is only logged. Ports parsed before the failure keep their new
                // values, and later ports keep their old ones.
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Source + ":" + exp.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.StackTrace);
                
            }
            // Raised even after a logged failure, and the returned position may stop partway
            // through the data.
            OnDataUpdated(this);
            return marshaled.Current;
        }

        public bool SetAllPorts(SinglePortControlModeInfoV2 controlModeInfo)
        {
            bool result = true;
            foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
            {
                // `&=` still evaluates SetAs for every port after one fails, so all ports are
                // copied, and the result is false if any copy failed.
                result &= m.SetAs(controlModeInfo);
            }
            return result;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortControlModeInfoV2 m in ControlModeInfos)
            {
                // Each port gets its own child node, named from its ToString text with dots turned
                // into underscores plus its index. For example, text "A.B" at index 2 gives
                // "A_B2". ImportPortSetting builds the same key to read it back.
                result &= m.ExportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortControlModeInfoV2 m in ControlModeInfos)
            {
                result &= m.ImportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
            {                
                // All ports write into the one node passed in rather than into per-port children.
                result &= m.ExportDeviceSetting(node);
            }
            return result;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortControlModeInfoV2 m in m_ControlModeInfos)
            {
                result &= m.ImportDeviceSetting(node);
            }
            return result;
        }
    }
}
