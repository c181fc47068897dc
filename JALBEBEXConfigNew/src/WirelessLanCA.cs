/*
 * Sends certificate and key file settings for the two wireless interfaces as one update, whose
 * command ID is whatever CAOptMode holds. After the command header, the payload is the CAFileConf
 * ID, its three names as ASCII and its reserved bytes. Without a CAFileConf, only the header is
 * sent.
 */
using SelbeVex;
using System.Text;

namespace JALBEBEXConfigNew
{
    public enum EAPType
    {
        TLS,
        PEAP,
        TTLS
    }
    public class WirelessLanCAInfo : JALBEBEXConfigBase.ConfigDataBase
    {
        public enum RemoveCA_Mode
        {
            /// <summary>
            /// Auto-numbered: the WLAN0 entries are 0x1007–0x1009 and the WLAN1 entries are
            /// 0x1011–0x1013.
            /// </summary>
            WLAN0CAFILECONF = 0x1007,
            WLAN0CLIENTCAFILECONF,
            WLAN0PRIVEKEYFILECONF,
            WLAN1CAFILECONF = 0x1011,
            WLAN1CLIENTCAFILECONF,
            WLAN1PRIVEKEYFILECONF
        }
        public enum UpdateCA_Mode
        {
            /// <summary>
            /// WLAN0 entries are 0x0205–0x0207, WLAN1CAFILECONF is 0x0208, WLAN1CLIENTCAFILECONF is
            /// 0x0209, and the last entry is set to 0x210.
            /// </summary>
            WLAN0CAFILECONF = 0x0205,
            WLAN0CLIENTCAFILECONF,
            WLAN0PRIVEKEYFILECONF,
            WLAN1CAFILECONF,
            WLAN1CLIENTCAFILECONF,
            WLAN1PRIVEKEYFILECONF = 0x210
        }

        /// <summary>
        /// Starts as UpdateCA_Mode.WLAN0CAFILECONF (0x0205) cast to a command ID; any COMMANDID can
        /// be assigned.
        /// </summary>
        JALBEBEXConfigBase.COMMANDID m_CAOptMode = (JALBEBEXConfigBase.COMMANDID)UpdateCA_Mode.WLAN0CAFILECONF;
        public JALBEBEXConfigBase.COMMANDID CAOptMode
        {
            get { return m_CAOptMode; }
            set { this.m_CAOptMode = value; }
        }
        JALBEBEXConfigBase.CAFileConf m_CAConf;
        public JALBEBEXConfigBase.CAFileConf CAConf
        {
            set { this.m_CAConf = value; }
        }

        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return CAOptMode; }
        }
        public WirelessLanCAInfo() : base() { }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER);

            pkg.Seek(0);

            if (m_CAConf != null)
            {
                pkg.Serialize(m_CAConf.ID);
                // ASCII encoding replaces characters above 0x7F with '?'. A null name throws
                // ArgumentNullException, which nothing here catches.
                pkg.Serialize(System.Text.ASCIIEncoding.ASCII.GetBytes(m_CAConf.CANAME), 0, JALBEBEXConfigBase.CAFileConf.MAX_STR_LENGTH);
                pkg.Serialize(System.Text.ASCIIEncoding.ASCII.GetBytes(m_CAConf.CLIENTNAME), 0, JALBEBEXConfigBase.CAFileConf.MAX_STR_LENGTH);
                pkg.Serialize(System.Text.ASCIIEncoding.ASCII.GetBytes(m_CAConf.PKEYNAME), 0, JALBEBEXConfigBase.CAFileConf.MAX_STR_LENGTH);
                pkg.Serialize(m_CAConf.m_Reserved3);
            }
            // With no CAFileConf, Current is 0 and the result is just SIZE_COMMAND_DATA_HEADER.
            int ret_size = pkg.Current + SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER;

            base.ExtraDataLength = (ushort)pkg.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return ret_size;
        }
    }
}
