/*
 * Groups the base settings of a fixed number of serial ports, one SinglePortBaseInfoV1 per port,
 * and delegates the work to them. Updates and parses run the children in array order over one
 * shared SelfMarshalledStruct, so each port's data starts where the previous one ended. Dirty
 * state, import and export are likewise combined from the children.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class PortBaseInfoV1 : ConfigDataBase
    {

        private UInt32 m_ComPortAmount = 0;
        private SinglePortBaseInfoV1[] m_PortBaseInfos;

        /// <summary>
        /// The amount fixes the array size for the life of the object. With amount = 4, ports 0 to
        /// 2 are built with false and port 3, the last, with true. An amount of 0 gives an empty
        /// array.
        /// </summary>
        public PortBaseInfoV1(uint amount) : base()
        {
            MessageVersion = 0x100;

            m_ComPortAmount = amount;
            m_PortBaseInfos = new SinglePortBaseInfoV1[m_ComPortAmount];
            for (int i = 0; i < m_ComPortAmount; i++)
            {
                if (i == m_ComPortAmount - 1)
                {
                    m_PortBaseInfos[i] = new SinglePortBaseInfoV1(true);
                }
                else
                {
                    m_PortBaseInfos[i] = new SinglePortBaseInfoV1(false);
                }
            }
        }

        public uint ComPortAmount
        {
            get { return m_ComPortAmount; }
        }

        public SinglePortBaseInfoV1[] BaseInfo
        {
            get { return m_PortBaseInfos; }
        }

        /// <summary>
        /// Only the children are consulted: the object's own m_IsDirty is not read, and setting the
        /// property sets every child to the same value.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortBaseInfoV1 si in m_PortBaseInfos)
                {
                    if (si.IsDirty)
                        return true;
                }
                return false;
            }
            set
            {
                foreach (SinglePortBaseInfoV1 si in m_PortBaseInfos)
                {
                    si.IsDirty = value;
                }
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETPORTCONFV1; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETPORTCONFV1; }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ss.Seek(0);

            foreach (SinglePortBaseInfoV1 p in m_PortBaseInfos)
            {
                p.GetUpdateDataBlob(ss);
            }

            // Returns HEADER_SIZE plus the payload length written by all the children together.
            int nextOffset = ss.Current + HEADER_SIZE;

            base.ExtraDataLength = (ushort)ss.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return nextOffset;
        }

        /// <summary>
        /// The offset argument is unused, and each child receives its index and the shared cursor.
        /// An exception is logged and swallowed, and OnDataUpdated is still raised with whatever
        /// ports were parsed.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);

            try
            {
                ss.Seek(base.ParseDataBlob(data, 0));
                int i = 0;
                foreach (SinglePortBaseInfoV1 p in m_PortBaseInfos)
                {
                    p.ParseDataBlob(i++, ss, data);
                }
            }
            catch (Exception se)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, se.Source + ":" + se.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, se.StackTrace);
            }
            OnDataUpdated(this);
            return ss.Current;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool ok = true;
            int i = 0;
            foreach (SinglePortBaseInfoV1 si in m_PortBaseInfos)
            {
                // Each port gets its own child node, keyed by its ToString text with dots turned
                // into underscores, plus its index; "A.B" at index 2 becomes "A_B2". Because &=
                // does not short-circuit, every port is exported and the result is false if any
                // fails.
                ok &= si.ExportPortSetting(node[si.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return (ok);
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool ok = true;
            int i = 0;
            foreach (SinglePortBaseInfoV1 si in m_PortBaseInfos)
            {
                // Uses the same keys as ExportPortSetting, so each port is imported from the node
                // it was exported to. Every port is tried even after one fails.
                ok &= si.ImportPortSetting(node[si.ToString().Replace('.', '_') + i.ToString()]);
                i++;
            }
            return (ok);
        }
    }
}
