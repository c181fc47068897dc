/*
 * Queries per-channel factors for one wireless band and stores them in a dictionary from channel
 * to factor. The band given to the constructor picks one of two query command IDs, and the request
 * payload is a single int holding 1. The reply holds a channel count, three reserved bytes and
 * then one fixed-width text record per channel, which ParseDataBlob parses into numbers.
 * FactorTable returns that same dictionary, which every parse clears and refills.
 */
using System;
using System.Collections.Generic;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class WirelessGetWLanCahnnelFactor : ConfigDataBase
    {
        private EnumWirelessBand m_band;
        private int m_fixed_data = 1;
        private byte m_channel_count;
        private byte[] m_reserved = new byte[3];
        /// <summary>
        /// Created lazily by FactorTable or by ParseDataBlob. A caller holding the returned
        /// dictionary sees it cleared and refilled on each parse.
        /// </summary>
        private IDictionary<uint, ushort> m_factor_map;
        public IDictionary<uint, ushort> FactorTable
        {
            get
            {
                if (m_factor_map == null)
                {
                    m_factor_map = new Dictionary<uint, ushort>();
                }
                return m_factor_map;
            }
            set
            {
                m_factor_map = value;
            }
        }

        public WirelessGetWLanCahnnelFactor(EnumWirelessBand band)
        {
            m_band = band;
        }

        public override COMMANDID QueryCommandID
        {
            get
            {
                // Only BAND_2GHz selects WirelessChannelFavoriteFactors24. Every other band value
                // selects WirelessChannelFavoriteFactors5.
                if (m_band == EnumWirelessBand.BAND_2GHz)
                {
                    return COMMANDID.WirelessChannelFavoriteFactors24;
                }
                else
                {
                    return COMMANDID.WirelessChannelFavoriteFactors5;
                }
                
            }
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

                // This int is the whole request payload.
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

                m_channel_count = SelnoviaNetUtil.ntoh(xmsStream.Deserilize(m_channel_count));
                m_reserved = xmsStream.Deserilize(m_reserved);
                if (m_factor_map == null)
                {
                    m_factor_map = new Dictionary<uint, ushort>();
                }
                m_factor_map.Clear();
                // Each record is a channel string of width 4 followed by a factor string of width
                // 12, so a count of 2 reads two such pairs. Non-numeric text throws
                // FormatException, a factor above 65535 throws OverflowException, and a repeated
                // channel makes Add throw ArgumentException. Each of these returns -1 and leaves
                // the map partly filled.
                for (int i = 0; i < m_channel_count; i++)
                {
                    string _tmp = "";
                    _tmp = xmsStream.Deserilize(_tmp, 4);
                    string _tmp_fa = "";
                    _tmp_fa = xmsStream.Deserilize(_tmp_fa, 12);
                    m_factor_map.Add(uint.Parse(_tmp), ushort.Parse(_tmp_fa));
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
