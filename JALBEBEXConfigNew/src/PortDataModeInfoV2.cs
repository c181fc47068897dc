/*
 * Holds the data-mode settings for a fixed number of serial ports, one per-port object each, plus
 * a set of range limits and allow-disable flags. The per-port array drives everything else.
 * Dirtiness, wire serialization, parsing and both export paths visit the ports in array order. On
 * the wire this class adds nothing between the header and the port records, so the device must
 * send exactly as many records as there are ports, in the same order. Query and update command IDs
 * switch to V1 variants for one message version.
 */
#region Using directives

using System;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Runtime.InteropServices;

#endregion

namespace JALBEBEXConfigNew
{
	public class PortDataModeInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// One entry per port, created in the constructor and never replaced. Index order here is
        /// the wire order and the export key order.
        /// </summary>
        private SinglePortDataModeInfoV2[] m_DataModeInfos;

        /// <summary>
        /// Port count fixed at construction. It sizes m_DataModeInfos, and no setter changes it
        /// later.
        /// </summary>
        private uint m_ComPortAmount;

        /// <summary>
        /// This and the limit fields below are only stored and exposed through properties. No
        /// method of this class checks per-port values against them.
        /// </summary>
        private bool m_AllowDisableDataIdleTimeout = true;

        private ushort m_MaxDataIdleTimeout = 65535;

        private ushort m_MinDataIdleTimeout = 1;

        private bool m_AllowDisableTCPResponseTimeout = true;

        private ushort m_MaxTCPResponseTimeout = 65535;

        private ushort m_MinTCPResponseTimeout = 100;

        private bool m_AllowDisableTCPFrameBreak = true;

        private ushort m_MaxTCPFrameBreak = 65535;

        private ushort m_MinTCPFrameBreak = 10;

        private bool m_TCPFrameBreakNotExceedResponseTimeout = true;

        private ushort m_MaxUDPResponseTimeout = 65535;

        private ushort m_MinUDPResponseTimeout = 100;

        private bool m_AllowDisableUDPFrameBreak = true;

        private ushort m_MaxUDPFrameBreak = 65535;

        private ushort m_MinUDPFrameBreak = 10;

        private bool m_UDPFrameBreakNotExceedResponseTimeout = true;

        private ushort m_MaxPackSize = 1024;

        private ushort m_MinPackSize = 1;

        private ushort m_MaxPackInterval = 60000;

        private ushort m_MinPackInterval = 1;

        /// <summary>
        /// Each port object gets its zero-based index and the shared owner flag. With amount 0 the
        /// array is empty, so IsDirty is false and blobs carry only the header.
        /// </summary>
        public PortDataModeInfoV2(uint amount, bool owner)
        {
            m_ComPortAmount = amount;
            m_DataModeInfos = new SinglePortDataModeInfoV2[m_ComPortAmount];
            for (ushort i = 0; i < m_ComPortAmount; i++)
            {
				m_DataModeInfos[i] = new SinglePortDataModeInfoV2(i, owner);
            }
        }

