/*
 * Sends the WirelessSetWifiUp update command with a header only and accepts a reply that has no
 * payload. Neither direction carries fields of its own. The request size is just HEADER_SIZE, and
 * parsing only runs the base header handling before notifying listeners.
 */
using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class WirelessSetWLanWifiUp : ConfigDataBase
    {
        public WirelessSetWLanWifiUp()
        {
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.WirelessSetWifiUp; }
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

                // With nothing written after Seek(0), ExtraDataLength becomes 0 and the returned
                // size equals HEADER_SIZE.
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
                // No payload is read, so the return value is the stream position just past the
                // header.
                xmsStream.Seek(HEADER_SIZE);
                base.ParseDataBlob(data, 0);
                // Listeners are notified even though the reply has no payload. An exception in the
                // base parsing skips this and returns -1.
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
