/*
 * Describes one fibre gateway model by building on the DeviceEKI1222CE class and overriding only
 * its identity, port counts, images and network prefix. FactoryMethod creates each new instance
 * from an existing one. The tree node, icon, pin diagram and picture box are static, so every
 * instance shares one copy. The images are loaded from embedded resources the first time they are
 * asked for.
 */
using System;
using ObdaTia;
using System.Net.Sockets;
using System.Windows.Forms;
using EKI1222CE;

namespace EKI1222ISCA
{
    /// <summary>
    /// Regular设备类型的转换程序
    /// </summary>
    public class DeviceEKI1222ISCA : DeviceEKI1222CE
    {
        private static readonly UInt16 DEVICETYPE = 4674;//该设备类型用于向网络管理服务器注册 This device type is used to register with the network management server
        private static readonly string DEVICETYPENAME = "EKI-1222I-Fiber-A";
        private static System.Drawing.Bitmap m_NodeIcon;
        private static System.Drawing.Bitmap m_PinPicture = null;//"设备管脚图"图标Device pin diagram" icon
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);//Used in Net Visio
        private static PictureBox m_TypeForm=null;
        #region factoryMethod
        public DeviceEKI1222ISCA() { }
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }
        public override ushort EthRealAmount { get { return 0; } }
        public override UInt16 EthPortAmount { get { return 2; } }//以太网口个数 The number of ports in the network
        public override UInt16 LanPortAmount { get { return 2; } }//lan的端口个数 The lan's port count
        public override UInt16 ComPortAmount { get { return 2; } }//rs232的端口个数 The rs232 's port count
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The Bitmap(Type, string) constructor finds the name among the assembly's
                    // embedded resources, prefixed by that type's namespace, so a subclass in
                    // another namespace would look in a different place.
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");

                }
                return m_NodeIcon;
            }
        }
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)//If the corresponding bitmap is not loaded yet, load it from the embedded resources
                {
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1222ISCA();
        }
        public override System.Windows.Forms.Control GetTypeForm()
        {
            // Built once and then returned to every caller; because a Control has only one parent,
            // placing it in a second container moves it out of the first.
            if (m_TypeForm == null)//if no form available yet then provide a picture box
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-1222I-SC-A.jpg");
                // Zoom scales the picture to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel limits set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion
        /// <summary>
        /// The index is ignored: every index gets the LanPrefix from the base class.
        /// </summary>
        public override string GetNetPrefix(int index)
        {
            return this.LanPrefix;
        }
    }
}
