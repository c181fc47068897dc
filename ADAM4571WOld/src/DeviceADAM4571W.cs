/*
 * Describes one wireless serial server model to the device framework: fixed port counts, type code
 * and name, and pictures loaded once and shared by every instance. InitConfigData adds a wireless
 * settings block to the shared config list and keeps an access point list outside that list.
 * GetEthPortForm builds and caches one container per Ethernet port with four captioned tabs.
 * GetEthPortFormTabPage matches a caption back to a wireless form, creating each form on first
 * request. The basic wireless form's refresh event runs a site survey query and hands the result
 * back to that form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SelbeVex;
using JALBEBEXConfigOld;
using JALBEBEXConfigBase;
using ObdaTia;
using SelviRo;

namespace ADAM4571WOld
{
	public class DeviceADAM4571W : DeviceBaseOld
	{	
		//
		#region private field
		//
		protected WirelessInfoV1	m_WirelessInfoV1;
		/// <summary>
		/// Never added to m_ConfigData, so only the site survey query fills it.
		/// </summary>
		protected AccessPointListInfoV1	m_WirelessAPListInfoV1;

		/// <summary>
		/// Indexed by Ethernet port index; a null slot means that tab's form has not been built
		/// yet.
		/// </summary>
		protected WirelessInfoConfigFormV1[]			m_WlanBasicFormV1;
		protected WirelessAuthenticationConfigFormV1[]	m_WlanAuthenticationFormV1;
		protected WirelessAdvancedConfigFormV1[]		m_WlanAdvancedFormV1;
		
		/// <summary>
		/// Static, so shared by all instances; LoadLanguage may overwrite them, and
		/// GetEthPortFormTabPage uses them as lookup keys.
		/// </summary>
		protected static string m_TabWlanBasicCaption = "WLAN Basic";
		protected static string m_TabWlanAuthenticationCaption = "WLAN Authentication";
		protected static string m_TabWlanAdvancedCaption = "WLAN Advanced";
		protected static SelnoviaDataNode m_WlanLanguageDataNode = null;
		//
		private const ushort DEVICETYPE		= 50545;
		private const string DEVICETYPENAME	= "ADAM-4571W";

		private static readonly ushort DEVICEGROUP	= 0;

		private static TreeNode m_TypeNode = new TreeNode("ADAM-4571W");	// 產品/機種分類階層顯示
		private static Bitmap m_NodeIcon		= null;						// TreeNode的代表Icon.Bitmap
		private static Bitmap m_PinPicture		= null;						// 6Pin附圖
		private static PictureBox m_TypeForm	= null;
		//
		#endregion

		//
		#region constructor
		//
		public DeviceADAM4571W()
		{
			// EthPortAmount returns 1 here, so each array has a single slot and any index other
			// than 0 throws.
			m_WlanBasicFormV1 = new WirelessInfoConfigFormV1[EthPortAmount];
			m_WlanAuthenticationFormV1 = new WirelessAuthenticationConfigFormV1[EthPortAmount];
			m_WlanAdvancedFormV1 = new WirelessAdvancedConfigFormV1[EthPortAmount];
		}		
		//
		#endregion

		//
		#region public property
		//
		public override ushort DeviceGroup
		{
			get
			{
				return DEVICEGROUP;
			}
		}
		public override ushort DeviceType
		{
			get
			{
				return DEVICETYPE;
			}
		}
		public override string DeviceTypeName
		{
			get
			{
				return DEVICETYPENAME;
			}
		}
		
		public override ushort LanPortAmount
		{
			get
			{
				return 0;
			}
		}
		public override ushort EthRealAmount
		{
			get
			{
				return 1;
			}
		}
		public override ushort EthPortAmount
		{
			get
			{
				return 1;
			}
		}
		public override ushort ComPortAmount
		{
			get
			{
				return 1;
			}
		}
		public override ushort FiberPortAmount
		{
			get
			{
				return 0;
			}
		}
		public override ushort SFPPortAmount
		{
			get
			{
				return 0;
			}
		}
		public override ushort ComboPortAmount
		{
			get
			{
				return 0;
			}
		}

		public override System.Windows.Forms.TreeNode TypeNode
		{
			get
			{
				return m_TypeNode;
			}
		}		
		public override System.Drawing.Bitmap NodeIcon
		{
			get
			{
				// Read once from an embedded resource beside this type, then cached for all
				// instances.
				if(m_NodeIcon == null)
					m_NodeIcon = new Bitmap(GetType(), "images.ADAM-457xW.ico");
				return m_NodeIcon;
			}
		}
		public override System.Drawing.Bitmap PinPicture
		{
			get
			{
				if(m_PinPicture == null)
				{
					m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		//
		#endregion

		//
		#region delegate methods
		//
		public override DeviceBase FactoryMethod()
		{
			return new DeviceADAM4571W();
		}		
		/// <summary>
		/// The only Ethernet port is the wireless one, so every index gets the wireless prefix.
		/// </summary>
		public override string GetNetPrefix(int index)
		{
			return WlanPrefix;
		}		
		//
		#endregion

		#region protected/private method
		//
		protected override void LoadLanguage()
		{
			base.LoadLanguage();

			m_WlanLanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseWLAN");
			// The current caption is passed as the fallback, so a missing translation keeps the
			// English default.
			m_TabWlanBasicCaption = m_WlanLanguageDataNode["TabWlanBasicCaption"].GetString(m_TabWlanBasicCaption);
			m_TabWlanAuthenticationCaption = m_WlanLanguageDataNode["TabWlanAuthenticationCaption"].GetString(m_TabWlanAuthenticationCaption);
			m_TabWlanAdvancedCaption = m_WlanLanguageDataNode["TabWlanAdvancedCaption"].GetString(m_TabWlanAdvancedCaption);
		}		
		//
		protected override void InitConfigData()
		{
			base.InitConfigData();

			// Wireless Config
			m_WirelessInfoV1 = new WirelessInfoV1();m_ConfigData.Add(m_WirelessInfoV1);
			// Kept out of m_ConfigData, unlike the wireless block above.
			m_WirelessAPListInfoV1 = new AccessPointListInfoV1();

			// m_EthInfoV1 is created by base.InitConfigData, so the base call must come first or
			// this line meets null.
			m_WirelessInfoV1.BuggyNetOrder = true;
			m_EthInfoV1.BuggyNetOrder = true;
		}		
		//
		#endregion
		
		#region protected/private method - Gateway Type form control event
		//
		//
		public override Control GetTypeForm()
		{
			// Built once and shared; Zoom keeps the picture's proportions while the size stays
			// between 50 and 440 pixels.
			if(m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(GetType(), "images.ADAM-4571W-B.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440, 440);
				m_TypeForm.MinimumSize = new Size(50, 50);
			}
			return m_TypeForm;
		}

		//
		// Get Pane Via Caption
		//
		public override ConfigDataBaseForm GetEthPortForm(int index)
		{
			// Callers get null while the form is locked and must handle it.
			if(FormLocked)
				return null;

			// A cached container is returned as is, so tabs are added only once per port.
			if(m_SingleEthPortForms[index] != null)
				return m_SingleEthPortForms[index];

			m_SingleEthPortForms[index] =
				new SingleEthernetConfigContainerForm(this);

			SingleEthernetConfigContainerForm form = m_SingleEthPortForms[index];
			form.AddTabPage(m_TabEthPortBasicCaption);
			form.AddTabPage(m_TabWlanBasicCaption);
			form.AddTabPage(m_TabWlanAuthenticationCaption);
			form.AddTabPage(m_TabWlanAdvancedCaption);

			// Called after all tabs are added.
			form.SetFormData(index);
			return form;
		}

		public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
		{	// Ethernet Port
			// Captions are compared by value against the same static strings used in AddTabPage.
			// Any other caption, such as the Ethernet basic tab, falls through to the base class.
			if(caption == m_TabWlanBasicCaption)
			{
				if(m_WlanBasicFormV1[index] == null)
				{
					m_WlanBasicFormV1[index] = new WirelessInfoConfigFormV1(this);
					m_WlanBasicFormV1[index].SetFormData(m_WirelessInfoV1, index);
					// Only the basic form listens for survey requests, and only that form receives
					// the survey result.
					m_WlanBasicFormV1[index].RefreshSiteSurvey += new NumericEventHandler(HandleRequestSiteSurvey);
					m_ConfigForms.Add(m_WlanBasicFormV1[index]);
				}
				return m_WlanBasicFormV1[index];
			}

			if(caption == m_TabWlanAuthenticationCaption)
			{
				if(m_WlanAuthenticationFormV1[index] == null)
				{
					m_WlanAuthenticationFormV1[index] = new WirelessAuthenticationConfigFormV1(this);
					m_WlanAuthenticationFormV1[index].SetFormData(m_WirelessInfoV1);
					m_ConfigForms.Add(m_WlanAuthenticationFormV1[index]);
				}
				return m_WlanAuthenticationFormV1[index];
			}

			if(caption == m_TabWlanAdvancedCaption)
			{
				if(m_WlanAdvancedFormV1[index] == null)
				{
					m_WlanAdvancedFormV1[index] = new WirelessAdvancedConfigFormV1(this);
					m_WlanAdvancedFormV1[index].SetFormData(m_WirelessInfoV1);
					m_ConfigForms.Add(m_WlanAdvancedFormV1[index]);
				}
				return m_WlanAdvancedFormV1[index];
			}

			return base.GetEthPortFormTabPage(caption, index);
		}
		//
		//
		//
		private void HandleRequestSiteSurvey(object sender, NumericEventArgs e)
		{	
			// The form is told only when the query returns true. e.NumericValue is used directly
			// as the port index, so only 0 is valid here.
			if(OnRequestQuery(m_WirelessAPListInfoV1, 10, -1))
			{	// Survey
				if(m_WlanBasicFormV1[e.NumericValue] != null)			
					m_WlanBasicFormV1[e.NumericValue].OnSiteSurveyListRefreshed(m_WirelessAPListInfoV1);
			}
		}
		//
		#endregion
	}
}
