/*
 * Builds lock and unlock requests for a device. Each class parses a base data blob and keeps a
 * password and a 32-byte user session. To build its update blob, it writes a hash of the session
 * and password just after the header and records that payload length in ExtraDataLength. It then
 * passes the buffer to the base class and returns the payload length plus the header size. The two
 * classes differ only in command ID, hash flag and how many hash bytes they write.
 */
#region Using directives

using System;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net.NetworkInformation;

#endregion

namespace JALBEBEXConfigNew
{
    public class DeviceLock : ConfigDataBase
    {
        private string m_Password = string.Empty;

        /// <summary>
        /// userSession must hold at least 32 bytes or Array.Copy throws; only the first 32 are
        /// kept.
        /// </summary>
        public DeviceLock(byte[] baseData, string password, byte[] userSession )
        {
            ParseDataBlob(baseData, 0);
 
            m_Password = password;
            Array.Copy(userSession, m_UserSession, 32);
        }

        public override COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.LOCK;
            }
        }

        /// <summary>
        /// Reads as true whatever is assigned, because the setter discards its value.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
            }

        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, Byte[] hashedPassword)
        // when all is ok, return the request length.
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            dataStruct.Seek(0);
            byte[] hashUserPassword = SelnoviaCrypto.GetHashStringFromPassword(m_UserSession, m_Password, true);
            // Only the first 8 bytes of the hash go into the payload.
            dataStruct.Serialize(hashUserPassword, 0, 8); 
            // After the 8-byte hash, this is the payload length plus HEADER_SIZE.
            int totalLength = dataStruct.Current + HEADER_SIZE;
            // The payload length is stored before the base call, which gets the filled buffer.
            ExtraDataLength = (UInt16)dataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }
    }

    public class DeviceUnlock : ConfigDataBase
    {
        private string m_Password = string.Empty;

        public DeviceUnlock(byte[] baseData, string password, byte[] userSession)
        {
            ParseDataBlob(baseData, 0);
            m_Password = password;
            Array.Copy(userSession, m_UserSession, 32);
        }

        public override COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.UNLOCK;
            }
        }
        public override bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
            }

        }
        public override int GetUpdateDataBlob(byte[] dataBuffer, Byte[] hashedPassword)
        // when all is ok, return the request length.
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            dataStruct.Seek(0);
            byte[] hashUserPassword = SelnoviaCrypto.GetHashStringFromPassword(m_UserSession, m_Password, false);
            // Unlock writes the first 32 bytes of a hash made with the false flag, where lock
            // writes 8 bytes made with true.
            dataStruct.Serialize(hashUserPassword, 0, 32);
            int totalLength = dataStruct.Current + HEADER_SIZE;
            ExtraDataLength = (UInt16)dataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return totalLength;
        }
    }
}
