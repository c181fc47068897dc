/*
 * Describes the EKI-5626C switch model on top of the EKI5525 device class by overriding its
 * identity, port counts and feature flags. The type code, the name and the tree node are fixed
 * statics shared by every instance. The icon, panel picture and type form are built from embedded
 * resources on first request and then reused. FactoryMethod creates fresh instances of this model.
 * Each feature flag reads the firmware version from the inherited system info and returns true
 * only when that version is at or above the feature's minimum.
 */
using System;


namespace EKI5626C
{
	/// <summary>
	/// Summary description for DeviceEKI5626C.
	/// </summary>
	public class DeviceEKI5626C: EKI5525.DeviceEKI5525
	{
        #region "由EKI5620(V0.8)改过来"
        /// <summary>
        /// Returned by DeviceType as this model's type code. It is static, so every instance
        /// reports the same value.
        /// </summary>
        private static readonly UInt16 DEVICETYPE = 0x5626;
        private static readonly string DEVICETYPENAME = "EKI-5626C";
		/// <summary>
		/// Created once, when the class is first used, and labelled with the type name, so every
		/// instance returns this same node from TypeNode.
		/// </summary>
		private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        /// <summary>
        /// 节点图标
        /// </summary>
        private static System.Drawing.Bitmap m_NodeIcon = null;

        /// <summary>
        /// 面板图片
        /// </summary>
        private static System.Drawing.Bitmap m_PinPicture = null;

        /// <summary>
        /// Stays null until the first GetTypeForm call builds it; after that, every caller gets
        /// this one control.
        /// </summary>
        private static System.Windows.Forms.PictureBox m_TypeForm = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public DeviceEKI5626C():base()
		{
		
		}

        #region "属性定义"

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ushort DeviceType
		{
			get
			{
				return DEVICETYPE;
			}
		}

		/// <summary>
		/// 设备类型的文本形式	 
		/// </summary>
		public override string DeviceTypeName
		{
			get
			{
				return DEVICETYPENAME;
			}
		}			

		/// <summary>
		/// 实际支持的网口总数
		/// </summary>
		public override ushort EthRealAmount
		{
			get
			{
				return 16;
			}
		}
		
		/// <summary>
		///  物理网口数量
		/// </summary>
		public override ushort EthPortAmount
		{
			get
			{
				return 1;
			}
		}
		
		/// <summary>
		/// 串口数量
		/// </summary>
		public override ushort ComPortAmount
		{
			get
			{
				return 0;
			}
		}

        /// <summary>
        /// 组合口数量
        /// </summary>
        public override ushort ComboPortAmount
        {
            get
            {
                return 2;
            }
        }	

		
		/// <summary>
		/// 类型节点
		/// </summary>
		public override  System.Windows.Forms.TreeNode TypeNode
		{
			get
			{
				return m_TypeNode;
			}
		}

        /// <summary>
        /// 节点图标
        /// </summary>
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                if(m_NodeIcon == null)
                {
                    // The resource is looked up in the assembly of the runtime type, with that
                    // type's namespace put before the name, so a subclass in another namespace
                    // would look for its own copy.
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(),"images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        /// <summary>
        /// 面板图片
        /// </summary>
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if(m_PinPicture == null)
                {
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(),"images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

      

		#endregion

		/// <summary>
		/// 返回常规设备对象
		/// </summary>
		/// <returns></returns>
		public override ObdaTia.DeviceBase FactoryMethod()
		{		
			// Returns a new object with none of this one's instance state, while the static node
			// and pictures stay shared with it.
			return new DeviceEKI5626C();		
		}

		/// <summary>
		/// 返回指代本设备型号的特征窗体
		/// 注意返回的是同一个面板，如果调用者修改了面板的属性或添加子控件，及老窗体中的伴随进程，会引起问题
		/// </summary>
		/// <returns></returns>
		public override System.Windows.Forms.Control GetTypeForm()
		{
			if(m_TypeForm == null)
			{
				m_TypeForm = new System.Windows.Forms.PictureBox ();
				m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(),"images.EKI-5626C.jpg");
				m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
				// Zoom keeps the picture's aspect ratio, and these limits keep the box between 50
				// and 440 pixels on each side.
				m_TypeForm.MaximumSize = new System.Drawing.Size(440,440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return m_TypeForm ;
		}

        /// <summary>
        /// 支持LLDP, 需要固件1.2版本以上
        /// </summary>
        public override bool SupportLLDP
        {
            get
            {
                // Compares the major version first, then the minor, as numbers: firmware 1.2 or
                // 3.0 passes, 1.1 fails, and with no system info the result is false.
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 2)))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 支持EEE省电节能模式，需要固件1.2版本以上
        /// </summary>
        public override bool SupportEnergyEfficientEthernet
        {
            get
            {
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 2)))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 支持VIP口，需要固件1.9版本以上
        /// </summary>
        public override bool SupportVIPPort
        {
            get
            {
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 9)))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 支持环路检测，需要固件1.10版本以上
        /// </summary>
        public override bool SupportLoopDetect
        {
            get
            {
                // The minor version is compared numerically, so 1.10 passes while 1.9 fails, even
                // though "1.9" sorts after "1.10" as text.
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 10)))
                {
                    return true;
                }
                return false;
            }
        }

        public override bool SupportBC
        {
            get
            {
                // Uses the same 1.9 threshold as SupportVIPPort, so these two flags always agree.
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 9)))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 支持MQTT, 需要固件1.19版本以上
        /// </summary>
        public override bool SupportMqtt
        {
            get
            {
                // Any major version above 1 passes whatever its minor, so 2.0 is accepted even
                // though its minor is below 19.
                if (m_SysInfo != null && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 19)))
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

    }
}
