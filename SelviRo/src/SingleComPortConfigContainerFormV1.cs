/*
 * Holds the mode-specific configuration tabs for one serial port of an older-protocol device and
 * passes the container's calls on to them. A SetFormData overload stores the device's port
 * collection and picks the entry at the given index as the active port. It then resets the tabs
 * and subscribes to change notifications on the collections it was handed. OnResetFormData,
 * UpdateConfigData and IsDirty each walk the same set of tab forms and skip any that has not been
 * created, so the container only reflects tabs that exist.
 */
using SelbeVex;
using JALBEBEXConfigOld;
using ObdaTia;
using System;
using System.Windows.Forms;

namespace SelviRo
{
	/// <summary>
	/// Provides a simple tab container to hold config interface classes for JALBEBEX ports supporting
	/// VCom, USDG, and other modes.
	/// Note: This class utilizes "old" config classive provided by the JALBEBEXConfigOld project.
	///		  The PortBaseInfoV1 class is serialized data for a given device. For single port
	///		  devices we expect only a single nested port config item, which is extracted by
	///		  this class for eventual use by the port mode specific tabs. 
	///		  
	///		  When config data is loaded via a 1.0 protocol version device this file extracts
	///		  the proper version 1 config class to provide the 1.0 compatible form data.
	/// </summary>
	public class SingleComPortConfigContainerFormV1 : SingleComPortConfigContainerForm
	{
		/// <summary>
		/// Position of this port inside the per-port lists of the config objects: both SetFormData
		/// overloads index BaseInfo with it, and the USDG overload also indexes UsdgInfos.
		/// </summary>
		private int m_PortIndex;
		private PortBaseInfoV1 m_PortInfosV1;			// JALBEBEXDevice port info
		private DevInfoV1 m_DevInfoV1;					// JALBEBEXDevice global info
		private PortUsdgInfoV1 m_PortUsdgInfoV1;		// JALBEBEXDevice USDG port info
		private SinglePortBaseInfoV1 m_ActivePortBaseInfoV1;	// subset of m_PortInfos.BaseInfo for interface use
		private SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
		private PortBasicConfigFormV1 m_PortBaseInfoFormV1;		// Provides config data for tpBasicConfig
		private PortVComConfigFormV1 m_PortVComInfoFormV1;		// Provides config data for tpVComMode
		private PortUsdgModeConfigFormV1 m_PortUsdgModeInfoFormV1;	// Provides config data for tpUsdgMode
		private PortModbusModeConfigFormV1 m_PortModbusModeInfoFormV1;	// Provides config data for tpModbusMode
		private System.ComponentModel.IContainer components;

		public SingleComPortConfigContainerFormV1() : this(null)
		{
		}

		public SingleComPortConfigContainerFormV1(DeviceBase device) : base(device)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The index must be valid for portInfos.BaseInfo. The entry at that index becomes the
		/// active port before any tab is reset, so a reset reads this port's data and not the
		/// previously active one.
		/// </summary>
		public void SetFormData(PortBaseInfoV1 portInfos, DevInfoV1 devInfo, int index)
		{
			m_PortInfosV1 = portInfos;
			m_DevInfoV1 = devInfo;
			m_PortIndex = index;

			m_ActivePortBaseInfoV1 = m_PortInfosV1.BaseInfo[m_PortIndex];
			OnResetFormData();

			SubscribeConfigDataChange(m_PortInfosV1);
			SubscribeConfigDataChange(m_DevInfoV1);
		}

		/// <summary>
		/// Follows the same sequence as the device-info overload, but the index must also be valid
		/// for portUsdgInfoV1.UsdgInfos, and change notifications come from the USDG info instead
		/// of the device info.
		/// </summary>
		public void SetFormData(PortBaseInfoV1 portInfos, PortUsdgInfoV1 portUsdgInfoV1, int index)
		{
			m_PortInfosV1 = portInfos;
			m_PortUsdgInfoV1 = portUsdgInfoV1;
			m_PortIndex = index;

			m_ActivePortBaseInfoV1 = m_PortInfosV1.BaseInfo[m_PortIndex];
			m_ActivePortUsdgInfoV1 = m_PortUsdgInfoV1.UsdgInfos[m_PortIndex];
			OnResetFormData();

			SubscribeConfigDataChange(m_PortInfosV1);
			SubscribeConfigDataChange(m_PortUsdgInfoV1);
		}

		protected override void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Relays a change reported by a tab form to the container's own listeners through
		/// OnFormDataChanged.
		/// </summary>
		private void HandleFormDataChanged(object sender, EventArgs e)
		{
			OnFormDataChanged();
		}


		public override void OnResetFormData()
		{
			if (m_PortBaseInfoFormV1 != null)
				m_PortBaseInfoFormV1.OnResetFormData();

			if (m_PortBaseInfoFormV1 != null)
				m_PortBaseInfoFormV1.OnResetFormData();

			if (m_PortVComInfoFormV1 != null)
				m_PortVComInfoFormV1.OnResetFormData();

			if (m_PortUsdgModeInfoFormV1 != null)
				m_PortUsdgModeInfoFormV1.OnResetFormData();
			if (m_PortModbusModeInfoFormV1 != null)
				m_PortModbusModeInfoFormV1.OnResetFormData();
		}


		/// <summary>
		/// Pushes the edits of each existing tab form into the config objects; a tab whose form was
		/// never created has nothing to write.
		/// </summary>
		public override void UpdateConfigData()
		{
			if (m_PortBaseInfoFormV1 != null)
				m_PortBaseInfoFormV1.UpdateConfigData();

			if (m_PortVComInfoFormV1 != null)
				m_PortVComInfoFormV1.UpdateConfigData();

			if (m_PortUsdgModeInfoFormV1 != null)
				m_PortUsdgModeInfoFormV1.UpdateConfigData();
			if (m_PortModbusModeInfoFormV1 != null)
				m_PortModbusModeInfoFormV1.UpdateConfigData();
		}


		/// <summary>
		/// Returns true at the first existing tab form with unsaved edits; with no tab forms
		/// created the result is false.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (m_PortBaseInfoFormV1 != null && m_PortBaseInfoFormV1.IsDirty)
					return true;

				if (m_PortVComInfoFormV1 != null && m_PortVComInfoFormV1.IsDirty)
					return true;

				if (m_PortUsdgModeInfoFormV1 != null && m_PortUsdgModeInfoFormV1.IsDirty)
					return true;
				if (m_PortModbusModeInfoFormV1 != null && m_PortModbusModeInfoFormV1.IsDirty)
					return true;

				return false;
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
