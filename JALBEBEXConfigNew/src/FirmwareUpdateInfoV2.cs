/*
 * Carries the arguments of a firmware upgrade command: the server IP to fetch from and the target
 * major and minor version numbers. GetUpdateDataBlob writes them after the header space and
 * returns the header plus payload size. Because IsDirty always returns true, the object is sent on
 * every update pass whatever its setters did.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net;

namespace JALBEBEXConfigNew
{
   public class FirmwareUpdateInfoV2 : ConfigDataBase
    {
        private IPAddress m_TargetIP; //Server IP address for synchronizing firmware.
        private ushort m_FirmwareMajorVersion; // Firmware major version number
        private ushort m_FirmwareMinorVersion; // Firmware minor version number

        public FirmwareUpdateInfoV2(IPAddress targetIP, ushort majorVersion, ushort minorVersion)
        {
            m_TargetIP = targetIP;
            m_FirmwareMajorVersion = majorVersion;
            m_FirmwareMinorVersion = minorVersion;
        }

        /// Server IP address for synchronizing firmware.
        public IPAddress TargetIP
        {
            get { return m_TargetIP; }
            set { m_TargetIP = value; }
        }

        /// Firmware major version number
        public ushort FirmwareMajorVersion
        {
            get { return m_FirmwareMajorVersion; }
            set { m_FirmwareMajorVersion = value; }
        }

        /// Firmware minor version number
        public ushort FirmwareMinorVersion
        {
            get { return m_FirmwareMinorVersion; }
            set { m_FirmwareMinorVersion = value; }
        }

        /// CommandID when checking update status
        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.FWUPGRADE; }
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
            // The field order here is the payload layout: the IP first, then the major version,
            // then the minor version.
            ms.Serialize(m_TargetIP);
            ms.Serialize(m_FirmwareMajorVersion);
            ms.Serialize(m_FirmwareMinorVersion);
            // Current is relative to HEADER_SIZE, so the header size is added back to give the
            // total buffer length used.
            int fullSize = ms.Current + HEADER_SIZE;
            ExtraDataLength = (ushort)ms.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return fullSize;
        }
    }
}
