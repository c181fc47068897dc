/*
 * Keeps the RFC 2217 settings of a fixed number of serial ports, one SinglePortRfc2217InfoV2 each.
 * It also holds limit and capability values for the idle timeout, response timeout and frame
 * break. Only the port array is serialized. GetUpdateDataBlob has each port append to a payload
 * that starts after the header space, then lets the base class write the header. ParseDataBlob
 * reads the header through the base class before each port reads its share of the same cursor. The
 * limit and capability values are only stored here for callers; no serialization or settings
 * method reads them.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortRfc2217InfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Number of serial ports, fixed at construction and matching the array length.
        /// </summary>
        private uint m_ComPortAmount;
        private SinglePortRfc2217InfoV2[] m_PortInfos;
        /// <summary>
        /// Defaults to false until a caller sets it.
        /// </summary>
        private bool m_SupportMultiConnection;

        /// <summary>
        /// Each of the three settings has an allow-disable flag and a minimum/maximum pair, with
        /// disabling allowed by default. The defaults are 1 to 65535 for the idle timeout, 100 to
        /// 65535 for the response timeout and 10 to 65535 for the frame break.
        /// </summary>
        private bool m_AllowDisableIdleTimeout = true;
        private ushort m_MaximumIdleTimeout = ushort.MaxValue;
        private ushort m_MinimumIdleTimeout = 1;

        private bool m_AllowDisableResponseTimeout = true;
        private ushort m_MaximumResponseTimeout = ushort.MaxValue;
        private ushort m_MinimumResponseTimeout = 100;

        private bool m_AllowDisableFrameBreak = true;
        private ushort m_MaximumFrameBreak = ushort.MaxValue;
        private ushort m_MinimumFrameBreak = 10;

        public PortRfc2217InfoV2(uint amount)
        {
            this.m_ComPortAmount = amount;
            // Filled in full below, so loops never meet null entries; an amount of 0 leaves every
            // loop empty.
            m_PortInfos = new SinglePortRfc2217InfoV2[m_ComPortAmount];
            for (uint i = 0; i < m_ComPortAmount; i++)
            {
                m_PortInfos[i] = new SinglePortRfc2217InfoV2();
            }
        }

        /// <summary>
        /// Returns the live array, so edits through it reach GetUpdateDataBlob directly.
        /// </summary>
        public SinglePortRfc2217InfoV2[] PortInfos
        {
            get
            {
                return this.m_PortInfos;
            }
        }

        public uint ComPortAmount
        {
            get
            {
                return this.m_ComPortAmount;
            }
        }

        public bool AllowDisableIdleTimeout
        {
            set
            {
                m_AllowDisableIdleTimeout = value;
            }
            get
            {
                return m_AllowDisableIdleTimeout;
            }
        }

        public ushort MaxIdleTimeout
        {
            set
            {
                m_MaximumIdleTimeout = value;
            }
            get
            {
                return m_MaximumIdleTimeout;
            }
        }
        public ushort MinIdleTimeout
        {
            set
            {
                m_MinimumIdleTimeout = value;
            }
            get
            {
                return m_MinimumIdleTimeout;
            }
        }

        public bool AllowDisableResponseTimeout
        {
            set
            {
                m_AllowDisableResponseTimeout = value;
            }
            get
            {
                return m_AllowDisableResponseTimeout;
            }
        }
        public ushort MaxResponseTimeout
        {
            set
            {
                m_MaximumResponseTimeout = value;
            }
            get
            {
                return m_MaximumResponseTimeout;
            }
        }
        public ushort MinResponseTimeout
        {
            set
            {
                m_MinimumResponseTimeout = value;
            }
            get
            {
                return m_MinimumResponseTimeout;
            }
        }

        public bool AllowDisableFrameBreak
        {
            set
            {
                m_AllowDisableFrameBreak = value;
            }
            get
            {
                return m_AllowDisableFrameBreak;
            }
        }
        public ushort MaxFrameBreak
        {
            set
            {
                m_MaximumFrameBreak = value;
            }
            get
            {
                return m_MaximumFrameBreak;
            }
        }
        public ushort MinFrameBreak
        {
            set
            {
                m_MinimumFrameBreak = value;
            }
            get
            {
                return m_MinimumFrameBreak;
            }
        }

        public bool SupportMultiConnection
        {
            set
            {
                m_SupportMultiConnection = value;
            }
            get
            {
                return m_SupportMultiConnection;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GetRfc2217Conf; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SetRfc2217Conf; }
        }


        public override bool IsDirty
        {
            get
            {
                // Any dirty port makes the whole object dirty; no ports means clean.
                foreach (SinglePortRfc2217InfoV2 port in m_PortInfos)
                {
                    if (port.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // HEADER_SIZE is the base of this cursor, so Current counts payload bytes only. For
            // example, two ports writing 20 bytes each give ExtraDataLength 40 and a result of
            // HEADER_SIZE + 40.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            marshaled.Seek(0);
            foreach (SinglePortRfc2217InfoV2 master in m_PortInfos)
            {
                master.GetUpdateDataBlob(marshaled);
            }
            int totalLength = marshaled.Current + HEADER_SIZE;
            this.ExtraDataLength = (ushort)(marshaled.Current);
            // Runs after ExtraDataLength is set, since the header it writes carries that length.
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            // Reading always begins at index 0 of data; the offset parameter is not used.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, 0);
            try
            {
                marshaled.Seek(base.ParseDataBlob(data, 0));
                foreach (SinglePortRfc2217InfoV2 e in m_PortInfos)
                {
                    // No port index is passed here; each port only reads from the shared cursor in
                    // array order.
                    e.ParseDataBlob(marshaled, data);
                }
            }
            catch (Exception exp)
            {
                // Failures are logged without rethrowing, so some ports may hold new values and
                // others old ones.
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Source + ":" + exp.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.StackTrace);
            }
            // Notifies listeners after every parse attempt, whether it succeeded or not.
            OnDataUpdated(this);
            return marshaled.Current;
        }

        public bool SetAllPorts(SinglePortRfc2217InfoV2 portInfo)
        {
            bool result = true;
            foreach (SinglePortRfc2217InfoV2 m in m_PortInfos)
            {
                // Because `&=` does not short-circuit, SetAs runs for all ports, and a single
                // false makes the total false.
                result &= m.SetAs(portInfo);
            }
            return result;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortRfc2217InfoV2 m in PortInfos)
            {
                // Each port's settings go into a child node named by its ToString text with '.'
                // changed to '_' and its index added. For example, "A.B" at index 0 becomes
                // "A_B0".
                result &= m.ExportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortRfc2217InfoV2 m in PortInfos)
            {
                // Reads from the same per-port key that ExportPortSetting builds, so saved data is
                // matched to ports by text and index only.
                result &= m.ImportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortRfc2217InfoV2 m in m_PortInfos)
            {
                // All ports share one device-level node.
                result &= m.ExportDeviceSetting(node);
            }
            return result;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortRfc2217InfoV2 m in m_PortInfos)
            {
                result &= m.ImportDeviceSetting(node);
            }
            return result;
        }
    }
}
