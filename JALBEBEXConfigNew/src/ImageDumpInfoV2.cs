/*
 * Requests an image dump by sending the host IP and port that should receive it. IsDirty always
 * returns true, and the payload is the IP followed by the port converted with hton.
 */
using System;
using JALBEBEXConfigBase;
using System.Net;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class ImageDumpInfoV2 : ConfigDataBase
    {
        private IPAddress m_HostIP; //Server IP address for synchronizing firmware.
        private int m_Port; //Server's port configured by server.

        /// Constructor.
        public ImageDumpInfoV2(IPAddress hostip, int port)
        {
            m_HostIP = hostip;
            m_Port = port;
        }

        /// CommandID when checking update status
        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.DumpImage; }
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
            // Writing starts at payload offset 0, just past the header space. The returned size is
            // the header plus the payload.
            SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ms.Seek(0);
            ms.Serialize(m_HostIP);
            ms.Serialize(SelnoviaNetUtil.hton(m_Port));
            int fullSize = ms.Current + HEADER_SIZE;
            ExtraDataLength = (ushort)ms.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return fullSize;
        }
    }
}
