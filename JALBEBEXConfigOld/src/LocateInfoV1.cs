/*
 * Builds a locate message carrying a target, an LEDMode value, two 32-bit node id halves and a
 * time. Only the update direction has content. GetUpdateDataBlob writes the five fields in network
 * order after HEADER_SIZE. ParseDataBlob reads nothing past the base header.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class LocateInfoV1 : ConfigDataBase
    {
        private LEDMode m_LEDMode;
        private UInt32 m_LEDModeTime;
        /// <summary>
        /// Target and both node id halves start with every bit set, and are sent that way unless a
        /// setter changes them.
        /// </summary>
        private UInt16 m_Target = 0xFFFF;
        private UInt32 m_TargetNodeIdHigh = 0xFFFFFFFF;
        private UInt32 m_TargetNodeIdLow = 0xFFFFFFFF;

        public LocateInfoV1()
            : base()
        {
        }

        public ushort Target
        {
            get { return m_Target; }
            set
            {
                m_Target = value;
                m_IsDirty = true;
            }
        }

        public LEDMode Mode
        {
            get { return m_LEDMode; }
            set
            {
                m_LEDMode = value;
                m_IsDirty = true;
            }
        }

        public UInt32 TargetNodeIdHigh
        {
            get { return m_TargetNodeIdHigh; }
            set
            {
                m_TargetNodeIdHigh = value;
                m_IsDirty = true;
            }
        }

        public UInt32 TargetNodeIdLow
        {
            get { return m_TargetNodeIdLow; }
            set
            {
                m_TargetNodeIdLow = value;
                m_IsDirty = true;
            }
        }

        public UInt32 ModeTime
        {
            get { return m_LEDModeTime; }
            set
            {
                m_LEDModeTime = value;
                m_IsDirty = true;
            }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.LOCATEV1; }
        }

        /// <summary>
        /// The payload is 2 + 2 + 4 + 4 + 4 = 16 bytes, so ExtraDataLength becomes 16 and the
        /// method returns HEADER_SIZE + 16.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

            ss.Seek(0);
            ss.Serialize(SelnoviaNetUtil.hton(m_Target));
            // The mode is cast to UInt16 before hton, so it takes two bytes on the wire.
            ss.Serialize(SelnoviaNetUtil.hton((UInt16)m_LEDMode));
            ss.Serialize(SelnoviaNetUtil.hton(m_TargetNodeIdHigh));
            ss.Serialize(SelnoviaNetUtil.hton(m_TargetNodeIdLow));
            ss.Serialize(SelnoviaNetUtil.hton(m_LEDModeTime));

            int nextOffset = ss.Current + HEADER_SIZE;
            base.ExtraDataLength = (ushort)ss.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return nextOffset;
        }

        /// <summary>
        /// Unlike the other blocks, this method passes the offset on to the base parse. No field is
        /// read after the header, and OnDataUpdated is not raised.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);

            ss.Seek(base.ParseDataBlob(data, offset));

            return ss.Current;
        }
    }
}
