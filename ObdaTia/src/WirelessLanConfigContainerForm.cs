/*
 * Shows wireless LAN basic and security settings in two pages of the inherited tab control. Each
 * page's sub-form is created the first time that page is selected and is given the shared
 * WirelessLanInfo and band. Reset, update and dirty calls go to whichever sub-forms exist and then
 * to the base container; validation checks only the sub-forms. Sub-forms receive the data object
 * only when they are created, so SetFormData should run before a wireless page is shown. The
 * language, layout and resource nodes are static, so all instances share them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;

namespace ObdaTia
{
	public class WirelessLanConfigContainerForm : SingleEthernetConfigContainerForm
	{
		#region data members
		protected JALBEBEXConfigNew.WirelessLanInfo m_WirelessLanInfo;			// wireless lan configuration data object
		protected int m_Band;													// band of the data object: 0 = 2.4 GHz, 1 = 5 GHz
		protected WirelessLanInfoConfigForm m_WlanBasicForm = null;			// WLAN basic configuration form
		protected WirelessLanSecurityConfigForm m_WlanSecurityForm = null;	// WLAN security configuration form
		/// <summary>
		/// Static, so setting any of these through the properties changes it for every instance of
		/// this form.
		/// </summary>
		private static SelnoviaDataNode m_LanguageDataNode;
		private static SelnoviaDataNode m_LayoutDataNode;
		private static SelnoviaDataNode m_ResourceDataNode;

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.TabPage tpWlanBasic;
		protected System.Windows.Forms.TabPage tpWlanSecurity;
		#endregion

		#region constructors and destructor
		/// <summary>
		/// Chains to the device constructor with a null device, which is later passed to each
		/// sub-form.
		/// </summary>
		public WirelessLanConfigContainerForm() : this((DeviceBase) null)
		{
		}

		public WirelessLanConfigContainerForm(DeviceBase device) : base(device)
		{
			InitializeComponent();

			LoadDataNode("SingleWlanConfigContainerForm");
		}
		#endregion

		#region public properties
		public override SelnoviaDataNode LanguageDataNode
		{
			get { return m_LanguageDataNode; }
			set { m_LanguageDataNode = value; }
		}

		public override SelnoviaDataNode LayoutDataNode
		{
			get { return m_LayoutDataNode; }
			set { m_LayoutDataNode = value; }
		}

		public override SelnoviaDataNode ResourceDataNode
		{
			get { return m_ResourceDataNode; }
			set { m_ResourceDataNode = value; }

		}
		#endregion

		#region public methods
		public override void OnResetFormData()
		{
			if(m_WlanBasicForm != null)
			{
				m_WlanBasicForm.OnResetFormData();
			}
			if(m_WlanSecurityForm != null)
			{
				m_WlanSecurityForm.OnResetFormData();
			}
			base.OnResetFormData();
		}

		public override void UpdateConfigData()
		{
			if(m_WlanBasicForm != null)
			{
				m_WlanBasicForm.UpdateConfigData();
			}
			if(m_WlanSecurityForm != null)
			{
				m_WlanSecurityForm.UpdateConfigData();
			}
			base.UpdateConfigData();
		}

		/// <summary>
		/// A sub-form that was never created counts as clean, so only pages the user has opened can
		/// make this true.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if(m_WlanBasicForm != null)
				{
					if(m_WlanBasicForm.IsDirty)
					{
						return true;
					}
				}
				if(m_WlanSecurityForm != null)
				{
					if(m_WlanSecurityForm.IsDirty)
					{
						return true;
					}
				}
				return base.IsDirty;
			}
		}

		/// <summary>
		/// A sub-form that was never created passes, and the base container's own validation is not
		/// consulted.
		/// </summary>
		public override bool CheckUserInputValidate()
		{
			return (m_WlanBasicForm == null || m_WlanBasicForm.CheckUserInputValidate())
				&& (m_WlanSecurityForm == null || m_WlanSecurityForm.CheckUserInputValidate());
		}

		/// <summary>
		/// The basic page is checked first, so when both pages are invalid the basic page is
		/// selected and focused.
		/// </summary>
		public override void FocusOnInvalidControl()
		{
			if (m_WlanBasicForm != null && !m_WlanBasicForm.CheckUserInputValidate())
			{
				tabControl1.SelectedTab = tpWlanBasic;
				m_WlanBasicForm.FocusOnInvalidControl();
			}
			else if (m_WlanSecurityForm != null && !m_WlanSecurityForm.CheckUserInputValidate())
			{
				tabControl1.SelectedTab = tpWlanSecurity;
				m_WlanSecurityForm.FocusOnInvalidControl();
			}
		}

		/// <summary>
		/// Running the tab handler directly creates the sub-form for the page already selected.
		/// Once a sub-form exists, a later call does not pass it the new data.
		/// </summary>
		public void SetFormData(WirelessLanInfo wirelessLanInfo, int index)
		{
			m_WirelessLanInfo = wirelessLanInfo;
			m_Band = index;

			tabControl1_SelectedIndexChanged(this, null);
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Creates a sub-form only while its field is null, so each page is built once. Pages this
		/// class does not own are left to the base handler.
		/// </summary>
		protected override void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tabControl1.SelectedTab == tpWlanBasic)
			{
				if(m_WlanBasicForm == null)
				{
					m_WlanBasicForm = new WirelessLanInfoConfigForm(m_Device);
					m_WlanBasicForm.SetFormData(m_WirelessLanInfo, m_Band);
					tpWlanBasic.Controls.Add(m_WlanBasicForm);
					// Sub-form edits reach this container through HandleFormDataChanged.
					m_WlanBasicForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
				}
			}
			else if(tabControl1.SelectedTab == tpWlanSecurity)
			{
				if(m_WlanSecurityForm == null)
				{
					m_WlanSecurityForm = new WirelessLanSecurityConfigForm(m_Device);
					m_WlanSecurityForm.SetFormData(m_WirelessLanInfo);
					tpWlanSecurity.Controls.Add(m_WlanSecurityForm);
					m_WlanSecurityForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
				}
			}
			else
			{
				base.tabControl1_SelectedIndexChanged(sender, e);
			}
		}
		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Adds both wireless pages to the inherited tabControl1, sizes it to 647 by 440, and
		/// attaches the selection handler that builds the sub-forms.
		/// </summary>
		private void InitializeComponent()
		{
			this.tpWlanBasic = new System.Windows.Forms.TabPage();
			this.tpWlanSecurity = new System.Windows.Forms.TabPage();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpWlanBasic);
			this.tabControl1.Controls.Add(this.tpWlanSecurity);
			this.tabControl1.Size = new System.Drawing.Size(647, 440);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tpWlanBasic
			// 
			this.tpWlanBasic.Location = new System.Drawing.Point(4, 22);
			this.tpWlanBasic.Name = "tpWlanBasic";
			this.tpWlanBasic.Size = new System.Drawing.Size(639, 414);
			this.tpWlanBasic.TabIndex = 1;
			this.tpWlanBasic.Text = "Wireless Basic";
			this.tpWlanBasic.UseVisualStyleBackColor = true;
			// 
			// tpWlanSecurity
			// 
			this.tpWlanSecurity.Location = new System.Drawing.Point(4, 22);
			this.tpWlanSecurity.Name = "tpWlanSecurity";
			this.tpWlanSecurity.Size = new System.Drawing.Size(639, 414);
			this.tpWlanSecurity.TabIndex = 2;
			this.tpWlanSecurity.Text = "Wireless Security";
			this.tpWlanSecurity.UseVisualStyleBackColor = true;
			// 
			// SingleWlanConfigContainerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.Name = "SingleWlanConfigContainerForm";
			this.Size = new System.Drawing.Size(647, 440);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
