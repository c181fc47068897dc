/*
 * Sends three candidate channels for a band and reads back one channel byte from the reply. The
 * constructor fixes the count at 3 and stores the channels, with the band narrowed to a byte.
 * GetUpdateDataBlob writes band, count and the three channels in that order. ParseDataBlob stores
 * the reply byte, which BestChannel returns.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class WirelessSetWLanCahnnel : ConfigDataBase
    {
        private byte m_band;
        private byte m_count;
        private byte m_channel_1;
        private byte m_channel_2;
        private byte m_channel_3;
        private byte m_best_channel;

        public WirelessSetWLanCahnnel(byte ch1, byte ch2, byte ch3, EnumWirelessBand band)
        {
            // The count is always 3 because exactly three channel fields are written after it.
            m_count = 3;
            m_channel_1 = ch1;
            m_channel_2 = ch2;
            m_channel_3 = ch3;
            // The enum is narrowed to a byte, the form that Band exposes and the request
            // serializes.
            m_band = (byte)band;
        }

        public byte Band
        {
            get { return m_band; }
            set { m_band = value; }
        }

        public byte BestChannel
        {
            // Stays zero until a reply has been parsed.
            get { return m_best_channel; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.WirelessChannelNumber24; }
        }
        public override bool IsDirty
        {
            get { return true;}
            set { base.IsDirty = value; }
        }

        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            return 0;
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

                xmsStream.Seek(0);

                xmsStream.Serialize(m_band);
                xmsStream.Serialize(m_count);
                xmsStream.Serialize(m_channel_1);
                xmsStream.Serialize(m_channel_2);
                xmsStream.Serialize(m_channel_3);

                // If each byte field takes one byte, Current is 5, ExtraDataLength is 5 and the
                // return value is HEADER_SIZE + 5.
                int nResult = xmsStream.Current + HEADER_SIZE;
                this.ExtraDataLength = (ushort)xmsStream.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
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

        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                base.ParseDataBlob(data, 0);
                SelfMarshalledStruct xmsStream = new SelfMarshalledStruct(data, offset);
                xmsStream.Seek(HEADER_SIZE);

                m_best_channel = SelnoviaNetUtil.ntoh(xmsStream.Deserilize(m_best_channel));
                base.ParseDataBlob(data, 0);
                // Listeners are notified only after BestChannel holds its new value. An exception
                // before this returns -1 without notifying.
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
