/*
 * Holds a device's SNMP and mail-alert settings in three forms: the binary body the device sends
 * and receives, a SelnoviaDataNode used for export and import, and typed properties whose setters
 * mark the object dirty. The binary body is a fixed part of numeric trap flags, then a table of
 * length/offset pairs for fourteen strings, then the string bytes, with each offset counted from
 * the end of that table. GetUpdateDataBlob builds the body in one pass and then back-patches the
 * offsets. ParseDataBlob reads the table first and then seeks to each string. Both methods log
 * errors and return -1 instead of throwing.
 */
using System;
using System.Text;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class SnmpInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        /// <summary>
        /// Number of to-address slots. It sizes m_ToAddress and sets how many length/offset pairs
        /// and strings sit between the from address and the trap server in the binary body.
        /// </summary>
        public const int MAX_TO_ADDRESS = 4;
        //all members should be created in constructor
        public SnmpInfoV2()
        {
            // Every array and string gets a value here because GetUpdateDataBlob reads each
            // string's Length and each array slot with no null check; a null string there raises
            // an exception and the method returns -1. The arrays have 16 entries to match the
            // fixed 16-pass loops in serialization, export and import.
            m_DcdChange = new ushort[16];
            m_Reserve1 = new ushort[16];
            m_DsrChange = new ushort[16];
            m_Reserve2 = new ushort[16];
            m_ToAddress = new string[MAX_TO_ADDRESS];
            for (int i = 0; i < MAX_TO_ADDRESS; ++i)
            {
                m_ToAddress[i] = "";
            }
            m_MailServer = "";
            m_MailLoginName = "";
            m_MailLoginPassword = "";
            m_FromAddress = "";
            m_TrapServer = "";
            m_TrapName = "";
            m_Contact = "";
            m_Location = "";
            m_RoCommunityName = "";
            m_RwCommunityName = "";
        }

        /// <summary>
        /// The eight ushort fields from here to m_Ethernet2Down are written by GetUpdateDataBlob
        /// and read by ParseDataBlob in this same order, so changing that order changes the binary
        /// layout.
        /// </summary>
        private ushort m_TrapVersion;

        public ushort TrapVersion
        {
            get { return m_TrapVersion; }
            // Every property setter and Set method in this class sets m_IsDirty, except
            // SupportMailServerLogin's.
            set { m_TrapVersion = value; m_IsDirty = true; }
        }
        private ushort m_ColdStart;

        public ushort ColdStart
        {
            get { return m_ColdStart; }
            set { m_ColdStart = value; m_IsDirty = true; }
        }
        private ushort m_WarmStart;

        public ushort WarmStart
        {
            get { return m_WarmStart; }
            set { m_WarmStart = value; m_IsDirty = true; }
        }
        private ushort m_AuthFail;

        public ushort AuthFail
        {
            get { return m_AuthFail; }
            set { m_AuthFail = value; m_IsDirty = true; }
        }
        private ushort m_IpChange;

        public ushort IpChange
        {
            get { return m_IpChange; }
            set { m_IpChange = value; m_IsDirty = true; }
        }
        private ushort m_PasswordChange;

        public ushort PasswordChange
        {
            get { return m_PasswordChange; }
            set { m_PasswordChange = value; m_IsDirty = true; }
        }
        private ushort m_Ethernet1Down;

        public ushort Ethernet1Down
        {
            get { return m_Ethernet1Down; }
            set { m_Ethernet1Down = value; m_IsDirty = true; }
        }
        private ushort m_Ethernet2Down;

        public ushort Ethernet2Down
        {
            get { return m_Ethernet2Down; }
            set { m_Ethernet2Down = value; m_IsDirty = true; }
        }

        private ushort[] m_DcdChange; //depending on serial port count 

        /// <summary>
        /// Indexes 16 and above return 0 instead of reading the array: GetDcdChange(16) yields 0,
        /// while GetDcdChange(15) returns the last slot.
        /// </summary>
        public ushort GetDcdChange(int index)
        {
            if (index >= 16)
            {
                return 0;
            }
            return m_DcdChange[index];
        }

        /// <summary>
        /// Indexes 16 and above are dropped silently and leave the dirty flag unchanged.
        /// </summary>
        public void SetDcdChange(int index, ushort value)
        {
            if (index >= 16)
            {
                return;
            }

            m_DcdChange[index] = value;
            m_IsDirty = true;
        }

        private ushort[] m_DsrChange; //depending on serial port count 

        /// <summary>
        /// Uses the same upper bound of 16 as the DCD accessors, returning 0 or ignoring the write.
        /// </summary>
        public ushort GetDsrChange(int index)
        {
            if (index >= 16)
            {
                return 0;
            }
            return m_DsrChange[index];
        }

        public void SetDsrChange(int index, ushort value)
        {
            if (index >= 16)
            {
                return;
            }

            m_DsrChange[index] = value;
            m_IsDirty = true;
        }

        /// <summary>
        /// No property exposes these. They are read from the binary body and written back
        /// unchanged, so whatever the device sent in these slots is returned on the next update.
        /// Export and import skip them.
        /// </summary>
        private ushort[] m_Reserve1;
        private ushort[] m_Reserve2;
        private string m_MailServer;

        public string MailServer
        {
            get { return m_MailServer; }
            set { m_MailServer = value; m_IsDirty = true; }
        }
        /// <summary>
        /// The login name and password are carried in the binary body but not in export or import.
        /// When SupportMailServerLogin is false, ParseDataBlob reads both with a length of 0.
        /// </summary>
        private string m_MailLoginName;

        public string MailLoginName
        {
            get { return m_MailLoginName; }
            set { m_MailLoginName = value; m_IsDirty = true; }
        }
        private string m_MailLoginPassword;

        public string MailLoginPassword
        {
            get { return m_MailLoginPassword; }
            set { m_MailLoginPassword = value; m_IsDirty = true; }
        }
        private string m_FromAddress;

        public string FromAddress
        {
            get { return m_FromAddress; }
            set { m_FromAddress = value; m_IsDirty = true; }
        }

        private string[] m_ToAddress;

        /// <summary>
        /// Both bounds are checked, so any index outside 0..3 returns null rather than an empty
        /// string.
        /// </summary>
        public string GetToAddress(int index)
        {
            if (index >= MAX_TO_ADDRESS || index < 0)
            {
                return null;
            }

            return m_ToAddress[index];
        }

        /// <summary>
        /// Out-of-range writes are ignored without marking the object dirty.
        /// </summary>
        public void SetToAddress(int index, string value)
        {
            if (index >= MAX_TO_ADDRESS || index < 0)
            {
                return;
            }

            m_ToAddress[index] = value;
            m_IsDirty = true;
        }

        private string m_TrapServer;

        public string TrapServer
        {
            get { return m_TrapServer; }
            set { m_TrapServer = value; m_IsDirty = true; }
        }
        private string m_TrapName;

        public string TrapName
        {
            get { return m_TrapName; }
            set { m_TrapName = value; m_IsDirty = true; }
        }
        private string m_Contact;

        public string Contact
        {
            get { return m_Contact; }
            set { m_Contact = value; m_IsDirty = true; }
        }
        private string m_Location;

        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; m_IsDirty = true; }
        }
        private string m_RoCommunityName;

        public string RoCommunityName
        {
            get { return m_RoCommunityName; }
            set { m_RoCommunityName = value; m_IsDirty = true; }
        }
        private string m_RwCommunityName;

        public string RwCommunityName
        {
            get { return m_RwCommunityName; }
            set { m_RwCommunityName = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Only ParseDataBlob reads this flag, and setting it does not mark the object dirty.
        /// GetUpdateDataBlob writes the login name and password whatever its value.
        /// </summary>
        private bool m_SupportMailServerLogin = false;

        public bool SupportMailServerLogin
        {
            get { return m_SupportMailServerLogin; }
            set { m_SupportMailServerLogin = value; }
        }
        
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.GetSnmpConf; }
        }

        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.SetSnmpConf; }
        }

        //Gets the updating data blob associated with this config instance.<br />
        //The data buffer usually is used to send back to device or write to config file
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // Writing starts HEADER_SIZE bytes into dataBuffer, which leaves the header area
                // for the base call at the end. The code treats Current as counted from this
                // start, which is why the body size is Current and the returned total adds
                // HEADER_SIZE.
                SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                ms.Seek(0);

                // Fixed part: eight trap flags, then four blocks of 16 ushorts (DCD, reserve 1,
                // DSR, reserve 2), each value passed through hton. ParseDataBlob reads them back
                // in exactly this order.
                ms.Serialize(SelnoviaNetUtil.hton(this.m_TrapVersion));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_ColdStart));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_WarmStart));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_AuthFail));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_IpChange));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_PasswordChange));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_Ethernet1Down));
                ms.Serialize(SelnoviaNetUtil.hton(this.m_Ethernet2Down));

                for (int dcdindex = 0; dcdindex < 16; dcdindex++)
                {
                    ms.Serialize(SelnoviaNetUtil.hton(this.m_DcdChange[dcdindex]));
                }
                for (int r1index = 0; r1index < 16; r1index++)
                {
                    ms.Serialize(SelnoviaNetUtil.hton(this.m_Reserve1[r1index]));
                }
                for (int dsrindex = 0; dsrindex < 16; dsrindex++)
                {
                    ms.Serialize(SelnoviaNetUtil.hton(this.m_DsrChange[dsrindex]));
                }
                for (int r2index = 0; r2index < 16; r2index++)
                {
                    ms.Serialize(SelnoviaNetUtil.hton(this.m_Reserve2[r2index]));
                }

                //Server length
                ms.Serialize(SelnoviaNetUtil.hton(m_MailServer.Length));
                // For each string the table holds its Length followed by a placeholder offset of
                // 0. The placeholder's position is remembered so it can be overwritten once the
                // string's real place is known.
                int mailserveroffsetpos = ms.Current;
                int mailserveroffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(mailserveroffset));

                //Logname length
                ms.Serialize(SelnoviaNetUtil.hton(m_MailLoginName.Length));
                int maillognameoffsetpos = ms.Current;
                int maillognameoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(maillognameoffset));

                //Loginpswd length
                ms.Serialize(SelnoviaNetUtil.hton(m_MailLoginPassword.Length));
                int mailpswdoffsetpos = ms.Current;
                int mailpswdoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(mailpswdoffset));

                //Fromaddress length
                ms.Serialize(SelnoviaNetUtil.hton(m_FromAddress.Length));
                int fromaddressoffsetpos = ms.Current;
                int fromaddressoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(fromaddressoffset));

                // The four to-address entries keep the same position/placeholder pair in arrays,
                // in slot order.
                int[] toaddressoffsetpos = new int[MAX_TO_ADDRESS];
                int[] toaddressoffset = new int[MAX_TO_ADDRESS];
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    ms.Serialize(SelnoviaNetUtil.hton(m_ToAddress[i].Length));
                    toaddressoffsetpos[i] = ms.Current;
                    toaddressoffset[i] = 0;
                    ms.Serialize(SelnoviaNetUtil.hton(toaddressoffset[i]));
                }

                //Trapserver length
                ms.Serialize(SelnoviaNetUtil.hton(m_TrapServer.Length));
                int traserveroffsetpos = ms.Current;
                int traserveroffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(traserveroffset));

                //Trapname length
                ms.Serialize(SelnoviaNetUtil.hton(m_TrapName.Length));
                int traonameoffsetpos = ms.Current;
                int trapnameoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(trapnameoffset));

                //Contact length
                ms.Serialize(SelnoviaNetUtil.hton(m_Contact.Length));
                int traconnameoffsetpos = ms.Current;
                int traconnameoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(traconnameoffset));

                //Location length
                ms.Serialize(SelnoviaNetUtil.hton(m_Location.Length));
                int tralocationoffsetpos = ms.Current;
                int traloctionoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(traloctionoffset));

                //Rocname length
                ms.Serialize(SelnoviaNetUtil.hton(m_RoCommunityName.Length));
                int trarockoffsetpos = ms.Current;
                int trarockoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(trarockoffset));

                //Rwcname length
                ms.Serialize(SelnoviaNetUtil.hton(m_RwCommunityName.Length));
                int trarwckoffsetpos = ms.Current;
                int trarwckoffset = 0;
                ms.Serialize(SelnoviaNetUtil.hton(trarwckoffset));

                // realsetpos marks the end of the table and the start of the string area. Every
                // offset below is measured from here, so the first string, MailServer, always gets
                // offset 0.
                int realsetpos = ms.Current;

                //Server offset
                mailserveroffset = ms.Current - realsetpos;
                ms.Serialize(m_MailServer);

                //Logname offset
                maillognameoffset = ms.Current - realsetpos;
                // Strings are written back to back in table order, so each offset equals the bytes
                // written by the strings before it. For example, if MailServer advances Current by
                // 12, MailLoginName's offset is 12, and if that name adds 5 more, the password's
                // offset is 17.
                ms.Serialize(m_MailLoginName);

                //Pswd offset
                mailpswdoffset = ms.Current - realsetpos;
                ms.Serialize(m_MailLoginPassword);

                //From offset
                fromaddressoffset = ms.Current - realsetpos;
                ms.Serialize(m_FromAddress);

                //Toaddress offset
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    // Every slot, including empty strings, gets its own offset and its own
                    // Serialize call.
                    toaddressoffset[i] = ms.Current - realsetpos;
                    ms.Serialize(m_ToAddress[i]);
                }

                //Trapserver offset
                traserveroffset = ms.Current - realsetpos;
                ms.Serialize(m_TrapServer);

                //Trapname offset
                trapnameoffset = ms.Current - realsetpos;
                ms.Serialize(m_TrapName);

                //Contact offset
                traconnameoffset = ms.Current - realsetpos;
                ms.Serialize(m_Contact);

                //Location offset
                traloctionoffset = ms.Current - realsetpos;
                ms.Serialize(m_Location);

                //RO offset
                trarockoffset = ms.Current - realsetpos;
                ms.Serialize(m_RoCommunityName);

                //RW offset
                trarwckoffset = ms.Current - realsetpos;
                ms.Serialize(m_RwCommunityName);

                //Global length
                int globallength = ms.Current + HEADER_SIZE;
                // Both sizes are taken now, before the Seek calls below move Current back into the
                // table. The ushort cast keeps only the low 16 bits: a body of 65540 bytes would
                // store 4 here, while globallength keeps the exact value.
                base.ExtraDataLength = (ushort)(ms.Current);

                // Back-patch: the cursor returns to each remembered placeholder and overwrites it
                // with the real offset, in hton form like the rest of the table. Each patch writes
                // an int over an int placeholder, so nothing after it shifts.
                ms.Seek(mailserveroffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(mailserveroffset));

                ms.Seek(maillognameoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(maillognameoffset));

                ms.Seek(mailpswdoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(mailpswdoffset));

                ms.Seek(fromaddressoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(fromaddressoffset));

                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    ms.Seek(toaddressoffsetpos[i]);
                    ms.Serialize(SelnoviaNetUtil.hton(toaddressoffset[i]));
                }

                ms.Seek(traserveroffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(traserveroffset));

                ms.Seek(traonameoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(trapnameoffset));

                ms.Seek(traconnameoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(traconnameoffset));

                ms.Seek(tralocationoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(traloctionoffset));

                ms.Seek(trarockoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(trarockoffset));

                ms.Seek(trarwckoffsetpos);
                ms.Serialize(SelnoviaNetUtil.hton(trarwckoffset));

                // The base call runs last, after ExtraDataLength is set and every offset is
                // patched. The method returns header plus body length.
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return globallength;
            }
            catch (System.IndexOutOfRangeException ex)
            {
                // Any failure is logged and reported as -1, and whatever was already written into
                // dataBuffer stays there.
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, this.ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, this.ToString());
                return -1;
            }
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                // The offset argument is not used. The cursor starts at 0, base.ParseDataBlob
                // returns where the body begins, and the cursor jumps there.
                SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
                ms.Seek(base.ParseDataBlob(data, 0));

                //Deserilize Field
                this.m_TrapVersion = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_TrapVersion));
                // The fixed part mirrors GetUpdateDataBlob: eight flags, then the DCD, reserve 1,
                // DSR and reserve 2 blocks of 16, each read and passed through ntoh.
                this.m_ColdStart = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_ColdStart));
                this.m_WarmStart = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_WarmStart));
                this.m_AuthFail = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_AuthFail));
                this.m_IpChange = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_IpChange));
                this.m_PasswordChange = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_PasswordChange));
                this.m_Ethernet1Down = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_Ethernet1Down));
                this.m_Ethernet2Down = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_Ethernet2Down));

                for (int dcdindex = 0; dcdindex < 16; dcdindex++)
                {
                    this.m_DcdChange[dcdindex] = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_DcdChange[dcdindex]));
                }
                for (int r1index = 0; r1index < 16; r1index++)
                {
                    this.m_Reserve1[r1index] = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_Reserve1[r1index]));
                }
                for (int dsrindex = 0; dsrindex < 16; dsrindex++)
                {
                    this.m_DsrChange[dsrindex] = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_DsrChange[dsrindex]));
                }
                for (int r2index = 0; r2index < 16; r2index++)
                {
                    this.m_Reserve2[r2index] = SelnoviaNetUtil.ntoh(ms.Deserilize(this.m_Reserve2[r2index]));
                }

                // The lengths and offsets start at 0 and are filled from the table below; the
                // arrays hold one pair per to-address slot.
                int mailserverlen = 0;
                int mailserveroffset = 0;
                int maillognamelen = 0;
                int maillognameoffset = 0;
                int mailpswdlen = 0;
                int mailpswdoffset = 0;
                int mailfromaddresslen = 0;
                int mailfromaddressoffset = 0;
                int[] toaddresslen = new int[MAX_TO_ADDRESS];
                int[] toaddressoffset = new int[MAX_TO_ADDRESS];
                int trapserverlen = 0;
                int trapserveroffset = 0;
                int trapnamelen = 0;
                int trapnameoffset = 0;
                int contactlen = 0;
                int contactoffset = 0;
                int locationlen = 0;
                int locationoffset = 0;
                int rockmunitynamelen = 0;
                int rockmunitynameoffset = 0;
                int rwmunitynamelen = 0;
                int rwmunitynameoffset = 0;

                // The table is read in the order it was written: length then offset, mail server
                // first and RW community last.
                mailserverlen = SelnoviaNetUtil.ntoh(ms.Deserilize(mailserverlen));
                mailserveroffset = SelnoviaNetUtil.ntoh(ms.Deserilize(mailserveroffset));
                maillognamelen = SelnoviaNetUtil.ntoh(ms.Deserilize(maillognamelen));
                maillognameoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(maillognameoffset));
                mailpswdlen = SelnoviaNetUtil.ntoh(ms.Deserilize(mailpswdlen));
                if (mailpswdlen > 63) //Clamp buggy data from device.
                    mailpswdlen = 63;
                mailpswdoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(mailpswdoffset));
                // The login and password entries are still read above, which keeps the cursor
                // aligned with the table; only their values are dropped here. With length and
                // offset at 0, both strings are later read at the very start of the string area
                // with length 0. The clamp runs first but has no effect in this case.
                if (!m_SupportMailServerLogin)
                {
                    maillognamelen = 0;
                    maillognameoffset = 0;
                    mailpswdlen = 0;
                    mailpswdoffset = 0;
                }
                mailfromaddresslen = SelnoviaNetUtil.ntoh(ms.Deserilize(mailfromaddresslen));
                mailfromaddressoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(mailfromaddressoffset));
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    toaddresslen[i] = SelnoviaNetUtil.ntoh(ms.Deserilize(toaddresslen[i]));
                    toaddressoffset[i] = SelnoviaNetUtil.ntoh(ms.Deserilize(toaddressoffset[i]));
                }
                trapserverlen = SelnoviaNetUtil.ntoh(ms.Deserilize(trapserverlen));
                trapserveroffset = SelnoviaNetUtil.ntoh(ms.Deserilize(trapserveroffset));
                trapnamelen = SelnoviaNetUtil.ntoh(ms.Deserilize(trapnamelen));
                trapnameoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(trapnameoffset));
                contactlen = SelnoviaNetUtil.ntoh(ms.Deserilize(contactlen));
                contactoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(contactoffset));
                locationlen = SelnoviaNetUtil.ntoh(ms.Deserilize(locationlen));
                locationoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(locationoffset));
                rockmunitynamelen = SelnoviaNetUtil.ntoh(ms.Deserilize(rockmunitynamelen));
                rockmunitynameoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(rockmunitynameoffset));
                rwmunitynamelen = SelnoviaNetUtil.ntoh(ms.Deserilize(rwmunitynamelen));
                rwmunitynameoffset = SelnoviaNetUtil.ntoh(ms.Deserilize(rwmunitynameoffset));

                // Current now sits just past the table, and it is the reference point for every
                // offset, as realsetpos is in GetUpdateDataBlob. For example, a table entry with
                // offset 12 and length 5 makes the read start at realset + 12 with length 5.
                int realset = ms.Current;

                // Each string is found by seeking, not by reading in sequence, so the string area
                // may hold the strings in any order and with gaps; only the table's order is
                // fixed.
                ms.Seek(realset + mailserveroffset);
                this.m_MailServer = ms.Deserilize(this.m_MailServer, mailserverlen);

                ms.Seek(realset + maillognameoffset);
                this.m_MailLoginName = ms.Deserilize(this.m_MailLoginName, maillognamelen);

                ms.Seek(realset + mailpswdoffset);
                this.m_MailLoginPassword = ms.Deserilize(this.m_MailLoginPassword, mailpswdlen);

                ms.Seek(realset + mailfromaddressoffset);
                this.m_FromAddress = ms.Deserilize(this.m_FromAddress, mailfromaddresslen);

                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    ms.Seek(realset + toaddressoffset[i]);
                    this.m_ToAddress[i] = ms.Deserilize(this.m_ToAddress[i], toaddresslen[i]);
                }

                ms.Seek(realset + trapserveroffset);
                this.m_TrapServer = ms.Deserilize(this.m_TrapServer, trapserverlen);

                ms.Seek(realset + trapnameoffset);
                this.m_TrapName = ms.Deserilize(this.m_TrapName, trapnamelen);

                ms.Seek(realset + contactoffset);
                this.m_Contact = ms.Deserilize(this.m_Contact, contactlen);

                ms.Seek(realset + locationoffset);
                this.m_Location = ms.Deserilize(this.m_Location, locationlen);

                ms.Seek(realset + rockmunitynameoffset);
                this.m_RoCommunityName = ms.Deserilize(this.m_RoCommunityName, rockmunitynamelen);

                ms.Seek(realset + rwmunitynameoffset);
                this.m_RwCommunityName = ms.Deserilize(this.m_RwCommunityName, rwmunitynamelen);

                // Listeners are notified only on success. An exception skips this call, and the
                // fields read before it keep their new values.
                OnDataUpdated(this);
                // The returned position is just past RwCommunityName, the last string read. It
                // need not be the end of the body if the strings were stored in another order.
                return ms.Current;
            }
            catch (IndexOutOfRangeException outofindex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, outofindex.Message, this.ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, this.ToString());
                return -1;
            }
        }

        #region

        /// <summary>
        /// Writes the settings to named child entries of node. The mail login name, the password
        /// and the two reserve blocks are not exported. Per-port and to-address keys are numbered
        /// from 1, so m_DcdChange[0] becomes "snmpdcd1" and m_ToAddress[3] becomes "snmptaddr4".
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            node["trapver"].Text = m_TrapVersion.ToString();
            node["snmpcold"].Text = m_ColdStart.ToString();
            node["snmpwarm"].Text = m_WarmStart.ToString();
            node["snmpauth"].Text = m_AuthFail.ToString();
            node["snmpip"].Text = m_IpChange.ToString();
            node["snmppass"].Text = m_PasswordChange.ToString();
            node["snmpeth1"].Text = m_Ethernet1Down.ToString();
            node["snmpeth2"].Text = m_Ethernet2Down.ToString();
            node["mail"].Text = m_MailServer;
            node["snmpfaddr"].Text = m_FromAddress;
            node["snmptrap"].Text = m_TrapServer;
            node["trapname"].Text = m_TrapName;
            node["snmpcon"].Text = m_Contact;
            node["snmploc"].Text = m_Location;
            node["snmprd"].Text = m_RoCommunityName;
            node["snmpwt"].Text = m_RwCommunityName;
            string strNumber = string.Empty;
            for (int i = 0; i < 16; ++i)
            {
                strNumber = (i + 1).ToString();
                node["snmpdcd" + strNumber].Text = this.m_DcdChange[i].ToString();
                node["snmpdsr" + strNumber].Text = this.m_DsrChange[i].ToString();
            }
            for (int i = 0; i < MAX_TO_ADDRESS; ++i)
            {
                strNumber = (i + 1).ToString();
                node["snmptaddr" + strNumber].Text = this.m_ToAddress[i];
            }

            return true;
        }
        /// <summary>
        /// Reads the same keys Export writes, passing 0 or an empty string as the fallback for
        /// each; the login name, password and reserve blocks keep their current values. Fields are
        /// assigned directly, bypassing the setters, so m_IsDirty is set once at the end.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            m_TrapVersion = node["trapver"].GetUInt16(0);
            m_ColdStart = node["snmpcold"].GetUInt16(0);
            m_WarmStart = node["snmpwarm"].GetUInt16(0);
            m_AuthFail = node["snmpauth"].GetUInt16(0);
            m_IpChange = node["snmpip"].GetUInt16(0);
            m_PasswordChange = node["snmppass"].GetUInt16(0);
            m_Ethernet1Down = node["snmpeth1"].GetUInt16(0);
            m_Ethernet2Down = node["snmpeth2"].GetUInt16(0);

            m_MailServer = node["mail"].GetString(string.Empty);
            m_FromAddress = node["snmpfaddr"].GetString(string.Empty);
            m_TrapServer = node["snmptrap"].GetString(string.Empty);
            m_TrapName = node["trapname"].GetString(string.Empty);
            m_Contact = node["snmpcon"].GetString(string.Empty);
            m_Location = node["snmploc"].GetString(string.Empty);
            m_RoCommunityName = node["snmprd"].GetString(string.Empty);
            m_RwCommunityName = node["snmpwt"].GetString(string.Empty);

            string strNumber = string.Empty;
            for (int i = 0; i < 16; ++i)
            {
                strNumber = (i + 1).ToString();
                m_DcdChange[i] = node["snmpdcd" + strNumber].GetUInt16(0);
                m_DsrChange[i] = node["snmpdsr" + strNumber].GetUInt16(0);
            }
            for (int i = 0; i < MAX_TO_ADDRESS; ++i)
            {
                strNumber = (i + 1).ToString();
                m_ToAddress[i] = node["snmptaddr" + strNumber].GetString(string.Empty);
            }

            m_IsDirty = true;

            return true;
        }


        #endregion
    }
}
