/*
 * Parses an access point list reply. After the common header handled by the base class come a
 * header word, a version, an entry count and eight reserved 32-bit words, then that many
 * AccessPointInfoV1 records laid end to end. Multi-byte header fields are converted from network
 * byte order with ntoh.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class AccessPointListInfoV1 : ConfigDataBase
    {
        private uint m_Header = 0;
        private ushort m_Version = 0;

        private ushort m_ApListCount = 0;
		/// <summary>
		/// Stays null until ParseDataBlob runs.
		/// </summary>
		private AccessPointInfoV1[] m_ApList;

        public AccessPointListInfoV1()
            : base()
        {

        }

        public uint Header
        {
            get
            {
                return m_Header;
            }
        }

        public ushort Version
        {
            get
            {
                return m_Version;
            }
        }

        public ushort ApListCount
        {
            get
            {
                return m_ApListCount;
            }
        }

		public AccessPointInfoV1[] ApLists
		{
			get
			{
				return m_ApList;
			}
		}

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETAPLISTV1; }
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);

            // Any exception is logged and swallowed, so the method still returns Current, which
            // then marks how far parsing got rather than the end of the list.
            try
            {
                ss.Seek(base.ParseDataBlob(data, 0));

                m_Header = SelnoviaNetUtil.ntoh(ss.Deserilize(m_Header));
                m_Version = SelnoviaNetUtil.ntoh(ss.Deserilize(m_Version));
                m_ApListCount = SelnoviaNetUtil.ntoh(ss.Deserilize(m_ApListCount));
                // The eight reserved words are consumed only to reach the first record.
                uint[] reserved = new uint[8];
                reserved = ss.Deserilize(reserved);

                m_ApList = new AccessPointInfoV1[m_ApListCount];
                for (int i = 0; i < m_ApListCount; i++)
                {
                    m_ApList[i] = new AccessPointInfoV1();
                    // Each record is parsed at the current position, and the cursor jumps to the
                    // end it returns. With a count of 3, records are read at the start, at the end
                    // of the first, and at the end of the second.
                    ss.Seek(m_ApList[i].ParseDataBlob(data, ss.Current));
                }

            }
            catch (Exception se)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, se.Source + ":" + se.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, se.StackTrace);
            }
            
            return ss.Current;
        }

    }
}
