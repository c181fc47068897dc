/*
 * Keeps Mbus master settings for a fixed number of serial ports as an array of
 * SinglePortMbusMasterInfoV2, and converts them to and from device frames and settings nodes.
 * Writing fills the payload one port after another behind the header space, then lets the base
 * class build the header from the resulting length. Reading parses the base header, then lets each
 * port consume its part of the same cursor. SetAllPorts and the import/export methods walk the
 * array in index order and combine the per-port results into one success flag.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortMbusMasterInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Set once in the constructor; always equal to the array length.
        /// </summary>
        private uint m_ComPortAmount;
        private SinglePortMbusMasterInfoV2[] m_MbusMasterInfos;
        /// <summary>
        /// Limits for the host idle and ASCII character timeouts default to 10 up to
        /// ushort.MaxValue. Nothing in this class checks port values against them or sends them.
        /// </summary>
        private ushort m_MaxHostIdleTimeout = ushort.MaxValue;
        private ushort m_MinHostIdleTimeout = 10;
        private ushort m_MaxASCIICharTimeout = ushort.MaxValue;
        private ushort m_MinASCIICharTimeout = 10;

        public PortMbusMasterInfoV2(uint amount)
        {
            this.m_ComPortAmount = amount;
            // Each slot gets its own instance, so ports never share state and no entry is null.
            m_MbusMasterInfos = new SinglePortMbusMasterInfoV2[m_ComPortAmount];
            for (uint i = 0; i < m_ComPortAmount; i++)
            {
                m_MbusMasterInfos[i] = new SinglePortMbusMasterInfoV2();
            }
        }

        /// <summary>
        /// Exposes the array itself, not a copy; changes made through it are what GetUpdateDataBlob
        /// sends.
        /// </summary>
        public SinglePortMbusMasterInfoV2[] MbusMasterInfos
        {
            get
            {
                return this.m_MbusMasterInfos;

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

        public ushort MaxASCIICharTimeout
        {
            set
            {
                this.m_MaxASCIICharTimeout = value;
            }
            get
            {
                return this.m_MaxASCIICharTimeout;
            }
        }

        public ushort MinASCIICharTimeout
        {
            set
            {
                this.m_MinASCIICharTimeout = value;
            }
            get
            {
                return this.m_MinASCIICharTimeout;
            }
        }
        
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETMBUSMASTERMODE; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETMBUSMASTERMODE; }
        }

        public override bool IsDirty
        {
            get
            {
                // An empty port array reports not dirty.
                foreach (SinglePortMbusMasterInfoV2 master in m_MbusMasterInfos)
                {
                    if (master.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // Positions start after HEADER_SIZE. That is why the header size is added back to get
            // the total length and left out of ExtraDataLength.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            marshaled.Seek(0);
            foreach (SinglePortMbusMasterInfoV2 master in m_MbusMasterInfos)
            {
                master.GetUpdateDataBlob(marshaled);                
            }
            int totalLength = marshaled.Current + HEADER_SIZE;
            this.ExtraDataLength = (ushort)marshaled.Current;
            // The header is written last because it needs the payload length set just above.
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            // Starts at index 0 of data, whatever offset says.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, 0);
            try
            {
                marshaled.Seek(base.ParseDataBlob(data, 0));

                int i = 0;
                foreach (SinglePortMbusMasterInfoV2 e in m_MbusMasterInfos)
                {
                    // Each port receives its zero-based index, the shared cursor and the raw data,
                    // and moves the cursor on by the bytes it reads.
                    e.ParseDataBlob(i++, marshaled, data);
                }
            }
            catch (Exception exp)
            {
                // Exceptions are logged and not rethrown, leaving earlier ports updated and later
                // ones unchanged.
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Source + ":" + exp.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.StackTrace);
            }
            // Listeners are notified on every call, including after a logged parse error.
            OnDataUpdated(this);
            return marshaled.Current;
        }



        public bool SetAllPorts(SinglePortMbusMasterInfoV2 masterInfo)
        {
            bool result = true;
            foreach (SinglePortMbusMasterInfoV2 m in m_MbusMasterInfos)
            {
                // The non-short-circuit `&=` keeps applying masterInfo to the remaining ports
                // after one fails.
                result &= m.SetAs(masterInfo);
            }
            return result;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortMbusMasterInfoV2 m in MbusMasterInfos)
            {
                // The child node key is the port's ToString text with '.' replaced by '_' and its
                // index appended. Import and export match as long as ToString and the port order
                // stay the same.
                result &= m.ExportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;
            foreach (SinglePortMbusMasterInfoV2 m in MbusMasterInfos)
            {
                result &= m.ImportPortSetting(node[m.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return result;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortMbusMasterInfoV2 m in m_MbusMasterInfos)
            {
                // Every port writes to the single node passed in.
                result &= m.ExportDeviceSetting(node);
            }
            return result;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;
            foreach (SinglePortMbusMasterInfoV2 m in m_MbusMasterInfos)
            {
                // Every port reads from that same shared node.
                result &= m.ImportDeviceSetting(node);
            }
            return result;
        }
    }
}
