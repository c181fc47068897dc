/*
 * Wireless LAN container that adds basic, authentication and advanced wireless tabs to the
 * inherited network container, while keeping the inherited settings form in m_EthBasicFormV1. Each
 * tab's form is created the first time its tab is selected, bound to the stored WirelessInfoV1 and
 * hooked to the change handler. Reset, write-back and dirty checks visit every form that exists.
 * Site survey requests from the basic form are raised again as RequestSiteSurvey, and the
 * resulting access point list is passed back down to that form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;
using JALBEBEXConfigOld;
using SelbeVex;

namespace SelviRo
{
	/// <summary>
	/// Displays the wireless LAN config info for a single port JALBEBEX device.  Certain info is shown while
	/// the device is in transition, such as while the device restarts after programming.
	/// </summary>
	public class SingleWlanConfigContainerFormV1 : SingleEthernetConfigContainerFormV1
	{
		/// <summary>
		/// Raised with the port index when the basic wireless form asks for a new access point
		/// scan.
		/// </summary>
		public event NumericEventHandler RequestSiteSurvey;

		private WirelessInfoV1 m_WirelessInfo;
		private WirelessInfoConfigFormV1 m_WlanBasicForm;
		private WirelessAuthenticationConfigFormV1 m_WlanAuthenticationForm;
		private WirelessAdvancedConfigFormV1 m_WlanAdvancedForm;
		private System.ComponentModel.IContainer components;

		protected TabPage tpWlanBasic;
		protected TabPage tpWlanAuthentication;
		protected TabPage tpWlanAdvanced;

		public SingleWlanConfigContainerFormV1() : this(null)
		{
		}

		public SingleWlanConfigContainerFormV1(DeviceBase device) : base(device)
		{
			InitializeComponent();
		}

		public override void OnResetFormData()
		{
			if (m_WlanBasicForm != null)
				m_WlanBasicForm.OnResetFormData();

			if (m_WlanAuthenticationForm != null)
				m_WlanAuthenticationForm.OnResetFormData();

			if (m_WlanAdvancedForm != null)
				m_WlanAdvancedForm.OnResetFormData();

            if (m_EthBasicFormV1 != null)
                m_EthBasicFormV1.OnResetFormData();
		}
		public override void UpdateConfigData()
		{
			if (m_WlanBasicForm != null)
				m_WlanBasicForm.UpdateConfigData();

			if (m_WlanAuthenticationForm != null)
				m_WlanAuthenticationForm.UpdateConfigData();

			if (m_WlanAdvancedForm != null)
				m_WlanAdvancedForm.UpdateConfigData();

            if (m_EthBasicFormV1 != null)
                m_EthBasicFormV1.UpdateConfigData();
		}
		public override bool IsDirty
		{
			get
			{
				if (m_WlanBasicForm != null && m_WlanBasicForm.IsDirty)
					return true;

				if (m_WlanAuthenticationForm != null && m_WlanAuthenticationForm.IsDirty)
					return true;

				if (m_WlanAdvancedForm != null && m_WlanAdvancedForm.IsDirty)
					return true;

				if (m_EthBasicFormV1 != null && m_EthBasicFormV1.IsDirty)
					return true;

				return false;
			}
		}

		/// <summary>
		/// The wireless info must be stored before the tab hook runs, because each newly created
		/// tab form is bound to m_WirelessInfo. The hook then builds the form for whichever tab is
		/// currently selected.
		/// </summary>
		public void SetFormData(WirelessInfoV1 wirelessInfoV1)
		{
			m_WirelessInfo = wirelessInfoV1;
			OnResetFormData();
			SubscribeConfigDataChange(m_WirelessInfo);
			tabControl1_SelectedIndexChanged(null, EventArgs.Empty);
		}


		/// <summary>
		/// The number carried by e is dropped; listeners always receive m_PortIndex.
		/// </summary>
		protected void HandleRequestSiteSurvey(object sender, NumericEventArgs e)
		{
			if (RequestSiteSurvey != null)
			{
				RequestSiteSurvey(this, new NumericEventArgs(m_PortIndex));
			}
		}

		/// <summary>
		/// Update WLAN access point list in Form
		/// </summary>
		/// <param name="ApListInfo"></param>
		public void OnSiteSurveyListRefreshed(AccessPointListInfoV1 ApListInfo)
		{
			// Expects the basic tab's form to exist, and it is created only when that tab has been
			// selected.
			m_WlanBasicForm.OnSiteSurveyListRefreshed(ApListInfo);
		}

		protected override void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabControl1.SelectedTab == tpWlanBasic)
			{
				if (m_WlanBasicForm == null)
				{
					m_WlanBasicForm = new WirelessInfoConfigFormV1(m_Device);
					// Each form is built once and later selections of its tab reuse it; the basic
					// form is bound with 0 as its second argument, whatever the container's port
					// index is.
					m_WlanBasicForm.SetFormData(m_WirelessInfo, 0);
					tpWlanBasic.Controls.Add(m_WlanBasicForm);
					m_WlanBasicForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
					m_WlanBasicForm.RefreshSiteSurvey += new NumericEventHandler(HandleRequestSiteSurvey);
				}
			}
			if (tabControl1.SelectedTab == tpWlanAuthentication)
			{
				if (m_WlanAuthenticationForm == null)
				{
					m_WlanAuthenticationForm = new WirelessAuthenticationConfigFormV1(m_Device);
					m_WlanAuthenticationForm.SetFormData(m_WirelessInfo);
					tpWlanAuthentication.Controls.Add(m_WlanAuthenticationForm);
					m_WlanAuthenticationForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
				}
			}
			if (tabControl1.SelectedTab == tpWlanAdvanced)
			{
				if (m_WlanAdvancedForm == null)
				{
					m_WlanAdvancedForm = new WirelessAdvancedConfigFormV1(m_Device);
					m_WlanAdvancedForm.SetFormData(m_WirelessInfo);
					tpWlanAdvanced.Controls.Add(m_WlanAdvancedForm);
					m_WlanAdvancedForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the three wireless tab pages. Each page is moved to index 0 in turn (advanced,
		/// then authentication, then basic), so the final order is basic, authentication, advanced,
		/// ahead of the pages already in tabControl1.
		/// </summary>
		private void InitializeComponent()
		{
			this.tpWlanBasic = new System.Windows.Forms.TabPage();
			this.tpWlanAuthentication = new System.Windows.Forms.TabPage();
			this.tpWlanAdvanced = new System.Windows.Forms.TabPage();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpWlanBasic);
			this.tabControl1.Controls.Add(this.tpWlanAuthentication);
			this.tabControl1.Controls.Add(this.tpWlanAdvanced);
			this.tabControl1.Controls.SetChildIndex(this.tpWlanAdvanced, 0);
			this.tabControl1.Controls.SetChildIndex(this.tpWlanAuthentication, 0);
			this.tabControl1.Controls.SetChildIndex(this.tpWlanBasic, 0);
			// 
			// tpWlanBasic
			// 
			this.tpWlanBasic.Location = new System.Drawing.Point(4, 21);
			this.tpWlanBasic.Name = "tpWlanBasic";
			this.tpWlanBasic.Size = new System.Drawing.Size(584, 374);
			this.tpWlanBasic.TabIndex = 1;
			this.tpWlanBasic.Text = "Wireless Basic";
			this.tpWlanBasic.UseVisualStyleBackColor = true;
			// 
			// tpWlanAuthentication
			// 
			this.tpWlanAuthentication.Location = new System.Drawing.Point(4, 21);
			this.tpWlanAuthentication.Name = "tpWlanAuthentication";
			this.tpWlanAuthentication.Size = new System.Drawing.Size(584, 374);
			this.tpWlanAuthentication.TabIndex = 2;
			this.tpWlanAuthentication.Text = "Wireless Authentication";
			this.tpWlanAuthentication.UseVisualStyleBackColor = true;
			// 
			// tpWlanAdvanced
			// 
			this.tpWlanAdvanced.Location = new System.Drawing.Point(4, 21);
			this.tpWlanAdvanced.Name = "tpWlanAdvanced";
			this.tpWlanAdvanced.Size = new System.Drawing.Size(584, 374);
			this.tpWlanAdvanced.TabIndex = 3;
			this.tpWlanAdvanced.Text = "Wireless Advanced";
			this.tpWlanAdvanced.UseVisualStyleBackColor = true;
			// 
			// SingleWlanConfigContainerFormV1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.DoubleBuffered = true;
			this.Name = "SingleWlanConfigContainerForm";
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
