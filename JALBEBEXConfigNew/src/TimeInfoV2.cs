/*
 * Holds a device's time settings (time zone, date and time fields, a daylight-saving flag with
 * begin and end month and day, and a time server name) and moves them between the fields and two
 * other forms: a byte blob for the SetTimeConf and GetTimeConf commands, and a SelnoviaDataNode
 * for settings import and export. GetUpdateDataBlob and ParseDataBlob read and write the same
 * field order, so a change to one needs the same change in the other. Property setters and
 * ImportDeviceSetting set the inherited m_IsDirty flag. ParseDataBlob fills the fields directly
 * without setting that flag, stamps m_LatestUpdate and raises OnDataUpdated.
 */
using System;
using System.Text;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class TimeInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        #region Properties

        private short m_TimeZone;
        private ushort m_Year;
        private ushort m_Month;
        private ushort m_Day;
        private ushort m_Hour;
        private ushort m_Minute;
        private ushort m_Second;
        /// <summary>
        /// Kept as a number rather than a bool so it can be written to and read from the blob and
        /// the data node like the other fields.
        /// </summary>
        private ushort m_EnableDayLightSaving;
        private ushort m_BeginDayLightSavingMonth;
        private ushort m_BeginDayLightSavingDay;
        private ushort m_EndDayLightSavingMonth;
        private ushort m_EndDayLightSavingDay;

       private string m_NtpServer;
       /// <summary>
       /// Starts as the construction time and changes only when ParseDataBlob succeeds, since
       /// LatestUpdate has no setter.
       /// </summary>
       private DateTime m_LatestUpdate = DateTime.Now;

        public short TimeZone
        {
            get { return m_TimeZone; }
            // Every setter marks the object dirty, even when the new value equals the old one.
            set { m_TimeZone = value; m_IsDirty = true; }
        }

        public ushort Year
        {
            get { return m_Year; }
            set { m_Year = value; m_IsDirty = true; }
        }

        public ushort Month
        {
            get { return m_Month; }
            set { m_Month = value; m_IsDirty = true; }
        }

        public ushort Day
        {
            get { return m_Day; }
            set { m_Day = value; m_IsDirty = true; }
        }

        public ushort Hour
        {
            get { return m_Hour; }
            set { m_Hour = value; m_IsDirty = true; }
        }

        public ushort Minute
        {
            get { return m_Minute; }
            set { m_Minute = value; m_IsDirty = true; }
        }

        public ushort Second
        {
            get { return m_Second; }
            set { m_Second = value; m_IsDirty = true; }
        }

        public bool EnableDayLightSaving
        {
            // Only the stored value 1 reads as true, so a value such as 2 from ImportDeviceSetting
            // reads as false here, yet ExportDeviceSetting still writes it out as "2".
            get { return m_EnableDayLightSaving == (ushort)1; }
            set
            {
                if (value)
                    m_EnableDayLightSaving = 1;
                else
                    m_EnableDayLightSaving = 0;
                m_IsDirty = true;
            }
        }

        public ushort BeginDayLightSavingMonth
        {
            get { return m_BeginDayLightSavingMonth; }
            set { m_BeginDayLightSavingMonth = value; m_IsDirty = true; }
        }

        public ushort BeginDayLightSavingDay
        {
            get { return m_BeginDayLightSavingDay; }
            set { m_BeginDayLightSavingDay = value; m_IsDirty = true; }
        }

        public ushort EndDayLightSavingMonth
        {
            get { return m_EndDayLightSavingMonth; }
            set { m_EndDayLightSavingMonth = value; m_IsDirty = true; }
        }

        public ushort EndDayLightSavingDay
        {
            get { return m_EndDayLightSavingDay; }
            set { m_EndDayLightSavingDay = value; m_IsDirty = true; }
        }

        public string NtpServer
        {
            get { return m_NtpServer; }
            set { m_NtpServer = value; m_IsDirty = true; }
        }

        public DateTime LatestUpdate
        {
            get { return m_LatestUpdate; }
        }
        #endregion

        #region CommandID

        /// <summary>
        /// Gets the query command ID.
        /// </summary>
        /// <value>The query command ID.</value>
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.GetTimeConf; }
        }

        /// <summary>
        /// Gets the command ID for update.
        /// </summary>
        /// <value>The update command ID.</value>
        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.SetTimeConf; }
        }
        #endregion

        #region Abstract Methods Implementation

        /// <summary>
        /// Gets the update data block.
        /// </summary>
        /// <param name="dataBuffer">The data buffer.</param>
        /// <param name="hashedPassword">The hashedPassword.</param>
        /// <returns></returns>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // The struct writes from HEADER_SIZE onward, so Current counts bytes of the body
                // only and the header area is left to the base call below.
                SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                ms.Seek(0);

                // Each field is converted with hton before it is written and with ntoh in
                // ParseDataBlob, in this exact order; reordering either list breaks the device
                // layout.
                ms.Serialize(SelnoviaNetUtil.hton(m_TimeZone));
                ms.Serialize(SelnoviaNetUtil.hton(m_Year));
                ms.Serialize(SelnoviaNetUtil.hton(m_Month));
                ms.Serialize(SelnoviaNetUtil.hton(m_Day));
                ms.Serialize(SelnoviaNetUtil.hton(m_Hour));
                ms.Serialize(SelnoviaNetUtil.hton(m_Minute));
                ms.Serialize(SelnoviaNetUtil.hton(m_Second));
                ms.Serialize(SelnoviaNetUtil.hton(m_EnableDayLightSaving));
                ms.Serialize(SelnoviaNetUtil.hton(m_BeginDayLightSavingMonth));
                ms.Serialize(SelnoviaNetUtil.hton(m_BeginDayLightSavingDay));
                ms.Serialize(SelnoviaNetUtil.hton(m_EndDayLightSavingMonth));
                ms.Serialize(SelnoviaNetUtil.hton(m_EndDayLightSavingDay));

                // A null server name is sent with length 0. The length is the string's character
                // count.
                int nNtpServerLen = 0;
                if (m_NtpServer != null) nNtpServerLen = m_NtpServer.Length;
                ms.Serialize(SelnoviaNetUtil.hton(nNtpServerLen));

                // The position of this slot is remembered so that it can be rewritten once the
                // string has been placed.
                int nStrLenAddress = ms.Current;
                int nAfterNtpServerLen = 0;
                // This placeholder reserves the slot, and the value is written again at
                // nStrLenAddress further down. ParseDataBlob skips that many bytes before reading
                // the server name.
                ms.Serialize(SelnoviaNetUtil.hton(nAfterNtpServerLen));

                int nAddrTmp = ms.Current;
                nAfterNtpServerLen = ms.Current - nAddrTmp;
                ms.Serialize(m_NtpServer);

                // Example: a body that ends at Current 40 gives a return value of 40 +
                // HEADER_SIZE, which is the whole message length in dataBuffer.
                int totalLength = ms.Current + HEADER_SIZE;
                // This is assigned before the base call, so the body length is already in place
                // when the base fills in the header.
                this.ExtraDataLength = (ushort)ms.Current;

                // The cursor moves back to the reserved slot and then stops there; nothing is
                // written after this step, so the end position was captured beforehand.
                ms.Seek(nStrLenAddress);
                ms.Serialize(SelnoviaNetUtil.hton(nAfterNtpServerLen));

                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                return totalLength;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, this.ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Parse the data block after header.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                // The struct starts at 0 here, not at offset. The base parse of the header gives
                // the position where the time fields begin.
                SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
                ms.Seek(base.ParseDataBlob(data, 0));

                m_TimeZone = SelnoviaNetUtil.ntoh(ms.Deserilize(m_TimeZone));
                m_Year = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Year));
                m_Month = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Month));
                m_Day = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Day));
                m_Hour = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Hour));
                m_Minute = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Minute));
                m_Second = SelnoviaNetUtil.ntoh(ms.Deserilize(m_Second));
                m_EnableDayLightSaving = SelnoviaNetUtil.ntoh(ms.Deserilize(m_EnableDayLightSaving));
                m_BeginDayLightSavingMonth = SelnoviaNetUtil.ntoh(ms.Deserilize(m_BeginDayLightSavingMonth));
                m_BeginDayLightSavingDay = SelnoviaNetUtil.ntoh(ms.Deserilize(m_BeginDayLightSavingDay));
                m_EndDayLightSavingMonth = SelnoviaNetUtil.ntoh(ms.Deserilize(m_EndDayLightSavingMonth));
                m_EndDayLightSavingDay = SelnoviaNetUtil.ntoh(ms.Deserilize(m_EndDayLightSavingDay));

                int nNtpServerLen = 0;
                // The length is read first, but the string itself is read only after the skip
                // value that follows it.
                nNtpServerLen = SelnoviaNetUtil.ntoh(ms.Deserilize(nNtpServerLen));

                int nAfterNtpServerLen = 0;
                nAfterNtpServerLen = SelnoviaNetUtil.ntoh(ms.Deserilize(nAfterNtpServerLen));

                // The skip count is read from the data. Zero means the name follows at once, and a
                // larger value jumps over that many bytes.
                int pGotoAddress = ms.Current + nAfterNtpServerLen;

                ms.Seek(pGotoAddress);
                // nNtpServerLen comes straight from the data, so a length larger than the
                // remaining bytes ends in the catch blocks and returns -1.
                m_NtpServer = ms.Deserilize(m_NtpServer, nNtpServerLen);
                m_LatestUpdate = DateTime.Now;
                // Listeners are told only after every field, including the timestamp, has been
                // replaced. Since m_IsDirty is not set, parsed values do not count as pending
                // changes.
                OnDataUpdated(this);
                // The returned position is absolute within data, because the struct was opened at
                // 0.
                return ms.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, this.ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, this.ToString());
                return -1;
            }

        }

        /// <summary>
        /// Writes every field as plain text under fixed keys. The daylight flag goes out as its raw
        /// number, and a null server name is written as null text.
        /// </summary>
        public override bool ExportDeviceSetting(SelbeVex.SelnoviaDataNode node)
        {
            node["timezone"].Text = m_TimeZone.ToString();
            node["timeyear"].Text = m_Year.ToString();
            node["timemonth"].Text = m_Month.ToString();
            node["timeday"].Text = m_Day.ToString();
            node["timehour"].Text = m_Hour.ToString();
            node["timemin"].Text = m_Minute.ToString();
            node["timesec"].Text = m_Second.ToString();
            node["timelight"].Text = m_EnableDayLightSaving.ToString();
            node["timebemon"].Text = m_BeginDayLightSavingMonth.ToString();
            node["timebeday"].Text = m_BeginDayLightSavingDay.ToString();
            node["timeendmon"].Text = m_EndDayLightSavingMonth.ToString();
            node["timeendday"].Text = m_EndDayLightSavingDay.ToString();
            node["timesrv"].Text = m_NtpServer;

            return true;
        }

        /// <summary>
        /// Each key is read with 0, or an empty string for the server, as the fallback argument.
        /// The fields are set directly instead of through the setters, and the object is then
        /// marked dirty once.
        /// </summary>
        public override bool ImportDeviceSetting(SelbeVex.SelnoviaDataNode node)
        {
            m_TimeZone = node["timezone"].GetInt16(0);
            m_Year = node["timeyear"].GetUInt16(0);
            m_Month = node["timemonth"].GetUInt16(0);
            m_Day = node["timeday"].GetUInt16(0);
            m_Hour = node["timehour"].GetUInt16(0);
            m_Minute = node["timemin"].GetUInt16(0);
            m_Second = node["timesec"].GetUInt16(0);
            // The raw number is stored without being limited to 0 or 1, so it is written back
            // unchanged by export and by GetUpdateDataBlob.
            m_EnableDayLightSaving = node["timelight"].GetUInt16(0);
            m_BeginDayLightSavingMonth = node["timebemon"].GetUInt16(0);
            m_BeginDayLightSavingDay = node["timebeday"].GetUInt16(0);
            m_EndDayLightSavingMonth = node["timeendmon"].GetUInt16(0);
            m_EndDayLightSavingDay = node["timeendday"].GetUInt16(0);
            m_NtpServer = node["timesrv"].GetString(string.Empty);

            m_IsDirty = true;

            // Always returns true; nothing is checked for range, for example Month 13 or Hour 25
            // is accepted and later sent in the blob as given.
            return true;
        }
        #endregion
    }
}
