/*
 * Groups four per-port event entries and passes each configuration operation to them in array
 * order: node export and import, building the update blob and parsing the query blob. Results are
 * combined with a non-short-circuit AND, so one failing entry makes the call return false while
 * the later entries still run. The blob methods share one SelfMarshalledStruct cursor across the
 * entries, so each entry reads or writes where the previous one stopped.
 */
namespace JALBEBEXConfigNew
{
    using System;
    using SelbeVex;
    using JALBEBEXConfigBase;

    public class PortEventInfoV2 : ConfigDataBase
    {
        private SinglePortEventInfoV2[] m_EventInfos;
        public const int MaxEventAmount = 4;
        private uint m_ComPortAmount;

        /// <summary>
        /// Stores the port count as given; the entry array always holds four default entries, the
        /// same count as MaxEventAmount, whatever the amount.
        /// </summary>
        public PortEventInfoV2(uint amount)
        {
            this.m_ComPortAmount = amount;
            this.m_EventInfos = new SinglePortEventInfoV2[4];
            for (int i = 0; i < 4; i++)
            {
                this.m_EventInfos[i] = new SinglePortEventInfoV2();
            }
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool flag = true;
            foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
            {
                flag &= vv.ExportDeviceSetting(node);
            }
            return flag;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool flag = true;
            int num = 0;
            foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
            {
                // Each entry gets its own child node named from its ToString with dots turned into
                // underscores plus its array index, e.g. a text "a.b" at index 2 gives key "a_b2";
                // ImportPortSetting builds the same keys, so the two must stay in step.
                flag &= vv.ExportPortSetting(node[vv.ToString().Replace('.', '_') + num.ToString()]);
                num++;
            }
            return flag;
        }

        /// <summary>
        /// Entries are written one after another into the struct built over dataBuffer with 0x38
        /// passed in; the return adds 0x38 to the struct's final position, while ExtraDataLength
        /// holds just that position, and it is assigned before base.GetUpdateDataBlob runs so that
        /// call sees the new value.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, 0x38);
            dataStruct.Seek(0);
            foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
            {
                vv.GetUpdateDataBlob(dataStruct);
            }
            int count = dataStruct.Current + 0x38;
            base.ExtraDataLength = (ushort) dataStruct.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return count;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool flag = true;
            foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
            {
                flag &= vv.ImportDeviceSetting(node);
            }
            return flag;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool flag = true;
            int num = 0;
            foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
            {
                flag &= vv.ImportPortSetting(node[vv.ToString().Replace('.', '_') + num.ToString()]);
                num++;
            }
            return flag;
        }

        /// <summary>
        /// The base parse returns the position where entry data starts, and each entry then reads
        /// in order with its index. Any exception is logged and swallowed, so OnDataUpdated still
        /// fires and the return is wherever reading stopped.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
            try
            {
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                int index = 0;
                foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
                {
                    vv.ParseDataBlob(index++, dataStruct, data);
                }
            }
            catch (Exception exception)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, exception.Source + ":" + exception.Message, base.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Error, exception.StackTrace);
            }
            base.OnDataUpdated(this);
            return dataStruct.Current;
        }

        public SinglePortEventInfoV2[] BaseInfo
        {
            get
            {
                return this.m_EventInfos;
            }
        }

        public uint ComPortAmount
        {
            get
            {
                return this.m_ComPortAmount;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get
            {
                return COMMANDID.GETEVENTCONF;
            }
        }

        public override COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.SETEVENTCONF;
            }
        }

        /// <summary>
        /// True as soon as any entry reports changes; false only when none is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortEventInfoV2 vv in this.m_EventInfos)
                {
                    if (vv.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
