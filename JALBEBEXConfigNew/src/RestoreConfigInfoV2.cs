/*
 * Builds a restore-defaults update whose payload is the single Mode byte, sent under the
 * RestoreDefault command; IsDirty always reports true.
 */
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class RestoreConfigInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        byte m_Mode;
        public byte Mode { get { return m_Mode; } set { this.m_Mode = value; } }
        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get { return JALBEBEXConfigBase.COMMANDID.RestoreDefault; }
        }

        public override bool IsDirty
        {
            get { return true; }
            set { base.IsDirty = value; }
        }

        public RestoreConfigInfoV2()
            : base()
        {

        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelbeVex.SelfMarshalledStruct pkg = new SelbeVex.SelfMarshalledStruct(dataBuffer, SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER);

            pkg.Seek(0);

            pkg.Serialize(this.m_Mode);
            // One byte was written, so ExtraDataLength is 1 and the result is
            // SIZE_COMMAND_DATA_HEADER + 1. There is no try/catch here, so serializer exceptions
            // reach the caller.
            int ret_size = pkg.Current + SelbeVex.Constants.SIZE_COMMAND_DATA_HEADER;

            base.ExtraDataLength = (ushort)pkg.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return ret_size;
        }

    }
}