        public SinglePortDataModeInfoV2[] DataModeInfos
        {
            get
            {
                return m_DataModeInfos;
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
            get
            {
                return m_AllowDisableDataIdleTimeout;
            }
            set
            {
                m_AllowDisableDataIdleTimeout = value;
            }
        }

        public ushort MaxDataIdleTimeout
        {
            get
            {
                return m_MaxDataIdleTimeout;
            }
            set
            {
                m_MaxDataIdleTimeout = value;
            }
        }

        public ushort MinDataIdleTimeout
        {
            get
            {
                return m_MinDataIdleTimeout;
            }
            set
            {
                m_MinDataIdleTimeout = value;
            }
        }

        public bool AllowDisableTCPResponseTimeout
        {
            get
            {
                return m_AllowDisableTCPResponseTimeout;
            }
            set
            {
                m_AllowDisableTCPResponseTimeout = value;
            }
        }
        public ushort MaxTCPResponseTimeout
        {
            get
            {
                return m_MaxTCPResponseTimeout;
            }
            set
            {
                m_MaxTCPResponseTimeout = value;
            }
        }
        public ushort MinTCPResponseTimeout
        {
            get
            {
                return m_MinTCPResponseTimeout;
            }
            set
            {
                m_MinTCPResponseTimeout = value;
            }
        }
        public bool AllowDisableTCPFrameBreak
        {
            get
            {
                return m_AllowDisableTCPFrameBreak;
            }
            set
            {
                m_AllowDisableTCPFrameBreak = value;
            }
        }
        public ushort MaxTCPFrameBreak
        {
            get
            {
                return m_MaxTCPFrameBreak;
            }
            set
            {
                m_MaxTCPFrameBreak = value;
            }
        }
        public ushort MinTCPFrameBreak
        {
            get
            {
                return m_MinTCPFrameBreak;
            }
            set
            {
                m_MinTCPFrameBreak = value;
            }
        }
        public bool TCPFrameBreakNotExceedResponseTimeout
        {
            get
            {
                return m_TCPFrameBreakNotExceedResponseTimeout;
            }
            set
            {
                m_TCPFrameBreakNotExceedResponseTimeout = value;
            }

        }
        public ushort MaxUDPResponseTimeout
        {
            get
            {
                return m_MaxUDPResponseTimeout;
            }
            set
            {
                m_MaxUDPResponseTimeout = value;
            }
        }
        public ushort MinUDPResponseTimeout
        {
            get
            {
                return m_MinUDPResponseTimeout;
            }
            set
            {
                m_MinUDPResponseTimeout = value;
            }
        }

        public bool AllowDisableUDPFrameBreak
        {
            get
            {
                return m_AllowDisableUDPFrameBreak;
            }
            set
            {
                m_AllowDisableUDPFrameBreak = value;
            }
        }
        public ushort MaxUDPFrameBreak
        {
            get
            {
                return m_MaxUDPFrameBreak;
            }
            set
            {
                m_MaxUDPFrameBreak = value;
            }
        }
        public ushort MinUDPFrameBreak
        {
            get
            {
                return m_MinUDPFrameBreak;
            }
            set
            {
                m_MinUDPFrameBreak = value;
            }
        }

        public bool UDPFrameBreakNotExceedResponseTimeout
        {
            get
            {
                return m_UDPFrameBreakNotExceedResponseTimeout;
            }
            set
            {
                m_UDPFrameBreakNotExceedResponseTimeout = value;
            }

        }

        public ushort MaxPackSize
        {
            get
            {
                return m_MaxPackSize;
            }
            set
            {
                m_MaxPackSize = value;
            }
        }

        public ushort MinPackSize
        {
            get
            {
                return m_MinPackSize;
            }
            set
            {
                m_MinPackSize = value;
            }
        }

        //read/write
        public ushort MaxPackInterval
        {
            get
            {
                return m_MaxPackInterval;
            }
            set
            {
                m_MaxPackInterval = value;
            }
        }

        public ushort MinPackInterval
        {
            get
            {
                return m_MinPackInterval;
            }
            set
            {
                m_MinPackInterval = value;
            }
        }

        /// <summary>
        /// Only MessageVersion 256 selects the V1 query command. Every other value, higher ones
        /// included, gets the plain GETDATAMODE.
        /// </summary>
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get
            {
                if (MessageVersion == 256)
                {
                    return COMMANDID.GETDATAMODEV1;
                }
                return COMMANDID.GETDATAMODE;
            }
        }
        /// <summary>
        /// Must agree with QueryCommandID: version 256 gets SETDATAMODEV1, everything else
        /// SETDATAMODE.
        /// </summary>
        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get
            {
                if (MessageVersion == 256)
                {
                    return COMMANDID.SETDATAMODEV1;
                }
                return COMMANDID.SETDATAMODE;
            }
        }
        /// <summary>
        /// Dirty state comes only from the ports: true as soon as one port reports dirty, false for
        /// an empty array.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortDataModeInfoV2 sinDataModeInfo in m_DataModeInfos)
                {
                    if (sinDataModeInfo.IsDirty)
                    {
                        return true;
                    }

                }
                return false;
            }

        }
        /// <summary>
        /// The body is written starting HEADER_SIZE bytes into dataBuffer, so Seek(0) is relative
        /// to that point, and each port appends its record at the shared cursor. ExtraDataLength is
        /// set before the base call so the base sees the body length. Example: three ports writing
        /// 20 bytes each leave Current at 60, so ExtraDataLength is 60 and the method returns 60 +
        /// HEADER_SIZE.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, Byte[] hashedPassword)// when all is ok, return the request length.
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            dataStruct.Seek(0);
            foreach (SinglePortDataModeInfoV2 sinDataModeInfo in m_DataModeInfos)
            {
                sinDataModeInfo.GetUpdateDataBlob(dataStruct);
            }
            int totalLength = dataStruct.Current + HEADER_SIZE;
            ExtraDataLength = (UInt16)dataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }
        /// <summary>
        /// The cursor starts at the beginning of data. The base parse returns where the body
        /// begins, and ports then read in array order from there. A negative result from any port,
        /// or any exception, gives -1 without raising OnDataUpdated. On success the return value is
        /// the cursor position measured from the start of data, header included.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)// when all is ok, return the parsed length.
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                foreach (SinglePortDataModeInfoV2 sinDataModeInfo in m_DataModeInfos)
                {
                    if (sinDataModeInfo.ParseDataBlob(dataStruct, data) < 0)
                        return -1;
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Source + ":" + ex.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.StackTrace);
                return -1;

            }
            OnDataUpdated(this);
            return dataStruct.Current;
        }

        /// <summary>
        /// Applies the same template to every port. &amp;= does not short-circuit, so every port is
        /// still attempted after one fails; the result is true only if all succeed.
        /// </summary>
        public bool SetAllPorts(SinglePortDataModeInfoV2 para)
        {
            bool allPortsSet = true;
            foreach (SinglePortDataModeInfoV2 sinDataModeInfo in m_DataModeInfos)
            {
                allPortsSet &= sinDataModeInfo.SetAs(para);
            }
            return allPortsSet;
        }

        /// <summary>
        /// Each port writes under its own child node, keyed by the port's ToString with dots turned
        /// into underscores plus its index. For example, a ToString of "a.b" at index 2 gives
        /// "a_b2". ImportPortSetting builds identical keys, so the two must stay in step.
        /// </summary>
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool retValue = true;
            int i = 0;
            foreach (SinglePortDataModeInfoV2 portInfo in m_DataModeInfos)
            {
                retValue &= portInfo.ExportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return retValue;
        }
        /// <summary>
        /// Reads back the child nodes written by ExportPortSetting, using the same key scheme and
        /// order. Every port is attempted even after a failure.
        /// </summary>
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool retValue = true;
            int i = 0;
            foreach (SinglePortDataModeInfoV2 portInfo in m_DataModeInfos)
            {
                retValue &= portInfo.ImportPortSetting(node[portInfo.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return retValue;
        }
        /// <summary>
        /// All ports receive the same node rather than a child, so keeping their keys apart is left
        /// to the port objects.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool retValue = true;
            foreach (SinglePortDataModeInfoV2 portInfo in m_DataModeInfos)
            {
                retValue &= portInfo.ExportDeviceSetting(node);
            }
            return retValue;
        }
        /// <summary>
        /// Mirrors ExportDeviceSetting: each port reads from the shared node, and the result is
        /// false if any port fails.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool retValue = true;
            foreach (SinglePortDataModeInfoV2 portInfo in m_DataModeInfos)
            {
                retValue &= portInfo.ImportDeviceSetting(node);
            }
            return retValue;
        }
    }
}
