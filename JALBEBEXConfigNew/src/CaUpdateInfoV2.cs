/*
 * Builds the request payload for a CA file upgrade command: a server number, a file type and a
 * fixed 20-byte file name. GetUpdateDataBlob writes these after the header space of the caller's
 * buffer and then hands the buffer to the base class. IsDirty always returns true, so the object
 * counts as changed on every update pass.
 */
using System;
using System.Text;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class CaUpdateInfoV2 : ConfigDataBase
    {
        private byte m_CaSeverNo;	// CA server file number(1-8)
        private byte m_CaFileType;	// 0：Client CA 1：Private Key 2：CRL
        private byte[] m_CaFileName;	// The file name is up to 20 bytes with .pem postfix		

       public  CaUpdateInfoV2(byte serverNo, byte fileType, string fileName)
        {
            // The buffer must exist before the CaFileName setter runs, because the setter clears
            // it and writes into it.
            m_CaFileName = new byte[20];
            CaServerNo = serverNo;
            CaFileType = fileType;
            CaFileName = fileName;
        }

        /// CA server number(1-8)
        public byte CaServerNo
        {
            get { return m_CaSeverNo; }
            set { m_CaSeverNo = value;}
        }

        // 0：Client CA 1：Private Key 2：CRL
        public byte CaFileType
        {
            get { return m_CaFileType; }
            set { m_CaFileType = value; }
        }

        /// CA file name.
        public string CaFileName
        {
            get
            {
                return System.Text.Encoding.Default.GetString(m_CaFileName).TrimEnd('\0');
            }
            set
            {
                // Old bytes are zeroed first so a shorter name leaves no stale tail. For example,
                // "ca.pem" fills bytes 0 to 5, and the getter's TrimEnd('\0') returns "ca.pem".
                // Names longer than 20 characters keep only their first 20 characters, and a null
                // name throws on value.Length.
                Array.Clear(m_CaFileName, 0, 20);
                System.Text.Encoding.ASCII.GetBytes(value, 0, Math.Min(value.Length, 20), m_CaFileName, 0);
                m_IsDirty = true;
            }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.CAUPGRADE; }
        }

        public override bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
                base.IsDirty = value;
            }
        }

        /// Serialize data blob for updating operation.
        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ms.Seek(0);
            ms.Serialize(SelnoviaNetUtil.hton(m_CaSeverNo));
            ms.Serialize(SelnoviaNetUtil.hton(m_CaFileType));
            ms.Serialize(m_CaFileName);
            // Current counts only the payload bytes written after HEADER_SIZE, so the header size
            // is added back to get the total length returned.
            int fullSize = ms.Current + HEADER_SIZE;
            ExtraDataLength = (ushort)ms.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return fullSize;
        }
    }
}
