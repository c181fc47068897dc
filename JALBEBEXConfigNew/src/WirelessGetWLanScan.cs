/*
 * Runs a wireless scan for one band and maps each reported access point's MAC address to its
 * signal value. The constructor turns the band into the query payload, 1 for BAND_2GHz and 40 for
 * anything else, and GetQueryDataBlob writes it as one int. ParseDataBlob reads an AP count and
 * three reserved bytes, then one text record per AP, into a fresh WirelessApList that ScanTable
 * returns. ApFactor and ChannelFactor are plain holders whose buffer sizes match the
 * channel-factor reply records.
 */
using System;
using System.Collections.Generic;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// The Channel and Factor buffers are 4 and 12 bytes, the same widths
    /// WirelessGetWLanCahnnelFactor reads for each record.
    /// </summary>
    public class ApFactor
    {
        public byte[] Channel;
        public byte[] Factor;

        public ApFactor()
        {
            Channel = new byte[4];
            Factor = new byte[12];
        }
    }
    public class ChannelFactor
    {
        public byte ChannelCount;
        private byte[] Reserved;
        public ApFactor[] ApFactorList;

        public ChannelFactor()
        {
            Reserved = new byte[3];
            // The list holds one null entry until a caller fills it.
            ApFactorList = new ApFactor[1];
        }
    }

    public class WirelessGetWLanScan : ConfigDataBase
    {
        public class ApSignalInfo
        {
            public MACAddress MacAddr = new MACAddress();
            public byte Channel;
            public sbyte Signal;
        }

        public class WirelessApList
        {
            public byte ApListcount;
            public byte[] Reserved = new byte[3];

            public Dictionary<MACAddress, sbyte> SignalMap = new Dictionary<MACAddress, sbyte>();
        }

        private EnumWirelessBand m_band;
        private int m_fixed_data;

        private WirelessApList m_reply_data;

        /// <summary>
        /// Returns whatever the last parse produced. A reference taken before a parse keeps the old
        /// list, because ParseDataBlob assigns a new object.
        /// </summary>
        public WirelessApList ScanTable
        {
            get
            {
                if (m_reply_data == null)
                {
                   m_reply_data = new WirelessApList();
                }
                return m_reply_data;
            }
            set
            {
                m_reply_data = value;
            }
        }

        public WirelessGetWLanScan(EnumWirelessBand band)
        {
            m_band = band;
            m_fixed_data = m_band == EnumWirelessBand.BAND_2GHz ? 1 : 40;
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.WirelessxqScan; }
        }

        public override bool IsDirty
        {
            get { return true;}
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            try
            {
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);

                xmsStream.Serialize(m_fixed_data);

                int nResult = xmsStream.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)xmsStream.Current;
                base.GetQueryDataBlob(dataBuffer);
                return nResult;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return -1;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            return 0;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(data, offset);
                xmsStream.Seek(HEADER_SIZE);

                // Starting from a new list means no entries from an earlier scan survive.
                m_reply_data = new WirelessApList();
                m_reply_data.ApListcount = SelnoviaNetUtil.ntoh(xmsStream.Deserilize(m_reply_data.ApListcount));
                m_reply_data.Reserved = xmsStream.Deserilize(m_reply_data.Reserved);
                for (int i = 0; i < m_reply_data.ApListcount; i++)
                {
                    string _tmp_mac = "";
                    // Each record is read as an 18-wide MAC string, a 4-wide channel string and a
                    // 4-wide signal string, in that order. Text that fails to parse throws, and
                    // the method returns -1.
                    _tmp_mac = xmsStream.Deserilize(_tmp_mac, 18);
                    MACAddress _tmp_macAddress = MACAddress.Parse(_tmp_mac);
                    _tmp_mac = xmsStream.Deserilize(_tmp_mac, 4);
                    byte _channel = byte.Parse(_tmp_mac);
                    _tmp_mac = xmsStream.Deserilize(_tmp_mac, 4);
                    // The signal is parsed as a float using the current culture and then cast to
                    // sbyte, which drops the fraction toward zero, so "-45.7" becomes -45.
                    sbyte _signal = (sbyte)float.Parse(_tmp_mac);
                    // Add throws ArgumentException if a MAC is already in the map, which ends the
                    // parse with -1.
                    m_reply_data.SignalMap.Add(_tmp_macAddress, _signal);
                }
                
                base.ParseDataBlob(data, 0);
                base.OnDataUpdated(this);

                return xmsStream.Current;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return -1;
            }
        }
    }
}
