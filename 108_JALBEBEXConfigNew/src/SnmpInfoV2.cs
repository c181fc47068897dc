using System;
using System.Text;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class SnmpInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        public const int MAX_TO_ADDRESS = 4;
        //all members should be created in constructor
        public SnmpInfoV2()
        {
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

        private ushort m_TrapVersion;

        public ushort TrapVersion
        {
            get { return m_TrapVersion; }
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

        public ushort GetDcdChange(int index)
        {
            if (index >= 16)
            {
                return 0;
            }
            return m_DcdChange[index];
        }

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

        private ushort[] m_Reserve1;
        private ushort[] m_Reserve2;
        private string m_MailServer;

        public string MailServer
        {
            get { return m_MailServer; }
            set { m_MailServer = value; m_IsDirty = true; }
        }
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

        public string GetToAddress(int index)
        {
            if (index >= MAX_TO_ADDRESS || index < 0)
            {
                return null;
            }

            return m_ToAddress[index];
        }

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
                SelfMarshalledStruct SelfMarshalledStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                SelfMarshalledStruct.Seek(0);

                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_TrapVersion));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_ColdStart));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_WarmStart));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_AuthFail));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_IpChange));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_PasswordChange));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_Ethernet1Down));
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_Ethernet2Down));

                for (int dcdindex = 0; dcdindex < 16; dcdindex++)
                {
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_DcdChange[dcdindex]));
                }
                for (int r1index = 0; r1index < 16; r1index++)
                {
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_Reserve1[r1index]));
                }
                for (int dsrindex = 0; dsrindex < 16; dsrindex++)
                {
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_DsrChange[dsrindex]));
                }
                for (int r2index = 0; r2index < 16; r2index++)
                {
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(this.m_Reserve2[r2index]));
                }

                //Server length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_MailServer.Length));
                int mailserveroffsetpos = SelfMarshalledStruct.Current;
                int mailserveroffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(mailserveroffset));

                //Logname length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_MailLoginName.Length));
                int maillognameoffsetpos = SelfMarshalledStruct.Current;
                int maillognameoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(maillognameoffset));

                //Loginpswd length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_MailLoginPassword.Length));
                int mailpswdoffsetpos = SelfMarshalledStruct.Current;
                int mailpswdoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(mailpswdoffset));

                //Fromaddress length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_FromAddress.Length));
                int fromaddressoffsetpos = SelfMarshalledStruct.Current;
                int fromaddressoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(fromaddressoffset));

                int[] toaddressoffsetpos = new int[MAX_TO_ADDRESS];
                int[] toaddressoffset = new int[MAX_TO_ADDRESS];
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_ToAddress[i].Length));
                    toaddressoffsetpos[i] = SelfMarshalledStruct.Current;
                    toaddressoffset[i] = 0;
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(toaddressoffset[i]));
                }

                //Trapserver length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_TrapServer.Length));
                int traserveroffsetpos = SelfMarshalledStruct.Current;
                int traserveroffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traserveroffset));

                //Trapname length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_TrapName.Length));
                int traonameoffsetpos = SelfMarshalledStruct.Current;
                int trapnameoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trapnameoffset));

                //Contact length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_Contact.Length));
                int traconnameoffsetpos = SelfMarshalledStruct.Current;
                int traconnameoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traconnameoffset));

                //Location length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_Location.Length));
                int tralocationoffsetpos = SelfMarshalledStruct.Current;
                int traloctionoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traloctionoffset));

                //Rocname length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_RoCommunityName.Length));
                int trarockoffsetpos = SelfMarshalledStruct.Current;
                int trarockoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trarockoffset));

                //Rwcname length
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(m_RwCommunityName.Length));
                int trarwckoffsetpos = SelfMarshalledStruct.Current;
                int trarwckoffset = 0;
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trarwckoffset));

                int realsetpos = SelfMarshalledStruct.Current;

                //Server offset
                mailserveroffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_MailServer);

                //Logname offset
                maillognameoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_MailLoginName);

                //Pswd offset
                mailpswdoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_MailLoginPassword);

                //From offset
                fromaddressoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_FromAddress);

                //Toaddress offset
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    toaddressoffset[i] = SelfMarshalledStruct.Current - realsetpos;
                    SelfMarshalledStruct.Serialize(m_ToAddress[i]);
                }

                //Trapserver offset
                traserveroffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_TrapServer);

                //Trapname offset
                trapnameoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_TrapName);

                //Contact offset
                traconnameoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_Contact);

                //Location offset
                traloctionoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_Location);

                //RO offset
                trarockoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_RoCommunityName);

                //RW offset
                trarwckoffset = SelfMarshalledStruct.Current - realsetpos;
                SelfMarshalledStruct.Serialize(m_RwCommunityName);

                //Global length
                int globallength = SelfMarshalledStruct.Current + HEADER_SIZE;
                base.ExtraDataLength = (ushort)(SelfMarshalledStruct.Current);

                SelfMarshalledStruct.Seek(mailserveroffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(mailserveroffset));

                SelfMarshalledStruct.Seek(maillognameoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(maillognameoffset));

                SelfMarshalledStruct.Seek(mailpswdoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(mailpswdoffset));

                SelfMarshalledStruct.Seek(fromaddressoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(fromaddressoffset));

                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    SelfMarshalledStruct.Seek(toaddressoffsetpos[i]);
                    SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(toaddressoffset[i]));
                }

                SelfMarshalledStruct.Seek(traserveroffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traserveroffset));

                SelfMarshalledStruct.Seek(traonameoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trapnameoffset));

                SelfMarshalledStruct.Seek(traconnameoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traconnameoffset));

                SelfMarshalledStruct.Seek(tralocationoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(traloctionoffset));

                SelfMarshalledStruct.Seek(trarockoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trarockoffset));

                SelfMarshalledStruct.Seek(trarwckoffsetpos);
                SelfMarshalledStruct.Serialize(SelnoviaNetUtil.hton(trarwckoffset));

                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return globallength;
            }
            catch (System.IndexOutOfRangeException ex)
            {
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
                SelfMarshalledStruct SelfMarshalledStruct = new SelfMarshalledStruct(data, 0);
                SelfMarshalledStruct.Seek(base.ParseDataBlob(data, 0));

                //Deserilize Field
                this.m_TrapVersion = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_TrapVersion));
                this.m_ColdStart = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_ColdStart));
                this.m_WarmStart = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_WarmStart));
                this.m_AuthFail = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_AuthFail));
                this.m_IpChange = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_IpChange));
                this.m_PasswordChange = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_PasswordChange));
                this.m_Ethernet1Down = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_Ethernet1Down));
                this.m_Ethernet2Down = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_Ethernet2Down));

                for (int dcdindex = 0; dcdindex < 16; dcdindex++)
                {
                    this.m_DcdChange[dcdindex] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_DcdChange[dcdindex]));
                }
                for (int r1index = 0; r1index < 16; r1index++)
                {
                    this.m_Reserve1[r1index] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_Reserve1[r1index]));
                }
                for (int dsrindex = 0; dsrindex < 16; dsrindex++)
                {
                    this.m_DsrChange[dsrindex] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_DsrChange[dsrindex]));
                }
                for (int r2index = 0; r2index < 16; r2index++)
                {
                    this.m_Reserve2[r2index] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(this.m_Reserve2[r2index]));
                }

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

                mailserverlen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailserverlen));
                mailserveroffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailserveroffset));
                maillognamelen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(maillognamelen));
                maillognameoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(maillognameoffset));
                mailpswdlen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailpswdlen));
                if (mailpswdlen > 63) //Clamp buggy data from device.
                    mailpswdlen = 63;
                mailpswdoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailpswdoffset));
                if (!m_SupportMailServerLogin)
                {
                    maillognamelen = 0;
                    maillognameoffset = 0;
                    mailpswdlen = 0;
                    mailpswdoffset = 0;
                }
                mailfromaddresslen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailfromaddresslen));
                mailfromaddressoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(mailfromaddressoffset));
                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    toaddresslen[i] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(toaddresslen[i]));
                    toaddressoffset[i] = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(toaddressoffset[i]));
                }
                trapserverlen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(trapserverlen));
                trapserveroffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(trapserveroffset));
                trapnamelen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(trapnamelen));
                trapnameoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(trapnameoffset));
                contactlen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(contactlen));
                contactoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(contactoffset));
                locationlen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(locationlen));
                locationoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(locationoffset));
                rockmunitynamelen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(rockmunitynamelen));
                rockmunitynameoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(rockmunitynameoffset));
                rwmunitynamelen = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(rwmunitynamelen));
                rwmunitynameoffset = SelnoviaNetUtil.ntoh(SelfMarshalledStruct.Deserilize(rwmunitynameoffset));

                int realset = SelfMarshalledStruct.Current;

                SelfMarshalledStruct.Seek(realset + mailserveroffset);
                this.m_MailServer = SelfMarshalledStruct.Deserilize(this.m_MailServer, mailserverlen);

                SelfMarshalledStruct.Seek(realset + maillognameoffset);
                this.m_MailLoginName = SelfMarshalledStruct.Deserilize(this.m_MailLoginName, maillognamelen);

                SelfMarshalledStruct.Seek(realset + mailpswdoffset);
                this.m_MailLoginPassword = SelfMarshalledStruct.Deserilize(this.m_MailLoginPassword, mailpswdlen);

                SelfMarshalledStruct.Seek(realset + mailfromaddressoffset);
                this.m_FromAddress = SelfMarshalledStruct.Deserilize(this.m_FromAddress, mailfromaddresslen);

                for (int i = 0; i < MAX_TO_ADDRESS; ++i)
                {
                    SelfMarshalledStruct.Seek(realset + toaddressoffset[i]);
                    this.m_ToAddress[i] = SelfMarshalledStruct.Deserilize(this.m_ToAddress[i], toaddresslen[i]);
                }

                SelfMarshalledStruct.Seek(realset + trapserveroffset);
                this.m_TrapServer = SelfMarshalledStruct.Deserilize(this.m_TrapServer, trapserverlen);

                SelfMarshalledStruct.Seek(realset + trapnameoffset);
                this.m_TrapName = SelfMarshalledStruct.Deserilize(this.m_TrapName, trapnamelen);

                SelfMarshalledStruct.Seek(realset + contactoffset);
                this.m_Contact = SelfMarshalledStruct.Deserilize(this.m_Contact, contactlen);

                SelfMarshalledStruct.Seek(realset + locationoffset);
                this.m_Location = SelfMarshalledStruct.Deserilize(this.m_Location, locationlen);

                SelfMarshalledStruct.Seek(realset + rockmunitynameoffset);
                this.m_RoCommunityName = SelfMarshalledStruct.Deserilize(this.m_RoCommunityName, rockmunitynamelen);

                SelfMarshalledStruct.Seek(realset + rwmunitynameoffset);
                this.m_RwCommunityName = SelfMarshalledStruct.Deserilize(this.m_RwCommunityName, rwmunitynamelen);

                OnDataUpdated(this);
                return SelfMarshalledStruct.Current;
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
