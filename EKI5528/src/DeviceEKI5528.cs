/*
 * Defines the EKI-5528 model by inheriting DeviceEKI5526 and overriding its type code, name, port
 * counts, tree node and pictures. The tree node and the pictures are static, so every instance
 * shares one copy. Each picture loads from an embedded resource on its first get.
 */
using System;
using ObdaTia;
using EKI5526;
using System.Windows.Forms;
using System.Drawing;			//bitmap需要

namespace EKI5528
{
	public class DeviceEKI5528 : DeviceEKI5526
	{
		#region 宣告相關變數及函數
		public DeviceEKI5528()
		{
		}
		//宣告Device Type 及 Device Name
		private static readonly UInt16 DEVICETYPE = 0x5528;
		private static readonly string DEVICETYPENAME = "EKI-5528";

		//宣告X-Tree上的型號
		private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
		//設備內容
		public override ushort DeviceType { get { return DEVICETYPE; } }
		public override string DeviceTypeName { get { return DEVICETYPENAME; } }
		public override ushort EthRealAmount { get { return 8; } }
		public override ushort EthPortAmount { get { return 1; } }
		public override ushort ComPortAmount { get { return 0; } }
		public override TreeNode TypeNode { get { return m_TypeNode; } }
		#endregion
		//web用圖檔
		private static Bitmap m_NodeIcon;			//設備圖檔
		private static Bitmap m_PinPicture;			//Pin_Layout圖檔
		private static PictureBox m_TypeForm;		//型錄圖檔
		public override System.Drawing.Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null)
				{
					// Passing this.GetType() makes the resource name resolve under the runtime
					// type's namespace and assembly.
					m_NodeIcon = new Bitmap(this.GetType(), @"images.EKI.ico");
				}
				return m_NodeIcon;
			}
		}
		public override System.Drawing.Bitmap PinPicture
		{
			get
			{
				if (m_PinPicture == null)
				{
					m_PinPicture = new Bitmap(this.GetType(), @"images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		/// <summary>
		/// 工廠方法，用來產生實例
		/// </summary>
		/// <returns>產生的device實例</returns>				
		public override DeviceBase FactoryMethod()
		{
			// Returns a new object rather than this, so each device gets its own instance while
			// the static pictures stay shared.
			return new DeviceEKI5528();
		}
		/// <summary>
		/// 製作型錄所需的Form圖片
		/// </summary>
		/// <returns>型錄所需的Form圖片</returns>
		public override Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), @"images.EKI-5528I-AE.jpg");
				// Zoom keeps the image's aspect ratio inside a box capped at 440 by 440 and held
				// to at least 50 by 50.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return m_TypeForm;
		}
	}
}
