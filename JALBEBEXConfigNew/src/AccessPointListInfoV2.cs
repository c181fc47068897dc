/*
 * Parses the reply to the GETAPLIST query into header values and an array of AccessPointInfoV2
 * records. ParseDataBlob first lets the base class consume its part of the buffer. It then reads a
 * header word, a version, a count and eight reserved words, and finally parses count records back
 * to back. Each record's returned end position becomes the start of the next.
 */
using System;
using System.Collections.Generic;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class AccessPointListInfoV2: ConfigDataBase
    {
        private  AccessPointInfoV2[] m_ApList;
        private  uint m_Header;
        private  ushort m_Version;
        private  ushort m_ApListCount;
        private  uint[] m_Reserved = new uint[8];
        
        /// Constructor.
        public AccessPointListInfoV2()
        {
        }

        /// Access Point List.
        public  AccessPointInfoV2[] ApLists
        {
            get { return m_ApList; }
        }

        /// Header.
        public  uint Header
        {
            get { return m_Header; }
        }

        /// Version.
        public  ushort Version
        {
            get { return m_Version; }
        }

        /// Total number of Access Points in list.
        public  ushort ApListCount
        {
            get { return m_ApListCount; }
        }

        /// CommandId when checking query status
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETAPLIST; }
        }

        public override int ParseDataBlob(Byte[] Data, int offset)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(Data, 0);
            try
            {
                // Parsing starts where the base class's parse from position 0 ends, whatever
                // offset is passed in.
                ms.Seek(base.ParseDataBlob(Data, 0));
                m_Header = SelnoviaNetUtil.ntoh((uint)ms.Deserilize(m_Header));
                m_Version = SelnoviaNetUtil.ntoh((ushort)ms.Deserilize(m_Version));
                m_ApListCount = SelnoviaNetUtil.ntoh((ushort)ms.Deserilize(m_ApListCount));
                m_Reserved = (UInt32[])ms.Deserilize(m_Reserved);
                // The array is sized from the count read off the wire; a count of 0 gives an empty
                // list.
                m_ApList = new AccessPointInfoV2[m_ApListCount];
                for (int i = 0; i < m_ApListCount; i++)
                {
                    m_ApList[i] = new AccessPointInfoV2();
                    ms.Seek(m_ApList[i].ParseDataBlob(Data, ms.Current));
                }
            }
            catch (Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Source + ":" + e.Message, ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, e.StackTrace);
            }
            // The position reached is returned even after an exception, so a caller cannot tell a
            // partial parse from a full one by the result alone.
            return ms.Current;
        }
    }
}
