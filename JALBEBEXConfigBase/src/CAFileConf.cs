/*
 * A plain data holder whose properties each read and write one private field directly, with no
 * checks, so nulls and any byte ID pass through unchanged.
 */
namespace JALBEBEXConfigBase
{
    public class CAFileConf        
    {
        /// <summary>
        /// Bytes of each file name field on the wire; CA file names are up to 20 bytes, as in
        /// CaUpdateInfoV2.
        /// </summary>
        public const int MAX_STR_LENGTH = 20;

        private byte m_WLanInterfaceID;
        private string m_UseFileName;
        private string m_CAFileName;
        private string m_ClientFileName;
        private string m_PrivateKeyFileName;

        public byte ID { get { return this.m_WLanInterfaceID; } set { this.m_WLanInterfaceID = value; } }
        public string UseName { get { return this.m_UseFileName; } set { this.m_UseFileName = value; } }
        public string CANAME { get { return this.m_CAFileName; } set { this.m_CAFileName = value; } }        
        public string CLIENTNAME { get { return this.m_ClientFileName; } set { this.m_ClientFileName = value; } }        
        public string PKEYNAME { get { return this.m_PrivateKeyFileName; } set { this.m_PrivateKeyFileName = value; } }        
        /// <summary>
        /// Public field with no property wrapper; it stays null until a caller assigns an array.
        /// </summary>
        public byte[] m_Reserved3;
    }    
}
