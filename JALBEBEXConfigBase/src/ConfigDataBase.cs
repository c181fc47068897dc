/*
 * Builds and parses the fixed 56-byte header of configuration messages and keeps its fields as
 * object state. Outgoing requests come from GetQueryDataBlob and GetUpdateDataBlob, which write
 * the fields in network byte order. Replies go back through ParseDataBlob, which overwrites the
 * fields with the reply's values, or through ParseUpdateCommandReply, which checks them against
 * the request and on success clears the dirty flag and raises DataUpdated. The message ID written
 * into a request must still be in place when its update reply is parsed, because the reply is
 * rejected unless the IDs match. Setters of the addressing fields mark the object dirty, and
 * RefreshData raises RequestQuery so a handler can fetch fresh data.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using SelbeVex;

namespace JALBEBEXConfigBase
{
    //----------------------------------------------------------------------------
    //  This class is a base class for all configuration data.
    //----------------------------------------------------------------------------
    public class ConfigDataBase : IDisposable
    {
        //------------------------------------------------------------------------
        //  constants for the Configuration Message Protocol
        //------------------------------------------------------------------------
        public const UInt32 CFGMSG_HDRMAGIC = 0x4D414441;
        /// <summary>
        /// Every header carries this version by default, and update replies must match it because
        /// m_MessageVersion starts with this value.
        /// </summary>
        public const UInt16 CFGMSG_VERSION = 0x0102;

        //------------------------------------------------------------------------
        //  constants for device ID filter
        //------------------------------------------------------------------------
        public const UInt32 ALLNODEID_HIGH = 0xFFFFFFFF;
        public const UInt32 ALLNODEID_LOW  = 0xFFFFFFFF;
        /// <summary>
        /// Length of the session block in every header; the session buffer, the UserSession setter
        /// and both parse methods rely on exactly 32 bytes.
        /// </summary>
        public const UInt32 USERSESSIONLENGTH = 32;

        //------------------------------------------------------------------------
        //  constatns for device type
        //------------------------------------------------------------------------
        public const UInt16 DEVICETYPE_ALL = 0xffff;


        //------------------------------------------------------------------------
        //  constants
        //------------------------------------------------------------------------
        public const int HEADER_SIZE = 56;
        public const int MAX_COM_PORTS = 16;
        public const int MAX_ETH_INTERFACES = 2;
        //------------------------------------------------------------------------
        //  language support
        //------------------------------------------------------------------------
        static private SelnoviaDataNode m_LangDataNode = null;
        /// <summary>
        /// Built-in English error texts, static so all instances and subclasses share them; the
        /// first constructor call replaces them with localized strings.
        /// </summary>
        static protected string    m_Message1     = "Parse Error! Header Magic not match";
        static protected string    m_Message2     = "Parse Error! Message ID not match";
        static protected string    m_Message3     = "Parse Error! Message Version not match";
        static protected string    m_Message4     = "Parse Error! Device Type not match";
        static protected string    m_Message5     = "Parse Error! Node ID High not match";
        static protected string    m_Message6     = "Parse Error! Node ID Low not match";
        static protected string    m_Message7     = "Invalid reply message data length";

        //------------------------------------------------------------------------
        //  events
        //------------------------------------------------------------------------
        public event EventHandler RequestQuery;   // called when need to get (refresh) the data
        /// <summary>
        /// OnDataUpdated raises this, and ParseUpdateCommandReply calls OnDataUpdated when the
        /// reply's result code is zero.
        /// </summary>
        public event EventHandler DataUpdated;    // called after use call this object's function to update the data

        //------------------------------------------------------------------------
        //  properties
        //------------------------------------------------------------------------
        public UInt32 HeaderMagic
        {
            get { return m_HeaderMagic; }
        }

        /// <summary>
        /// Setting the message ID marks the object dirty, but GenRandomMessageID writes the field
        /// directly and does not.
        /// </summary>
        public UInt32 MessageID
        {
            get { return m_MessageID; }
            set { m_MessageID = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Unlike the addressing fields, changing the version leaves IsDirty alone; update replies
        /// must carry the same version.
        /// </summary>
        public UInt16 MessageVersion
        {
            get { return m_MessageVersion; }
            set { m_MessageVersion = value; }
        }

        /// <summary>
        /// DeviceType and the two node ID halves select the target device; each setter marks the
        /// object dirty, and update replies must echo the same values.
        /// </summary>
        public UInt16 DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; m_IsDirty = true; }
        }

        public UInt32 NodeIdHigh
        {
            get { return m_NodeIdHigh; }
            set { m_NodeIdHigh = value; m_IsDirty = true; }
        }

        public UInt32 NodeIdLow
        {
            get { return m_NodeIdLow; }
            set { m_NodeIdLow = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Returns the internal 32-byte buffer itself, so writes through it change the next header
        /// without marking the object dirty.
        /// </summary>
        public byte[] UserSession
        {
            get
            {
                return m_UserSession;
            }
            set
            {
                // Null arrays and arrays that are not exactly 32 bytes are ignored with no error;
                // valid ones are copied into the existing buffer, so earlier references to it see
                // the new session.
                if (value != null && value.Length == USERSESSIONLENGTH)
                {
                    Array.Copy(value, m_UserSession, USERSESSIONLENGTH);
                    m_IsDirty = true;
                }

            }
        }

        /// <summary>
        /// Default command code, used in query headers while QueryCommandID is UnkownCommand and in
        /// update headers while UpdateCommandID is.
        /// </summary>
        public UInt16 Command
        {
            get { return m_Command; }
            set { m_Command = value; }
        }

        /// <summary>
        /// ParseDataBlob replaces this with a reply's value and the int overload of
        /// GetQueryDataBlob sets it to 4, so it holds whatever was last built or parsed.
        /// </summary>
        public UInt16 ExtraDataLength
        {
            get { return m_ExtraDataLength; }
            set { m_ExtraDataLength = value; }
        }

        /// <summary>
        /// Null until ParseDataBlob succeeds, then a copy of the reply's extra bytes.
        /// </summary>
        public byte[] ExtraData
        {
            get { return m_ExtraData; }
        }

        public virtual bool IsDirty
        {
            get { return m_IsDirty; }
            set { m_IsDirty = value; }
        }

        /// <summary>
        /// While this is UnkownCommand, GetQueryDataBlob falls back to Command; any other value
        /// replaces Command in the query header.
        /// </summary>
        public virtual COMMANDID QueryCommandID
        {
            get { return m_QueryID; }
            set { m_QueryID = value; }
        }

		/// <summary>
		/// The base returns UnkownCommand, so GetUpdateDataBlob uses Command and its RESET rule; an
		/// override makes every update send that code with ExtraDataLength.
		/// </summary>
		public virtual COMMANDID UpdateCommandID
		{
			get { return COMMANDID.UnkownCommand; }
		}

        //------------------------------------------------------------------------
        //  constructor and destructor
        //------------------------------------------------------------------------
        public ConfigDataBase()
        {
            // The static node is filled once per process, so only the first instance loads
            // localized texts; each GetString call receives the current text.
            if (m_LangDataNode == null)
            {
                m_LangDataNode = SelnoviaLanguage.GetDataNode("ConfigDataBase");
                m_Message1 = m_LangDataNode["Message1"].GetString(m_Message1);
                m_Message2 = m_LangDataNode["Message2"].GetString(m_Message2);
                m_Message3 = m_LangDataNode["Message3"].GetString(m_Message3);
                m_Message4 = m_LangDataNode["Message4"].GetString(m_Message4);
                m_Message5 = m_LangDataNode["Message5"].GetString(m_Message5);
                m_Message6 = m_LangDataNode["Message6"].GetString(m_Message6);
                m_Message7 = m_LangDataNode["Message7"].GetString(m_Message7);
            }
        }

        ~ConfigDataBase()
        {
            Dispose(false);
        }

        public static bool IsReplyOK(byte[] dataBuffer)
        {
            // The result code is the UInt32 right after the 56-byte header (4+4+2+2+4+4+32+2+2
            // bytes); it is compared with zero without byte swapping, which zero does not need.
            SelfMarshalledStruct smr = new SelfMarshalledStruct(dataBuffer, 0);
            smr.Seek(HEADER_SIZE);
            UInt32 resCode = 0;
            resCode        = smr.Deserilize(resCode);
            if (resCode == 0)
                return true;
            else
                return false;
        }

        //------------------------------------------------------------------------
        //  virutal function for procedure
        //
        //  GetQueryDataBlob  :  Get the data for send the query command
        //  GetUpdateDataBlob :  Get the data for send the update command
        //  ParseDataBlob     :  Parse the data from query command's reply
        //  ParseUpdateReply  :  Parse the data from update command's reply
        //------------------------------------------------------------------------
        public virtual int GetQueryDataBlob(byte[] dataBuffer)
        {
            // Writes the header fields in wire order, each multi-byte value in network byte order,
            // and returns the bytes written, 56, which is where any extra data would follow.
            SelfMarshalledStruct smr = new SelfMarshalledStruct(dataBuffer, 0);
            smr.Seek(0);
            smr.Serialize(SelnoviaNetUtil.hton(m_HeaderMagic));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageID));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageVersion));
            smr.Serialize(SelnoviaNetUtil.hton(m_DeviceType));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdHigh));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdLow));
            // The session block is written as raw bytes with no byte swapping.
            smr.Serialize(m_UserSession);
            if (QueryCommandID == COMMANDID.UnkownCommand)  // use default
            {
                smr.Serialize(SelnoviaNetUtil.hton(m_Command));
            }
            else  // use specific
            {
                smr.Serialize(SelnoviaNetUtil.hton((UInt16)QueryCommandID));
            }
            smr.Serialize(SelnoviaNetUtil.hton(m_ExtraDataLength));

            return smr.Current;
        }

        /// <summary>
        /// Builds the same header (QueryCommandID, else Command) and appends one
        /// int in network order; m_ExtraDataLength becomes 4 and stays 4, so the result is 56 + 4 =
        /// 60 bytes.
        /// </summary>
        public virtual int GetQueryDataBlob(byte[] dataBuffer, int data)
        {
            SelfMarshalledStruct smr = new SelfMarshalledStruct(dataBuffer, 0);
            smr.Seek(0);
            smr.Serialize(SelnoviaNetUtil.hton(m_HeaderMagic));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageID));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageVersion));
            smr.Serialize(SelnoviaNetUtil.hton(m_DeviceType));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdHigh));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdLow));
            smr.Serialize(m_UserSession);
            smr.Serialize(SelnoviaNetUtil.hton(QueryCommandID == COMMANDID.UnkownCommand ? m_Command : (UInt16)QueryCommandID));
            m_ExtraDataLength = sizeof(int);
            smr.Serialize(SelnoviaNetUtil.hton(m_ExtraDataLength));
            smr.Serialize(SelnoviaNetUtil.hton(data));

            return smr.Current;
        }

        /// <summary>
        /// Builds an update header in which hashedPassword fills the slot that queries use for the
        /// user session, and returns the bytes written, 56 for a 32-byte hash.
        /// </summary>
        public virtual int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct smr = new SelfMarshalledStruct(dataBuffer, 0);
            smr.Seek(0);
            smr.Serialize(SelnoviaNetUtil.hton(m_HeaderMagic));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageID));
            smr.Serialize(SelnoviaNetUtil.hton(m_MessageVersion));
            smr.Serialize(SelnoviaNetUtil.hton(m_DeviceType));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdHigh));
            smr.Serialize(SelnoviaNetUtil.hton(m_NodeIdLow));
            smr.Serialize(hashedPassword);
			// With the base UnkownCommand, a RESET command always declares zero extra bytes,
			// whatever ExtraDataLength holds; any other command declares ExtraDataLength.
			if (UpdateCommandID == COMMANDID.UnkownCommand)  // use default
			{
				smr.Serialize(SelnoviaNetUtil.hton(m_Command));
				if (m_Command == (UInt16)COMMANDID.RESET)
				{
					smr.Serialize((UInt16)SelnoviaNetUtil.hton(0));
				}
				else
				{
					smr.Serialize(SelnoviaNetUtil.hton(m_ExtraDataLength));
				}
			}
			else  // use specific
			{
				smr.Serialize(SelnoviaNetUtil.hton((UInt16)UpdateCommandID));
				smr.Serialize(SelnoviaNetUtil.hton(m_ExtraDataLength));
			}
            return smr.Current;
        }

        public virtual int ParseDataBlob(byte[] data, int offset)
        {
            // Reads a header starting at offset into this object's fields, replacing the request's
            // values (the message ID included) without touching IsDirty.
            SelfMarshalledStruct smr = new SelfMarshalledStruct(data, offset);
            smr.Seek(0);

            m_HeaderMagic = SelnoviaNetUtil.ntoh(smr.Deserilize(m_HeaderMagic));
            m_MessageID = SelnoviaNetUtil.ntoh(smr.Deserilize(m_MessageID));
            m_MessageVersion = SelnoviaNetUtil.ntoh(smr.Deserilize(m_MessageVersion));
            m_DeviceType = SelnoviaNetUtil.ntoh(smr.Deserilize(m_DeviceType));
            m_NodeIdHigh = SelnoviaNetUtil.ntoh(smr.Deserilize(m_NodeIdHigh));
            m_NodeIdLow = SelnoviaNetUtil.ntoh(smr.Deserilize(m_NodeIdLow));
            Array.Copy(smr.Data, smr.Current, m_UserSession, 0, USERSESSIONLENGTH);
            smr.Foward((int)USERSESSIONLENGTH);
            m_Command = SelnoviaNetUtil.ntoh(smr.Deserilize(m_Command));
            m_ExtraDataLength = SelnoviaNetUtil.ntoh(smr.Deserilize(m_ExtraDataLength));
			// Rejects lengths above UDPMaxPacketSize (0x0600, or 1536 bytes): a reply declaring
			// 2000 logs an error and returns -1, and m_ExtraData keeps its earlier value.
			if (m_ExtraDataLength > (uint)VComConstant.UDPMaxPacketSize)
			{
				SelnoviaLog.WriteLog(MsgLevel.Error, "Invalid message extra data length.", ToString());
				return -1;
			}
            m_ExtraData = new byte[m_ExtraDataLength];
            // Array.Copy throws if fewer bytes than the declared length follow the header; the
            // copy does not move the cursor, so the returned position is where the extra data
            // starts.
            Array.Copy(smr.Data, smr.Current, m_ExtraData, 0, m_ExtraDataLength);

            return smr.Current;
        }

        /// <summary>
        /// Checks the reply header against this object's current values in wire order and throws
        /// with the localized message at the first mismatch, so the request's fields must not
        /// change between sending and parsing.
        /// </summary>
        public virtual bool ParseUpdateCommandReply(byte[] data)
        {
            // The type of each local selects which Deserilize overload is read.
            UInt32 magic       = CFGMSG_HDRMAGIC;
            UInt32 messageID   = 0;
            UInt16 msgversion  = CFGMSG_VERSION;
            UInt16 deviceType  = DEVICETYPE_ALL;
            UInt32 nodeIdHigh  = ALLNODEID_HIGH;
            UInt32 nodeIdLow   = ALLNODEID_LOW;
            byte[] userSession = new byte[USERSESSIONLENGTH];
            COMMANDID command  = COMMANDID.DEVICEQUERY;
            UInt16 extralen    = 0;
            SelfMarshalledStruct smr = new SelfMarshalledStruct(data, 0);
            smr.Seek(0);
            magic = SelnoviaNetUtil.ntoh(smr.Deserilize(magic));
            if (magic != CFGMSG_HDRMAGIC)
                throw(new Exception(m_Message1));
            messageID = SelnoviaNetUtil.ntoh(smr.Deserilize(messageID));
            if (messageID != m_MessageID)
                throw(new Exception(m_Message2));
            msgversion = SelnoviaNetUtil.ntoh(smr.Deserilize(msgversion));
            if (msgversion != m_MessageVersion)
                throw(new Exception(m_Message3));
            deviceType = SelnoviaNetUtil.ntoh(smr.Deserilize(deviceType));
            if (deviceType != m_DeviceType)
                throw(new Exception(m_Message4));
            nodeIdHigh = SelnoviaNetUtil.ntoh(smr.Deserilize(nodeIdHigh));
            if (nodeIdHigh != m_NodeIdHigh)
                throw(new Exception(m_Message5));
            nodeIdLow = SelnoviaNetUtil.ntoh(smr.Deserilize(nodeIdLow));
            if (nodeIdLow != m_NodeIdLow)
                throw(new Exception(m_Message6));
            // The session and the command are read past but not compared with the request.
            Array.Copy(smr.Data, smr.Current, userSession, 0, USERSESSIONLENGTH);
            smr.Foward((int)USERSESSIONLENGTH);
            command  = (COMMANDID)SelnoviaNetUtil.ntoh(smr.Deserilize((UInt16)command));
            extralen = SelnoviaNetUtil.ntoh(smr.Deserilize(extralen));
            // An update reply must carry exactly one UInt32 result, so any other declared length
            // throws.
            if (extralen != sizeof(UInt32))
                throw (new Exception(m_Message7));
            UInt32 result = 0;
            result = SelnoviaNetUtil.ntoh(smr.Deserilize(result));
            // Zero means success: the dirty flag is cleared and DataUpdated is raised before
            // returning true; a nonzero code returns false and leaves IsDirty as it was.
            if (result == 0)
            {
                m_IsDirty = false;
                OnDataUpdated(this);
                return true;
            }
            else
                return false;   // return false if result is not zero.
        }
        //------------------------------------------------------------------------
        //  Load or Save data from Node
        //------------------------------------------------------------------------
        public virtual bool SaveDataToNode(SelnoviaDataNode node)
        {
            // The base persistence, import and export methods do nothing and report success.
            return true;
        }

        public virtual bool LoadDataFromNode(SelnoviaDataNode node)
        {
            return true;
        }

        //------------------------------------------------------------------------
        //  Export setting to xml file
        //------------------------------------------------------------------------
        public virtual bool ExportPortSetting(SelnoviaDataNode node)
        {
            return true;
        }

        public virtual bool ImportPortSetting(SelnoviaDataNode node)
        {
            return true;
        }

        public virtual bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            return true;
        }

        public virtual bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            return true;
        }
        //------------------------------------------------------------------------
        //  generate a random number for MessageID
        //------------------------------------------------------------------------
        public UInt32 GenRandomMessageID()
        {
            // Assigns the field directly, so IsDirty is not set; call it before building a request
            // and not again before parsing that request's update reply, whose ID must match.
            return m_MessageID = (UInt32)SelnoviaCommonRandom.Instance.Next();
        }

        public virtual void RefreshData(ConfigDataBase configData)
        {
            // Raises RequestQuery with configData, not this object, as the sender.
            FireRequestQuery(configData);
        }

        //------------------------------------------------------------------------
        //  event firing functions
        //------------------------------------------------------------------------
        protected virtual void FireRequestQuery(ConfigDataBase configData)
        {
            if (RequestQuery != null)
            {
                RequestQuery(configData, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Handlers run before IsDirty is reset here through the virtual property, so overrides of
        /// IsDirty see the reset.
        /// </summary>
        protected virtual void OnDataUpdated(ConfigDataBase configData)
        {
            if (DataUpdated != null)
            {
                DataUpdated(configData, EventArgs.Empty);
            }
            IsDirty = false;
        }

        //------------------------------------------------------------------------
        //  member variable: header fields
        //------------------------------------------------------------------------
        UInt32 m_HeaderMagic         = CFGMSG_HDRMAGIC;
        UInt32 m_MessageID           = 0;
        UInt16 m_MessageVersion      = CFGMSG_VERSION;
        /// <summary>
        /// By default the header addresses every device type and node through DEVICETYPE_ALL and
        /// the ALLNODEID values, and the message ID is 0 until it is set or generated.
        /// </summary>
        UInt16 m_DeviceType          = DEVICETYPE_ALL;
        UInt32 m_NodeIdHigh          = ALLNODEID_HIGH;
        UInt32 m_NodeIdLow           = ALLNODEID_LOW;
        /// <summary>
        /// Protected so subclasses can fill the session directly; its length stays
        /// USERSESSIONLENGTH because the setter copies into it and never replaces it.
        /// </summary>
        protected byte[] m_UserSession     = new byte[USERSESSIONLENGTH];
        UInt16 m_Command             = 0;
        UInt16 m_ExtraDataLength     = 0;
        byte[] m_ExtraData           = null;

        //------------------------------------------------------------------------
        //  member variable: flags
        //------------------------------------------------------------------------
        protected bool m_IsDirty       = false;
        bool           m_Disposed      = false;
        COMMANDID      m_QueryID       = COMMANDID.UnkownCommand;

        //------------------------------------------------------------------------
        //  cleanup related functions
        //------------------------------------------------------------------------
        public virtual void Dispose()
        {
            Dispose(true);
            // Suppressing finalization means the finalizer's Dispose(false) runs only for objects
            // that were never disposed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// disposing is true when called from Dispose and false when called from the finalizer;
        /// m_Disposed is set either way.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
            }
            m_Disposed = true;
        }
    }

}
