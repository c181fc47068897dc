/*
 * Holds one event record for a port and moves it between three forms. The first is a binary record
 * read from or written to a SelfMarshalledStruct cursor in network byte order. The second is a
 * node of named fields holding each member as decimal text, and the third is a set of device keys
 * prefixed by the event's one-based port number. ParseDataBlob and GetUpdateDataBlob both start at
 * the cursor's current position, and the offset each returns marks where the following record
 * begins, so records can be walked one after another.
 */
using System;
using System.Net;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class SinglePortEventInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Absolute cursor position just past this record; GetUpdateDataBlob replaces it with the
        /// position it reaches, so a value set beforehand is not kept.
        /// </summary>
        ushort m_NextEvent = 0;
        ushort m_EventID = 0;
        /// <summary>
        /// Exposed read-only; only ParseDataBlob and ImportPortSetting assign it.
        /// </summary>
        ushort m_EventActionFlag = 0;
        ushort m_EventAction = 0;
        uint m_EventTrigger = 0;
        ushort m_ServerPort = 0;
        ushort m_Reserve = 0;
        IPAddress m_ServerIP = IPAddress.None;

        public ushort NextEvent
        {
            get { return m_NextEvent; }
            set { m_NextEvent = value; m_IsDirty = true; }
        }
        public ushort EventID
        {
            get { return m_EventID; }
            set { m_EventID = value; m_IsDirty = true; }
        }
        public ushort EventActionFlag
        {
            get { return m_EventActionFlag; }
        }
        public ushort EventAction
        {
            get { return m_EventAction; }
            set { m_EventAction = value; m_IsDirty = true; }
        }
        public uint EventTrigger
        {
            get { return m_EventTrigger; }
            set { m_EventTrigger = value; m_IsDirty = true; }
        }
        public ushort ServerPort
        {
            get { return m_ServerPort; }
            set { m_ServerPort = value; m_IsDirty = true; }
        }
        public IPAddress ServerIP
        {
            get { return m_ServerIP; }
            set { m_ServerIP = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Writes a placeholder for the next offset, then the fields, then seeks back to patch in
        /// the position reached and returns the cursor there. Example: starting at 100 and ending
        /// at 120, the value 120 is written at offset 100 and 120 is returned. Positions are cast
        /// to ushort, so the record must end below 65536.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            ushort start;
            ushort next;
            //NextEvent
            start = (ushort)dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextEvent));
            //member data
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EventID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EventAction));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ServerPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EventTrigger));
            dataStruct.Serialize(m_ServerIP);

            next = (ushort)dataStruct.Current;

            // Overwriting the placeholder in place and then seeking forward again leaves the
            // cursor at the end, so the next record is appended after this one.
            dataStruct.Seek(start);
            m_NextEvent = next;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextEvent));
            dataStruct.Seek(next);
            return dataStruct.Current;
        }
        /// <summary>
        /// dataStruct must already point at this record. index is the expected event ID, and a
        /// mismatch throws rather than returning a code. The return value is the stored next-record
        /// offset.
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            base.ParseDataBlob(rawData, 0);
            //NextEvent
            m_NextEvent = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextEvent));
            //ID
            m_EventID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EventID));
            //sanity check
            if (index != m_EventID) throw new Exception("EventID parse error");
            //member data
            m_EventActionFlag = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EventActionFlag));
            m_EventAction = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EventAction));
            m_EventTrigger = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EventTrigger));
            m_ServerPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ServerPort));
            m_Reserve = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Reserve));
            m_ServerIP = dataStruct.Deserilize(m_ServerIP);

            return m_NextEvent;
        }
        /// <summary>
        /// Writes every member except the next offset and the reserve word, under the same names
        /// ImportPortSetting reads.
        /// </summary>
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_EventID"].Text = m_EventID.ToString();
            node["m_EventActionFlag"].Text = m_EventActionFlag.ToString();
            node["m_EventAction"].Text = m_EventAction.ToString();
            node["m_EventTrigger"].Text = m_EventTrigger.ToString();
            node["m_ServerPort"].Text = m_ServerPort.ToString();
            node["m_ServerIP"].Text = m_ServerIP.ToString();
            return true;
        }
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            m_EventID = node["m_EventID"].GetUInt16(0);
            m_EventActionFlag = node["m_EventActionFlag"].GetUInt16(0);
            m_EventAction = node["m_EventAction"].GetUInt16(0);
            m_EventTrigger = node["m_EventTrigger"].GetUInt32(0);
            m_ServerPort = node["m_ServerPort"].GetUInt16(0);
            m_ServerIP = node["m_ServerIP"].GetIPAddress(new IPAddress(0));
            m_IsDirty = true;
            return true;
        }
        /// <summary>
        /// Writes the action as one of three words and the trigger as eight uppercase hex digits,
        /// so a trigger of 255 becomes 000000FF.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // The port number is one-based, so EventID 0 gives keys such as port1eventaction;
            // EventID must be set before either device method runs.
            string prefix = "port" + ( m_EventID + 1).ToString();

            //Event action
            string key = prefix + "eventaction";
            // Only the three known actions write a key; any other value leaves the node's
            // eventaction entry as it was.
            switch ((EnumEventAction)m_EventAction)
            {
                case EnumEventAction.Change:
                    node[key].Text = "change";
                    break;
                case EnumEventAction.HtoL:
                    node[key].Text = "hightolow";
                    break;
                case EnumEventAction.LtoH:
                    node[key].Text = "lowtohigh";
                    break;
            }

            //Event trigger
            //written in hex
            node[prefix + "eventtrigger"].Text = m_EventTrigger.ToString("X8");

            return true;
        }
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string prefix = "port" + ( m_EventID + 1).ToString();

            //Event action
            string key = prefix + "eventaction";
            
            // Text matching none of the three words leaves m_EventAction unchanged, while the
            // trigger is parsed as hex with 0 as the fallback.
            if (node[key].Text == "change")
            {
                m_EventAction = (ushort)EnumEventAction.Change;
            }
            else if (node[key].Text == "hightolow")
            {
                m_EventAction = (ushort)EnumEventAction.HtoL;
            }
            else if (node[key].Text == "lowtohigh")
            {
                m_EventAction = (ushort)EnumEventAction.LtoH;
            }

            //read in hex
            m_EventTrigger = node[prefix + "eventtrigger"].GetUInt32InHex(0);

            m_IsDirty = true;
            return true;
        }
    }
}
