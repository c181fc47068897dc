using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Port Vcom Info 2.00
    /// </summary>
    public class PortVComInfoV2 : ConfigDataBase
    {
        #region MemberValueDefination

        // virtual com information;
        private SinglePortVComInfoV2[] m_VComInfos;

        // Com port amount
        private uint m_ComPortAmount;

        // Flag indicate if allowed to disable host idle timeout.
        private bool m_AllowDisableHostIdleTimeout = true;
		
        // Flag indicate if allowed to disable response timeout.
        private bool m_AllowDisableResponseTimeout = true;

        // Flag indicate if allowed to disable frame break
        private bool m_AllowDisableFrameBreak = true;

        // Flag indicate if the frame break is not greater than response timeout
        private bool m_FrameBreakNotExceedResponseTimeout = true;

        #endregion

        #region ConstructorAndDestructor

        /// <summary>
		/// Constructor
        /// </summary>
        public PortVComInfoV2(uint amount)
        {
            m_ComPortAmount = amount;

            m_VComInfos = new SinglePortVComInfoV2[m_ComPortAmount];

            for (int i = 0; i < m_ComPortAmount; ++i)
            {
                m_VComInfos[i] = new SinglePortVComInfoV2();
            }
        }
        
        #endregion

        #region PublicExternalMethods

        /// <summary>
		/// The Array of VCOM Infomation
        /// </summary>
        public SinglePortVComInfoV2[] VComInfos
        {
            get
            {
                return m_VComInfos;
            }
        }

        /// <summary>
        /// The Com port amount
        /// </summary>
        public uint ComPortAmount
        {
            get
            {
                return m_ComPortAmount;
            }
        }

        /// <summary>
        /// Flag indicate if allowed to disable host idle timeout.
        /// </summary>
        public bool AllowDisableHostIdleTimeout
        {
            set
            {
                m_AllowDisableHostIdleTimeout = value;
            }

            get
            {
                return m_AllowDisableHostIdleTimeout;
            }
        }

        /// <summary>
        /// Flag indicate if allowed to disable response timeout.
        /// </summary>
        public bool AllowDisableResponseTimeout
        {
            set
            {
                m_AllowDisableResponseTimeout = value;
            }
            get
            {
                return m_AllowDisableResponseTimeout;
            }
        }

        /// <summary>
        /// Flag indicate if allowed to disable frame break
        /// </summary>
        public bool AllowDisableFrameBreak
        {
            set
            {
                m_AllowDisableFrameBreak = value;
            }
            get
            {
                return m_AllowDisableFrameBreak;
            }
        }

        /// <summary>
        /// Flag indicate if the frame break is not greater than response timeout
        /// </summary>
        public bool FrameBreakNotExceedResponseTimeout
        {
            get
            {
                return m_FrameBreakNotExceedResponseTimeout;
            }

            set
            {
                m_FrameBreakNotExceedResponseTimeout = value;
            }
        }

        #region HostIdleTimeout
        
        // Max host idle timeout.
        private ushort m_MaxHostIdleTimeout = 65535;

        /// <summary>
        /// Max host idle timeout..
        /// </summary>
        public ushort MaxHostIdleTimeout
        {
            get
            {
                return m_MaxHostIdleTimeout;
            }
            set
            {
                m_MaxHostIdleTimeout = value;
            }
        }

        // Min host idle timeout.
        private ushort m_MinHostIdleTimeout = 1;

        /// <summary>
        /// Min host idle timeout.
        /// </summary>
        public ushort MinHostIdleTimeout
        {
            get
            {
                return m_MinHostIdleTimeout;
            }
            set
            {
                m_MinHostIdleTimeout = value;
            }
        }
        
        #endregion

        #region ResponseTimeout

        // Max response timeout.
        private ushort m_MaxResponseTimeout = 65535;

        /// <summary>
        /// Max response timeout.
        /// </summary>
        public ushort MaxResponseTimeout
        {
            get
            {
                return m_MaxResponseTimeout;
            }
            set
            {
                m_MaxResponseTimeout = value;
            }
        }

        // Min response timeout.
        private ushort m_MinResponseTimeout = 100;

        /// <summary>
        /// Min response timeout.
        /// </summary>
        public ushort MinResponseTimeout
        {
            get
            {
                return m_MinResponseTimeout;
            }
            set
            {
                m_MinResponseTimeout = value;
            }
        }

        #endregion

        #region FrameBreak

        // Max frame break.
        private ushort m_MaxFrameBreak = 65535;

        /// <summary>
        /// Max frame break.
        /// </summary>
        public ushort MaxFrameBreak
        {
            get
            {
                return m_MaxFrameBreak;
            }
            set
            {
                m_MaxFrameBreak = value;
            }
        }

        // Min frame break.
        private ushort m_MinFrameBreak = 10;

        /// <summary>
        /// Min frame break.
        /// </summary>
        public ushort MinFrameBreak
        {
            get
            {
                return m_MinFrameBreak;
            }
            set
            {
                m_MinFrameBreak = value;
            }
        }

        #endregion

        #region PackSize

        // Max pack size.
        private ushort m_MaxPackSize = 1024;

        /// <summary>
        /// Max pack size.
        /// </summary>
        public ushort MaxPackSize
        {
            get
            {
                return m_MaxPackSize;
            }
            set
            {
                m_MaxPackSize = value;
            }
        }

        // Min pack size.
        private ushort m_MinPackSize = 1;

        /// <summary>
        /// Min pack size.
        /// </summary>
        public ushort MinPackSize
        {
            get
            {
                return m_MinPackSize;
            }
            set
            {
                m_MinPackSize = value;
            }
        }

        #endregion

        #region PackInterval

        // Max pack interval.
        private ushort m_MaxPackInterval = 60000;

        /// <summary>
        /// Max pack interval.
        /// </summary>
        public ushort MaxPackInterval
        {
            get
            {
                return m_MaxPackInterval;
            }
            set
            {
                m_MaxPackInterval = value;
            }
        }

        // Min pack interval.
        private ushort m_MinPackInterval = 1;

        /// <summary>
        /// Min pack interval.
        /// </summary>
        public ushort MinPackInterval
        {
            get
            {
                return m_MinPackInterval;
            }
            set
            {
                m_MinPackInterval = value;
            }
        }
        
        #endregion

        #endregion

        #region PublicInternalMethods

        /// <summary>
        /// Get the QueryCommandID
        /// </summary>
        public override COMMANDID QueryCommandID
        {
            get
            {
                return COMMANDID.GETVCOMMODE;
            }
        }

        /// <summary>
        /// Get the UpdateCommandID
        /// </summary>
        public override COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.SETVCOMMODE;
            }
        }


        /// <summary>
        /// Indicate whether any port data is dirty.
        /// </summary>
        /// <returns></returns>
        public override bool IsDirty
        {
            get
            {
                foreach (SinglePortVComInfoV2 v in m_VComInfos)
                {
                    if (v.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region OverridedMethods

        /// <summary>
        /// Get the data blob.
        /// </summary>
        /// <returns></returns>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
                SelfMarshalledStruct marshal = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                marshal.Seek(0);

                foreach (SinglePortVComInfoV2 v in m_VComInfos)
                {
                    v.GetUpdateDataBlob(marshal);
                }

                int returnSize = marshal.Current + HEADER_SIZE;

            ExtraDataLength = (ushort) marshal.Current;

            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                return returnSize;
        }

        /// <summary>
        /// Parse the blob of data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct marshal = new SelfMarshalledStruct(data, 0);

            try
            {
                marshal.Seek(base.ParseDataBlob(data, 0));

                int index = 0;
                
                foreach (SinglePortVComInfoV2 v in m_VComInfos)
                {
                    v.ParseDataBlob(index++, marshal, data);
                }
            }
            catch (Exception exp)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, exp.Source + ":" +
                                                             exp.Message, this.ToString());
                SelnoviaLog.WriteLog(MsgLevel.Warning, exp.StackTrace);
            }
            
            OnDataUpdated(this);
            return marshal.Current;
        }

        /// <summary>
        /// Set all ports the same as the sample data
        /// </summary>
        public bool SetAllPorts(SinglePortVComInfoV2 sampleData)
        {
           bool ok = true;

           foreach (SinglePortVComInfoV2 v in m_VComInfos)
           {
               ok &= v.SetAs(sampleData);
           }

            return ok;
        }

        /// <summary>
        /// Export port setting
        /// </summary>
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;
            int i = 0;

            foreach (SinglePortVComInfoV2 v in m_VComInfos)
            {
                result &= v.ExportPortSetting(node[v.ToString().Replace('.', '_') + i]);
                ++i;
            }

            return result;
        }

        /// <summary>
        /// Import port setting
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            bool result = true;

            int i = 0;
            
            foreach (SinglePortVComInfoV2 v in m_VComInfos)
            {
                result &= v.ImportPortSetting(node[v.ToString().Replace('.', '_') + i]);
                ++i;
            }

            return result;
        }

        /// <summary>
        /// Export device setting
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;

            foreach (SinglePortVComInfoV2 v in m_VComInfos)
            {
                result &= v.ExportDeviceSetting(node);
            }

            return result;
        }

        /// <summary>
        /// Import device setting
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            bool result = true;

            foreach (SinglePortVComInfoV2 v in m_VComInfos)
            {
                result &= v.ImportDeviceSetting(node);
            }

            return result;
        }
        #endregion
    }
}
