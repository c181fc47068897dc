/*
 * Describes the EKI-1362 model by overriding members of DeviceEKI1322 with fixed values: type code
 * 4962, its display name, two Ethernet ports, two real Ethernet ports, two COM ports, no RVCOM
 * support and a TCP receive timeout of 3000. Images come from embedded resources on first request
 * and are cached in static fields, so every instance shares them. Network index 0 maps to the
 * Ethernet prefix and any other index to the WLAN prefix, and GetIndexFromNode turns tree-node
 * text back into an index.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using ObdaTia;
using EKI1322;

namespace EKI1362
{
    public class DeviceEKI1362 : DeviceEKI1322
    {
        private static readonly ushort DEVICETYPE = 4962;
        private static readonly String DEVICETYPENAME = "EKI-1362";
        /// <summary>
        /// One tree node shared by all instances, returned by TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm;

        /// <summary>
        /// Class constructor
        /// </summary>
        public DeviceEKI1362()
        {
           
        }

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override String DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 2; }
        }
        public override ushort EthPortAmount
        {
            get { return 2; }
        }
        public override ushort ComPortAmount
        {
            get { return 2; }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Created on first access and reused afterwards; the resource name is resolved
                    // relative to this type's namespace.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }


        public override Boolean SupportRVCOM
        {
            get { return false; }
        }

        public override UInt32 TcpRecvTimeout
        {
            get
            {
                return 3000;
            }
        }
        
        public override DeviceBase FactoryMethod()
        {
           // Returns a fresh instance, while the static images and type form stay shared.
           return new DeviceEKI1362(); 
        }


        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // A single PictureBox is built once and returned on every call. Zoom keeps the
                // image's aspect ratio within the 50 to 440 size limits.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1362.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        public override string GetNetPrefix(int index)
        {
            // Any index other than 0, including a negative one, yields the WLAN prefix.
            if (index == 0)
            {
                return EthPrefix;
            }
            else
            {
                return WlanPrefix;
            }
        }

        public override int GetNetAliasID(int index)
        {
            // Every network index gets alias 1.
            return 1;
        }

        public override int GetIndexFromNode(TreeNode node)
        {
            // override index parse
            char[] splitter = new char[] { ' ' };
            // The node text is expected to hold at least two space-separated words, and the second
            // one is parsed as the number.
            String[] words = node.Text.Split(splitter,
                                        StringSplitOptions.RemoveEmptyEntries);

            int rtnIndex = 0;
            if (!int.TryParse(words[1], out rtnIndex))
            {
                return 0;
            }
            // Text without the WLAN prefix is treated as a 1-based Ethernet number, so "X 2" gives
            // index 1. WLAN text keeps its number as is.
            if (node.Text.IndexOf(WlanPrefix) == -1)
            {
                return rtnIndex - 1;
            }
            return rtnIndex;
        }
    }
}
