/*
 * Holds one port's data-mode settings and converts them to and from a big-endian message block and
 * two kinds of key/value nodes. Property setters change fields and set m_IsDirty.
 * GetUpdateDataBlob writes the fixed fields, then the sections chosen by MessageVersion, then the
 * peer lists, and patches the offset and length fields once their values are known. ParseDataBlob
 * reads the block back and rejects it if the port id, the peer count, the list offsets or the
 * final position disagree. The peer arrays are allocated with MaxPeerAmount slots in ParseDataBlob
 * and ImportPortSetting, and the other members index into them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Net;

using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
	/// <summary>
	/// One port's settings; m_Owner decides whether ExportPortSetting and ImportPortSetting work on
	/// a child node named after this object and port, or on the node passed in.
	/// </summary>
	public class SinglePortDataModeInfoV2 : ConfigDataBase
    {        
        /// <summary>
        /// index becomes PortID, which ParseDataBlob compares with the port id in received data, so
        /// an instance only accepts blocks for its own port.
        /// </summary>
        public SinglePortDataModeInfoV2(ushort index, bool owner)
        {
            m_PortID = index;
            m_Owner = owner;
        }

        #region property

        public ushort PortID
        {
            get
            {
                return m_PortID;
            }
        }
        /// <summary>
        /// Every setter in this region stores the value unchecked and sets m_IsDirty, so callers
        /// are responsible for ranges.
        /// </summary>
        public ushort DataIdleTimeout
        {
            get
            {
                return m_DataIdleTimeout;
            }
            set
            {
                m_DataIdleTimeout = value;
                m_IsDirty = true;
            }
        }
        public ushort DataPort
        {
            get
            {
                return m_DataPort;
            }
            set
            {
                m_DataPort = value;
                m_IsDirty = true;
            }
        }
        public ushort ATPort
        {
            get
            {
                return m_ATPort;
            }
            set
            {
                m_ATPort = value;
                m_IsDirty = true;
            }
        }
        /// <summary>
        /// The setter does not compare the count with MaxPeerAmount, yet this count decides how
        /// many entries of PeerIPs, PeerPorts and LocalPorts are serialized, so those arrays must
        /// hold at least this many entries.
        /// </summary>
        public ushort PeerAmount
        {
            get
            {
                return m_PeerNum;
            }
            set
            {
                m_PeerNum = value;
                m_IsDirty = true;
            }
        }
        /// <summary>
        /// Read-only; it changes only when ParseDataBlob or ImportPortSetting runs, and both size
        /// the peer arrays to it.
        /// </summary>
        public ushort MaxPeerAmount
        {
            get
            {
                return m_MaxPeerNum;
            }
        }
        public ushort TCPResponseTimeout
        {
            get
            {
                return m_TCPResponseTimeout;
            }
            set
            {
                m_TCPResponseTimeout = value;
                m_IsDirty = true;
            }
        }
        public ushort TCPFrameBreak
        {
            get
            {
                return m_TCPFrameBreak;
            }
            set
            {
                m_TCPFrameBreak = value;
                m_IsDirty = true;
            }
        }
        public ushort UDPResponseTimeout
        {
            get
            {
                return m_UDPResponseTimeout;
            }
            set
            {
                m_UDPResponseTimeout = value;
                m_IsDirty = true;
            }
        }
        public ushort UDPFrameBreak
        {
            get
            {
                return m_UDPFrameBreak;
            }
            set
            {
                m_UDPFrameBreak = value;
                m_IsDirty = true;
            }
        }
        public ushort UDPServerModeSendEthPorts
        {
            get
            {
                return m_UDPServerModeSendEthPorts;
            }
            set
            {
                m_UDPServerModeSendEthPorts = value;
                m_IsDirty = true;
            }
        }
        public bool CanPackBySize
        {
            get
            {
                // Tests one bit of the shared mode word; for example m_PackMode 0x0005 makes
                // CanPackBySize and CanPackByCharTimeout true and the other two false.
                if ((PackModeFlag)(m_PackMode & (ushort)PackModeFlag.Size) == PackModeFlag.Size) return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    m_PackMode |= (ushort)PackModeFlag.Size;
                }
                else
                {
                    // ~ promotes the ushort to int and yields a negative constant, so unchecked is
                    // needed to cast it back; for Size the mask is 0xFFFE, which clears only that
                    // bit.
                    m_PackMode &= unchecked((ushort)~((ushort)PackModeFlag.Size));
                }
                m_IsDirty = true;
            }
        }
        public bool CanPackByInterval
        {
            get
            {
                if ((PackModeFlag)(m_PackMode & (ushort)PackModeFlag.Interval) == PackModeFlag.Interval) return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    m_PackMode |= (ushort)PackModeFlag.Interval;
                }
                else
                {
                    m_PackMode &= unchecked((ushort)~((ushort)PackModeFlag.Interval));
                }
                m_IsDirty = true;
            }
        }
        public bool CanPackByCharTimeout
        {
            get
            {
                if ((PackModeFlag)(m_PackMode & (ushort)PackModeFlag.CharTimeout) == PackModeFlag.CharTimeout) return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    m_PackMode |= (ushort)PackModeFlag.CharTimeout;
                }
                else
                {
                    m_PackMode &= unchecked((ushort)~((ushort)PackModeFlag.CharTimeout));
                }
                m_IsDirty = true;
            }
        }
        public bool CanPackByEndChar
        {
            get
            {
                if ((PackModeFlag)(m_PackMode & (ushort)PackModeFlag.EndChar) == PackModeFlag.EndChar) return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    m_PackMode |= (ushort)PackModeFlag.EndChar;
                }
                else
                {
                    m_PackMode &= unchecked((ushort)~((ushort)PackModeFlag.EndChar));
                }
                m_IsDirty = true;
            }
        }
        public bool IsPackDisplayASC
        {
            get
            {
                // The getter tests the ASC bit, but the setter below replaces the whole word with
                // either ASC or HEX rather than setting one bit.
                if ((PackDisplayType)(m_PackDisplay & (ushort)PackDisplayType.ASC) == PackDisplayType.ASC) return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    m_PackDisplay = (ushort)PackDisplayType.ASC;
                }
                else
                {
                    m_PackDisplay = (ushort)PackDisplayType.HEX;
                }
                m_IsDirty = true;
            }
        }
        public ushort PackSize
        {
            get
            {
                return m_PackSize;
            }
            set
            {
                m_PackSize = value;
                m_IsDirty = true;
            }
        }
        public ushort PackInterval
        {
            get
            {
                return m_PackInterval;
            }
            set
            {
                m_PackInterval = value;
                m_IsDirty = true;
            }
        }
        /// <summary>
        /// The array is stored by reference; serialization at MessageVersion 0x0106 or higher reads
        /// MAX_PACK_ENDCHAR entries from it, so a shorter array throws there.
        /// </summary>
        public byte [] PackChars
        {
            get
            {
                return m_PackEndChars;
            }
            set
            {
                m_PackEndChars = value;
                m_IsDirty = true;
            }
        }
        /// <summary>
        /// Like PeerIPs and PeerPorts, the array is kept by reference, so later changes by the
        /// caller show up here without m_IsDirty being set.
        /// </summary>
        public ushort[] LocalPorts
        {
            get
            {
                return m_LocalPorts;
            }
            set
            {
                m_LocalPorts = value;
                m_IsDirty = true;
            }
        }
        public IPAddress[] PeerIPs
        {
            get
            {
                return m_PeerIPs;
            }
            set
            {
                m_PeerIPs = value;
                m_IsDirty = true;
            }
        }
        public ushort[] PeerPorts
        {
            get
            {
                return m_PeerPorts;
            }
            set
            {
                m_PeerPorts = value;
                m_IsDirty = true;
            }
        }
        #endregion
        #region implement abstract method
        public override COMMANDID QueryCommandID
        {
            get
            {
                // Version 0x0100 uses the V1 command ids; every other version uses the newer ones.
                if (MessageVersion == 0x0100)
                {
                    return COMMANDID.GETDATAMODEV1;
                }
                else
                {
                    return COMMANDID.GETDATAMODE;
                }
            }
        }
        public override COMMANDID UpdateCommandID
        {
            get
            {
                if (MessageVersion == 0x0100)
                {
                    return COMMANDID.SETDATAMODEV1;
                }
                else
                {
                    return COMMANDID.SETDATAMODE;
                }
            }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            // The query body carries only the port id; the base class builds it.
            return base.GetQueryDataBlob(dataBuffer, m_PortID);
        }

        /// <summary>
        /// Writes this port's block right after the header, stores its length in ExtraDataLength,
        /// and only then lets the base class fill the header. It returns header plus body length;
        /// for example a 60-byte body gives 60 + HEADER_SIZE.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // setting data struct
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            // Positions in dataStruct count from HEADER_SIZE, so Current after the body equals the
            // body length.
            dataStruct.Seek(0);
            GetUpdateDataBlob(dataStruct);

            // command extra data block length
            int totalLength = dataStruct.Current + HEADER_SIZE;

			ExtraDataLength = (ushort)dataStruct.Current;

            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return totalLength;
        }

        /// <summary>
        /// Serializes the block at dataStruct's current position in network byte order and returns
        /// the position just past it. The next-port and offset fields are first written as
        /// placeholders and then overwritten with Seek once their values are known. MessageVersion
        /// chooses the sections: 0x0100 omits the TCP/UDP timing words, 0x0104 and 0x0105 add
        /// MaxPeerAmount local ports, and 0x0106 and above add pack settings, reserved words and a
        /// local-port list after the peer ports.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            int totalSize;

            #region internal variables

            int start;  // beginning of whole structure
            int peerIpOffsetStart;  // position of PeerIPOffset in whole struct
            int peerPortOffsetStart;    // position of PeerPortOffset in whole struct
            int localPortOffsetStart;
            int next;   // position of this struct

            int peerIpStart;    // beginning of PeerIP

            ushort zero;    // padding short
            #endregion

			// Remembers where the next-port field goes so it can be patched with the end position
			// at the end.
			start = (ushort)dataStruct.Current;

			// Placeholder; its value is overwritten below.
			dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));

			dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataIdleTimeout));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ATPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerNum));
			if (MessageVersion != 0x0100)
			{
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_TCPResponseTimeout));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_TCPFrameBreak));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_UDPResponseTimeout));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_UDPFrameBreak));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_UDPServerModeSendEthPorts));
				// m_Reserve16Bit is never assigned, so this slot is always zero.
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_Reserve16Bit));
			}

			if (MessageVersion >= 0x0106)
			{
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackMode));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackSize));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackInterval));
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackDisplay));
				// Exactly MAX_PACK_ENDCHAR end characters go out, whatever the length of
				// m_PackEndChars.
				for (int i = 0; i < MAX_PACK_ENDCHAR; i++)
				{
					dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackEndChars[i]));
				}

				// Sixteen reserved 32-bit words; m_Reserve32Bit is never assigned, so all are
				// zero.
				for (int i = 0; i < 16; i++)
				{
					dataStruct.Serialize(SelnoviaNetUtil.hton(m_Reserve32Bit));
				}
			}
			else if (MessageVersion >= 0x0104)
			{
				// Unlike the later lists, this one covers all MaxPeerAmount slots and not just the
				// peer count, so LocalPorts needs MaxPeerAmount entries here.
				for (int i = 0; i < MaxPeerAmount; i++)
				{
					dataStruct.Serialize(SelnoviaNetUtil.hton(m_LocalPorts[i]));
				}
			}


			// Positions of the offset fields are recorded so the placeholders written now can be
			// rewritten after the lists are laid out.
			peerIpOffsetStart = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIPOffset));

			peerPortOffsetStart = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerPortOffset));

			localPortOffsetStart = 0;
			if (MessageVersion >= 0x0106)
			{
				localPortOffsetStart = dataStruct.Current;
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_LocalPortOffset));
			}

            next = dataStruct.Current;
            // The offsets are measured from the start of the peer IP list, which follows the
            // offset fields directly, so the IP list's own offset is always 0.
            m_PeerIPOffset = 0;
            dataStruct.Seek(peerIpOffsetStart);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIPOffset));
            dataStruct.Seek(next);

            peerIpStart = dataStruct.Current;
            for (int i = 0; i < m_PeerNum; i++)
            {
                dataStruct.Serialize(m_PeerIPs[i]);
            }

            next = dataStruct.Current;
            // The port list starts where the IP list ends; ParseDataBlob assumes 4 bytes per
            // address, so 3 peers give an offset of 12.
            m_PeerPortOffset = (uint)(dataStruct.Current - peerIpStart);
            dataStruct.Seek(peerPortOffsetStart);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerPortOffset));
            dataStruct.Seek(next);

            zero = 0;

            // Each peer port is followed by a zero 16-bit word, so each entry takes 4 bytes.
            for (int i = 0; i < m_PeerNum; i++)
			{
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerPorts[i]));
                dataStruct.Serialize(zero);
			}

			if (MessageVersion >= 0x0106)
			{
				next = dataStruct.Current;
				// Also relative to the IP list; with 3 peers that is 12 bytes of IPs plus 12 bytes
				// of ports, giving 24.
				m_LocalPortOffset = (uint)(dataStruct.Current - peerIpStart);
				dataStruct.Seek(localPortOffsetStart);
				dataStruct.Serialize(SelnoviaNetUtil.hton(m_LocalPortOffset));
				dataStruct.Seek(next);

				for (int i = 0; i < m_PeerNum; i++)
				{
					dataStruct.Serialize(SelnoviaNetUtil.hton(m_LocalPorts[i]));
					dataStruct.Serialize(zero);
				}
			}

            // The end position becomes the next-port value; the ushort cast limits it to 65535.
            totalSize = (ushort)dataStruct.Current;

            // set next port offset
            dataStruct.Seek(start);
            // Patches the placeholder written at start, so the block records where it ends.
            m_NextPort = (ushort)totalSize;
			dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
           
            // restore data struct position
            dataStruct.Seek(totalSize);

            // Seek(totalSize) has moved back to the end after the patch, so this returns
            // totalSize.
            return dataStruct.Current;
        }

        /// <summary>
        /// The base class parses the header and returns where the body starts; the body parse
        /// follows. Any exception is logged and treated as failure. On success OnDataUpdated fires
        /// and the position after the block is returned; otherwise -1.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            bool parsed = false;
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                // Any non-negative result counts as success, so a block whose next-port value is 0
                // is accepted as well.
                parsed = ParseDataBlob(dataStruct, data) >= 0;
            }
            catch (Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Source + ":" + e.Message);
                SelnoviaLog.WriteLog(MsgLevel.Error, e.StackTrace);
            }

            if (!parsed)
            {
                return -1;
            }

            OnDataUpdated(this);

            return dataStruct.Current;
        }

        /// <summary>
        /// Reads one port block from dataStruct's current position, the reverse of
        /// GetUpdateDataBlob, and returns the stored next-port value or -1. Fields are updated as
        /// they are read, so a block rejected partway leaves the fields read before the failure
        /// changed.
        /// </summary>
        public int ParseDataBlob(SelfMarshalledStruct dataStruct, byte[] data)
        {
            // The header is parsed again with its return value ignored; the caller has already
            // positioned dataStruct.
            base.ParseDataBlob(data, 0);
			m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));

			#region port id
			ushort index = 0;
			index = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(index));
            // A block for another port is rejected; at this point only m_NextPort has been
            // overwritten.
            if (index != m_PortID)
			{
                SelnoviaLog.WriteLog(MsgLevel.Notify, "Get invalid PortID " + index.ToString());
				return -1;
			}
			#endregion

			#region params
			m_DataIdleTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataIdleTimeout));
			m_DataPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataPort));
			m_ATPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ATPort));

			ushort peerNum = 0;
			ushort maxPeerNum = 0;
			peerNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(peerNum));
			maxPeerNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(maxPeerNum));
			// For example 5 peers with a maximum of 4 are rejected; the idle timeout, data port
			// and AT port read above keep their new values.
			if (peerNum > maxPeerNum)
			{
				SelnoviaLog.WriteLog(MsgLevel.Notify, "Get invalid PeerNum " + peerNum.ToString());
				return -1;
			}
			m_PeerNum = peerNum;
			m_MaxPeerNum = maxPeerNum;
			// The arrays are replaced on each parse and sized to the received maximum; slots
			// beyond the peer count stay null or 0.
			m_PeerIPs = new IPAddress[m_MaxPeerNum];
			m_PeerPorts = new ushort[m_MaxPeerNum];
			m_LocalPorts = new ushort[m_MaxPeerNum];
			for (int i = 0; i < m_MaxPeerNum; i ++)
			{
				m_PeerIPs[i] = null;
				m_PeerPorts[i] = 0;
				m_LocalPorts[i] = 0;
			}

			if (MessageVersion != 0x0100)
			{
				m_TCPResponseTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TCPResponseTimeout));
				m_TCPFrameBreak = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TCPFrameBreak));
				m_UDPResponseTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_UDPResponseTimeout));
				m_UDPFrameBreak = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_UDPFrameBreak));
				m_UDPServerModeSendEthPorts = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_UDPServerModeSendEthPorts));
			}
			else
			{
				// Version 0x0100 has no timing words; one 16-bit value is read and discarded here
				// to keep the position right.
				ushort Ignore = 0;
				Ignore = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(Ignore));
			}

			if (MessageVersion >= 0x0106)
			{
				m_PackMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackMode));
				m_PackSize = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackSize));
				m_PackInterval = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackInterval));
				m_PackDisplay = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackDisplay));
				for (int i = 0; i < MAX_PACK_ENDCHAR; i++)
				{
					m_PackEndChars[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackEndChars[i]));
				}

				UInt32 temp = 0;
				// Skips the sixteen reserved 32-bit words; the values read are discarded.
				for (int i = 0; i < 16; i++)
				{
					dataStruct.Deserilize(temp);
				}
			}
			else if (MessageVersion >= 0x0104)
			{
				for (int i = 0; i < m_MaxPeerNum; i++)
				{
					// All MaxPeerAmount slots are on the wire; slots past the peer count are read
					// only to advance the position and are stored as 0.
					if (i < m_PeerNum)
					{
						m_LocalPorts[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_LocalPorts[i]));
					}
					else
					{
						m_LocalPorts[i] = 0;
						dataStruct.Deserilize(m_LocalPorts[i]);
					}
				}
			}
			else
			{

				// Versions below 0x0104 carry no local ports, so all slots are cleared.
				for (int i = 0; i < m_MaxPeerNum; i ++)
				{
					m_LocalPorts[i] = 0;
				}
			}

			m_PeerIPOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerIPOffset));

            m_PeerPortOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerPortOffset));

			if (MessageVersion >= 0x0106)
			{
				m_LocalPortOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_LocalPortOffset));
			}

            int ADDR_SIZE = 0;
            // ADDR_SIZE counts 4 bytes per address and must match the stored port-list offset; for
            // example 2 peers need an offset of 8.
            for (int i = 0; i < m_PeerNum; i++)
			{
                m_PeerIPs[i] = dataStruct.Deserilize(m_PeerIPs[i]);
                ADDR_SIZE += (int)4;
			}

            if (ADDR_SIZE != m_PeerPortOffset)
            {
                return -1;
            }

			ushort Ignore1 = 0;
            for (int i = 0; i < m_PeerNum; i++)
            {
                m_PeerPorts[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerPorts[i]));
				// Reads and discards the 16-bit padding after each port, so each entry adds 4
				// bytes to ADDR_SIZE.
				Ignore1 = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(Ignore1));
                ADDR_SIZE += (int)4;
            }

			if (MessageVersion >= 0x0106)
			{
				// Checks the local-port list offset; with 2 peers ADDR_SIZE is 16 here.
				if (ADDR_SIZE != m_LocalPortOffset)
				{
					return -1;
				}

				for (int i = 0; i < m_PeerNum; i++)
				{
					m_LocalPorts[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_LocalPorts[i]));
					Ignore1 = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(Ignore1));
					ADDR_SIZE += (int)4;
				}
			}


			// dataStruct starts at offset 0 of the whole buffer, header included, so the block end
			// must equal m_NextPort plus HEADER_SIZE; for example 80 + HEADER_SIZE.
			if (m_NextPort + HEADER_SIZE != dataStruct.Current)
			{
				return -1;
			}

            return m_NextPort;
            #endregion
        }
        #endregion
        #region protected and private

        /// <summary>
        /// Number of end characters on the wire and the length of m_PackEndChars.
        /// </summary>
        private const int MAX_PACK_ENDCHAR = 4;

        /// <summary>
        /// pack condition: size|interval|timeout|endchar
        /// </summary>
        [Flags]
        private enum PackModeFlag : ushort
        {
            None = 0,
            Size = 0x0001,
            Interval = 0x0002,
            CharTimeout = 0x0004,
            EndChar = 0x0008
        }
        /// <summary>
        /// Single values, not flags; IsPackDisplayASC writes one or the other.
        /// </summary>
        private enum PackDisplayType : ushort
        {
            ASC = 0x0001,
            HEX = 0x0002
        }
        /// <summary>
        /// The end position of this port's block, rewritten by each serialize and read by each
        /// parse.
        /// </summary>
        private ushort m_NextPort;
		private ushort m_PortID;
		private ushort m_DataIdleTimeout;
		private ushort m_DataPort;
		private ushort m_ATPort;
		private ushort m_PeerNum;
		private ushort m_MaxPeerNum;
        private ushort m_TCPResponseTimeout;
		private ushort m_TCPFrameBreak;
		private ushort m_UDPResponseTimeout;
		private ushort m_UDPFrameBreak;
        private ushort m_UDPServerModeSendEthPorts;

        /// <summary>
        /// Defaults that stay until a parse or an import overwrites them; display starts as HEX and
        /// the mode with no bits set.
        /// </summary>
        private ushort m_PackSize = 1024;
        private ushort m_PackInterval = 1000;
        private ushort m_PackMode;
		private byte[] m_PackEndChars = new byte[MAX_PACK_ENDCHAR];
		private ushort m_PackDisplay = (ushort)PackDisplayType.HEX;

		private ushort[] m_LocalPorts;
		private IPAddress[] m_PeerIPs;
		private ushort[] m_PeerPorts;

        /// <summary>
        /// All three offsets are byte distances from the start of the peer IP list.
        /// </summary>
        private uint m_LocalPortOffset;
        private uint m_PeerIPOffset;
        private uint m_PeerPortOffset;

        private ushort m_Reserve16Bit;
        private UInt32 m_Reserve32Bit;

        private bool m_Owner;
        #endregion

		#region IPortSetting

		/// <summary>
		/// Writes fields under keys named after the fields. When m_Owner is set they go into a
		/// child whose name is ToString() with dots turned to underscores plus the port id; for
		/// example "A.B" on port 2 gives "A_B2". Peer entries go out only up to the peer count,
		/// with 0-based key suffixes.
		/// </summary>
		public override bool ExportPortSetting(SelnoviaDataNode node)
		{
			if (m_Owner)
			{
				node = node[this.ToString().Replace('.', '_') + m_PortID.ToString()];
			}
			node["m_PortID"].Text = m_PortID.ToString();
			node["m_DataIdleTimeout"].Text = m_DataIdleTimeout.ToString();
			node["m_DataPort"].Text = m_DataPort.ToString();
			node["m_ATPort"].Text = m_ATPort.ToString();
			node["m_PeerNum"].Text = m_PeerNum.ToString();
			node["m_MaxPeerNum"].Text = m_MaxPeerNum.ToString();
			node["m_TCPResponseTimeout"].Text = m_TCPResponseTimeout.ToString();
			node["m_TCPFrameBreak"].Text = m_TCPFrameBreak.ToString();
			node["m_UDPResponseTimeout"].Text = m_UDPResponseTimeout.ToString();
			node["m_UDPFrameBreak"].Text = m_UDPFrameBreak.ToString();
			node["m_UDPServerModeSendEthPorts"].Text = m_UDPServerModeSendEthPorts.ToString();

			node["m_PackageMode"].Text = m_PackMode.ToString();
            node["m_PackageSize"].Text = m_PackSize.ToString();
			node["m_PackInterval"].Text = m_PackInterval.ToString();
			// Only the first of the MAX_PACK_ENDCHAR end characters is exported.
			node["m_PackEndChars"].Text = m_PackEndChars[0].ToString();
			node["m_PackDisplay"].Text = m_PackDisplay.ToString();

			#region
			for (int i = 0; i < m_PeerNum; i++)
			{
				node["m_LocalPorts" + i.ToString()].Text = m_LocalPorts[i].ToString();
				node["m_PeerIPs" + i.ToString()].Text = m_PeerIPs[i].ToString();
				node["m_PeerPorts" + i.ToString()].Text = m_PeerPorts[i].ToString();
			}
			#endregion

			return true;
		}

		/// <summary>
		/// Reads back what ExportPortSetting wrote, with 0 for missing numbers and IPAddress.Any
		/// for missing addresses. The child node is chosen with the current PortID before m_PortID
		/// is overwritten from the node.
		/// </summary>
		public override bool ImportPortSetting(SelnoviaDataNode node)
		{
			if (m_Owner)
			{
				node = node[this.ToString().Replace('.', '_') + m_PortID.ToString()];
			}
			m_PortID = node["m_PortID"].GetUInt16(0);
			m_DataIdleTimeout = node["m_DataIdleTimeout"].GetUInt16(0);
			m_DataPort = node["m_DataPort"].GetUInt16(0);
			m_ATPort = node["m_ATPort"].GetUInt16(0);
			m_PeerNum = node["m_PeerNum"].GetUInt16(0);
			m_MaxPeerNum = node["m_MaxPeerNum"].GetUInt16(0);
			m_TCPResponseTimeout = node["m_TCPResponseTimeout"].GetUInt16(0);
			m_TCPFrameBreak = node["m_TCPFrameBreak"].GetUInt16(0);
			m_UDPResponseTimeout = node["m_UDPResponseTimeout"].GetUInt16(0);
			m_UDPFrameBreak = node["m_UDPFrameBreak"].GetUInt16(0);
			m_UDPServerModeSendEthPorts = node["m_UDPServerModeSendEthPorts"].GetUInt16(0);

			m_PackMode = node["m_PackageMode"].GetUInt16(0);
            m_PackSize = node["m_PackageSize"].GetUInt16(0);
			m_PackInterval = node["m_PackInterval"].GetUInt16(0);
			m_PackEndChars[0] = node["m_PackEndChars"].GetByte(0);
			m_PackDisplay = node["m_PackDisplay"].GetUInt16(0); 

			#region parameter limitation
			// The peer count is capped at the maximum; for example 6 with a maximum of 4 becomes
			// 4.
			if (m_PeerNum > m_MaxPeerNum)
			{
				m_PeerNum = m_MaxPeerNum;
			}
			#endregion

			#region local port; peer port; peer ip
			// Existing arrays are kept when they are long enough; otherwise all three are replaced
			// together.
			if (m_PeerIPs == null || m_PeerIPs.Length < m_MaxPeerNum
				|| m_PeerPorts == null || m_PeerPorts.Length < m_MaxPeerNum
				|| m_LocalPorts == null || m_LocalPorts.Length < m_MaxPeerNum)
			{
				m_PeerIPs = new IPAddress[m_MaxPeerNum];
				m_PeerPorts = new ushort[m_MaxPeerNum];
				m_LocalPorts = new ushort[m_MaxPeerNum];
			}
			for (int i = 0; i < m_MaxPeerNum; i++)
			{
				// Slots past the peer count are reset, so stale peers from an earlier state do not
				// survive.
				if (i < m_PeerNum)
				{
					m_LocalPorts[i] = node["m_LocalPorts" + i.ToString()].GetUInt16(0);
					m_PeerIPs[i] = node["m_PeerIPs" + i.ToString()].GetIPAddress(IPAddress.Any);
					m_PeerPorts[i] = node["m_PeerPorts" + i.ToString()].GetUInt16(0);
				}
				else
				{
					m_LocalPorts[i] = 0;
					m_PeerIPs[i] = IPAddress.Any;
					m_PeerPorts[i] = 0;
				}
			}
			#endregion

			m_IsDirty = true;
			return true;
		}

		#endregion

		#region IRemotelyManageSetting

		public override bool ExportDeviceSetting(SelnoviaDataNode node)
		{
			// Keys use a 1-based port number; PortID 0 gives prefixes like "port1atto", and peer
			// keys like "port1peerip1".
			string portNumber = "port" + (m_PortID + 1).ToString();
			#region export setting
			node[portNumber + "atto"].Text = m_DataIdleTimeout.ToString();
			node[portNumber + "dataport"].Text = m_DataPort.ToString();
			node[portNumber + "ctrlport"].Text = m_ATPort.ToString();
			node[portNumber + "tcprspto"].Text = m_TCPResponseTimeout.ToString();
			node[portNumber + "tcpbrkto"].Text = m_TCPFrameBreak.ToString();
			node[portNumber + "udprspto"].Text = m_UDPResponseTimeout.ToString();
			node[portNumber + "udpbrkto"].Text = m_UDPFrameBreak.ToString();
			node[portNumber + "udpeth"].Text = m_UDPServerModeSendEthPorts.ToString();

			node[portNumber + "packstat"].Text = m_PackMode.ToString();
			node[portNumber + "packsize"].Text = m_PackSize.ToString();
			node[portNumber + "packtime"].Text = m_PackInterval.ToString();
			// As in ExportPortSetting, only the first end character is written.
			node[portNumber + "packchar"].Text = m_PackEndChars[0].ToString();
			node[portNumber + "strformat"].Text = m_PackDisplay.ToString();
			node[portNumber + "peernum"].Text = m_PeerNum.ToString();
			#endregion
			
			for (int i = 0; i < m_PeerNum; i++)
			{
				string port = (i + 1).ToString();
				node[portNumber + "localport" + port].Text = m_LocalPorts[i].ToString();
				node[portNumber + "peerip" + port].Text = m_PeerIPs[i].ToString();
				node[portNumber + "peerport" + port].Text = m_PeerPorts[i].ToString();
			}

			return true;
		}

		/// <summary>
		/// Unlike ImportPortSetting, missing keys keep the current values, except the end character
		/// and the peer count, which have fixed defaults. The peer count is capped at
		/// MaxPeerAmount. Existing arrays are filled without being reallocated, so they must
		/// already hold MaxPeerAmount slots.
		/// </summary>
		public override bool ImportDeviceSetting(SelnoviaDataNode node)
		{
			string portNumber = "port" + (m_PortID + 1).ToString();
			m_DataIdleTimeout = node[portNumber + "atto"].GetUInt16(m_DataIdleTimeout);
			m_DataPort = node[portNumber + "dataport"].GetUInt16(m_DataPort);
			m_ATPort = node[portNumber + "ctrlport"].GetUInt16(m_ATPort);
			m_TCPResponseTimeout = node[portNumber + "tcprspto"].GetUInt16(m_TCPResponseTimeout);
			m_TCPFrameBreak = node[portNumber + "tcpbrkto"].GetUInt16(m_TCPFrameBreak);
			m_UDPResponseTimeout = node[portNumber + "udprspto"].GetUInt16(m_UDPResponseTimeout);
			m_UDPFrameBreak = node[portNumber + "udpbrkto"].GetUInt16(m_UDPFrameBreak);
			m_UDPServerModeSendEthPorts = node[portNumber + "udpeth"].GetUInt16(m_UDPServerModeSendEthPorts); 

			m_PackMode = node[portNumber + "packstat"].GetUInt16(m_PackMode);
			m_PackSize = node[portNumber + "packsize"].GetUInt16(m_PackSize);
			m_PackInterval = node[portNumber + "packtime"].GetUInt16(m_PackInterval);
			m_PackEndChars[0] = node[portNumber + "packchar"].GetByte((byte)0x23/*#(char)*/);
			m_PackDisplay = node[portNumber + "strformat"].GetUInt16(m_PackDisplay); 

			m_PeerNum = node[portNumber + "peernum"].GetUInt16(0);
			if (m_PeerNum > m_MaxPeerNum)
			{
				m_PeerNum = m_MaxPeerNum;
			}
			for (int i = 0; i < m_MaxPeerNum; i++)
			{
				string peerNum = (i + 1).ToString();
				if (i < m_PeerNum)
				{
					m_LocalPorts[i] = node[portNumber + "localport" + peerNum].GetUInt16(0);
					m_PeerIPs[i] = node[portNumber + "peerip" + peerNum].GetIPAddress(IPAddress.Any);
					m_PeerPorts[i] = node[portNumber + "peerport" + peerNum].GetUInt16(0);
				}
				else
				{
					m_LocalPorts[i] = 0;
					m_PeerIPs[i] = IPAddress.Any;
					m_PeerPorts[i] = 0;
				}
			}

			m_IsDirty = true;
			return true;
		}

		#endregion

        #region extension functions

        /// <summary>
        /// Copies another port's settings through the setters, so m_IsDirty is set. DataPort is
        /// shifted by the difference in port ids: source PortID 0 with DataPort 4001 gives 4001 -
        /// (0 - 2) = 4003 on port 2. The int result is cast to ushort and wraps if it goes
        /// negative. MaxPeerAmount and PortID are not copied.
        /// </summary>
        public bool SetAs(SinglePortDataModeInfoV2 e)
        {

			DataIdleTimeout = e.DataIdleTimeout;
            DataPort = (ushort)(e.DataPort - (e.PortID - PortID));
			ATPort = e.ATPort;
			TCPResponseTimeout = e.TCPResponseTimeout;
			TCPFrameBreak = e.TCPFrameBreak;
			UDPResponseTimeout = e.UDPResponseTimeout;
			UDPFrameBreak = e.UDPFrameBreak;
			UDPServerModeSendEthPorts = e.UDPServerModeSendEthPorts;

			#region pack condition
			// Only the four known bits are copied one by one; any other bits in this object's
			// m_PackMode stay as they were.
			CanPackBySize = e.CanPackBySize;
			CanPackByInterval = e.CanPackByInterval;
			CanPackByCharTimeout = e.CanPackByCharTimeout;
			CanPackByEndChar = e.CanPackByEndChar;
			// The setter stores only ASC or HEX, so any source display value without the ASC bit
			// becomes HEX here.
			IsPackDisplayASC = e.IsPackDisplayASC;

			PackSize = e.PackSize;
			PackInterval = e.PackInterval;
			// Arrays are cloned so the two objects do not share them; a null source array stays
			// null.
			PackChars = e.PackChars == null ? null : (byte[])e.PackChars.Clone();

			#endregion

			#region TCP ClientMode

			PeerAmount = e.PeerAmount;
			PeerIPs = e.PeerIPs == null ? null : (IPAddress[])e.PeerIPs.Clone();
			PeerPorts = e.PeerPorts == null ? null : (ushort[])e.PeerPorts.Clone();
			LocalPorts = e.LocalPorts == null ? null : (ushort[])e.LocalPorts.Clone();

			#endregion

			return true;
		}

        #endregion
	}    
}
