/*
 * Container for the primary network port's settings on older-protocol devices. It keeps the
 * EthInfoV1 object and hands reset, write-back and dirty checks to the single basic settings form
 * held in m_EthBasicFormV1.
 */
using System;
using System.Windows.Forms;

using ObdaTia;
using JALBEBEXConfigOld;

namespace SelviRo
{
	/// <summary>
	/// Displays the primary ethernet port's config info for a single port JALBEBEX device.  Certain info is shown while
	/// the device is in transition, such as while the device restarts after programming.
	/// </summary>
	public class SingleEthernetConfigContainerFormV1 : SingleEthernetConfigContainerForm
	{
		protected EthInfoV1 m_EthInfoV1;
		protected SingleEthernetConfigFormV1 m_EthBasicFormV1;
		private System.ComponentModel.IContainer components;

		public SingleEthernetConfigContainerFormV1() : this(null)
		{
		}

		public SingleEthernetConfigContainerFormV1(DeviceBase device) : base(device)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs the tab hook first so a derived container can build its tab forms, then resets
		/// those forms and subscribes to changes on ethInfo.
		/// </summary>
		public void SetFormData(EthInfoV1 ethInfo)
		{
			m_EthInfoV1 = ethInfo;

			tabControl1_SelectedIndexChanged(null, null);
			OnResetFormData();
			SubscribeConfigDataChange(m_EthInfoV1);
		}

		protected override void  tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		public override void OnResetFormData()
		{
			if (m_EthBasicFormV1 != null)
				m_EthBasicFormV1.OnResetFormData();
		}
		/// <summary>
		/// Unlike OnResetFormData, this method and IsDirty call m_EthBasicFormV1 without a null
		/// check, so they expect it to be assigned.
		/// </summary>
		public override void UpdateConfigData()
		{
			m_EthBasicFormV1.UpdateConfigData();
		}

		public override bool IsDirty
		{
			get
			{
				return m_EthBasicFormV1.IsDirty;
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

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
