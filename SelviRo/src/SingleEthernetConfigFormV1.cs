/*
 * Edits a network interface's fixed IP address, subnet mask and default gateway, taken from either
 * an EthInfoV1 or a WirelessInfoV1, whichever SetFormData overload was called. OnResetFormData
 * copies the config values into the boxes, UpdateConfigData parses changed boxes back into the
 * config object, and IsDirty compares the boxes with the config as strings. If both config objects
 * are set, the EthInfoV1 branch wins in all three. An all-zero gateway is shown as an empty box,
 * and an empty box is written back as 0.0.0.0.
 */
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigOld;
using ObdaTia;
using System;
using System.Net;
using System.Windows.Forms;

namespace SelviRo
{
	/// <summary>
	/// Displays an form to configure a single network device's IP settings.
	/// </summary>
	public class SingleEthernetConfigFormV1 : SingleEthernetConfigForm
	{
		private EthInfoV1 m_EthInfoV1;
		private WirelessInfoV1 m_WirelessInfoV1;
		private System.ComponentModel.IContainer components;

		public SingleEthernetConfigFormV1() : this(null)
		{
		}

		public SingleEthernetConfigFormV1(DeviceBase device) : base(device)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setup the ComboBox for the DHCP/Static setting
		/// </summary>
		protected override void SetupEthModeCombo()
		{
			// ONLY STATIC MODE ALLOWED
			cbEthMode.Items.Clear();
			// With this single entry, the SelectedIndex of 0 set in SetFormData always picks
			// static mode.
			cbEthMode.Items.Add(m_EthModeStaticString);
		}

		public void SetFormData(EthInfoV1 ethInfo)
		{
			m_EthInfoV1 = ethInfo;

			SetupEthModeCombo();
			cbEthMode.Enabled = false;	// disable ethernet configuration changes
			cbEthMode.SelectedIndex = 0;
			OnResetFormData();
			SubscribeConfigDataChange(m_EthInfoV1);
		}

		public void SetFormData(WirelessInfoV1 wirelessInfoV1)
		{
			// Does not rebuild the mode list, so selecting index 0 relies on the combo already
			// holding an entry.
			m_WirelessInfoV1 = wirelessInfoV1;

			cbEthMode.Enabled = false;	// disable ethernet configuration changes
			cbEthMode.SelectedIndex = 0;
			OnResetFormData();
			SubscribeConfigDataChange(m_WirelessInfoV1);
		}

		private void HandleFormDataChanged(object sender, EventArgs e)
		{
			if (ipboxSubnetMask.Text == "255.255.255.255")
			{
				ipboxSubnetMask.Focus();	
			}
			OnFormDataChanged();
		}

		public override void OnResetFormData()
		{
			if (m_EthInfoV1 != null)
			{
				tbMAC.Text		   = m_EthInfoV1.MAC.ToString();
				ipboxIP.Text = m_EthInfoV1.IP.ToString();
				ipboxSubnetMask.Text = m_EthInfoV1.SubnetMask.ToString();
				ipboxGateway.Text = m_EthInfoV1.DefaultGateway.ToString();
			}
			else if (m_WirelessInfoV1 != null)
			{
				tbMAC.Text = m_WirelessInfoV1.StationMacAddress.ToString();
				ipboxIP.Text = m_WirelessInfoV1.IP.ToString();
				ipboxSubnetMask.Text = m_WirelessInfoV1.SubnetMask.ToString();
				ipboxGateway.Text = m_WirelessInfoV1.DefaultGateway.ToString();
			}

			// shows a blank default gateway instead of '0.0.0.0'
            if (ipboxGateway.Text == "0.0.0.0")
                ipboxGateway.Text = "";

            // The lock state is reapplied on every reset, so whether the boxes can be edited
            // follows m_Device.FormLocked as it was at the last reset.
            if (m_Device.FormLocked)
			{
				LockForm();
			}
			else
			{
				UnlockForm();
			}
			RememberShownTexts();
		}


		/// <summary>
		/// Accessor to push form data to config data objects
		/// </summary>
		public override void UpdateConfigData()
		{
			// Only a box whose text differs from the config value's string form is parsed, so
			// unchanged fields are never reparsed; IPAddress.Parse throws FormatException on text
			// that is not an address.
			if (m_EthInfoV1 != null)
			{
				if (ipboxIP.Text.CompareTo(m_EthInfoV1.IP.ToString()) != 0)
				{
					m_EthInfoV1.IP = IPAddress.Parse(ipboxIP.Text);
				}

				if (ipboxSubnetMask.Text.CompareTo(m_EthInfoV1.SubnetMask.ToString()) != 0)
				{
					m_EthInfoV1.SubnetMask = IPAddress.Parse(ipboxSubnetMask.Text);
				}

				string gateway = ipboxGateway.Text;
				if (gateway == "")
					gateway = "0.0.0.0";

				if (gateway.CompareTo(m_EthInfoV1.DefaultGateway.ToString()) != 0)
				{
					m_EthInfoV1.DefaultGateway = IPAddress.Parse(gateway);
				}
			}
			else if (m_WirelessInfoV1 != null)
			{
				if (ipboxIP.Text.CompareTo(m_WirelessInfoV1.IP.ToString()) != 0)
				{
					m_WirelessInfoV1.IP = IPAddress.Parse(ipboxIP.Text);
				}

				if (ipboxSubnetMask.Text.CompareTo(m_WirelessInfoV1.SubnetMask.ToString()) != 0)
				{
					m_WirelessInfoV1.SubnetMask = IPAddress.Parse(ipboxSubnetMask.Text);
				}

				string gateway = ipboxGateway.Text;
				if (gateway == "")
					gateway = "0.0.0.0";

				if (gateway.CompareTo(m_WirelessInfoV1.DefaultGateway.ToString()) != 0)
				{
					m_WirelessInfoV1.DefaultGateway = IPAddress.Parse(gateway);
				}
			}
		}

		/// <summary>
		/// Determine if form data differs from config data.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (m_EthInfoV1 != null)
				{
					// Test each field for changes.
					// Note: IPBox controls will throw exceptions if form is unfocused, which is why we test empty boxes
					// for the default values (IP Addresses are '0.0.0.0' by default, but not the empty box)
					IPAddress dummy = new IPAddress(0);
					// A box whose text does not parse is treated as unchanged, so invalid or
					// partial entries never make the form dirty.
					if (IPAddress.TryParse(ipboxIP.Text, out dummy))
					{
						if (ipboxIP.Text.CompareTo(m_EthInfoV1.IP.ToString()) != 0)
						{
							return true;
						}
					}
					if (IPAddress.TryParse(ipboxSubnetMask.Text, out dummy))
					{
						if (ipboxSubnetMask.Text.CompareTo(m_EthInfoV1.SubnetMask.ToString()) != 0)
						{
							return true;
						}
					}
					if (ipboxGateway.Text == "")
					{
						if (m_EthInfoV1.DefaultGateway.ToString() != "0.0.0.0")
							return true;
					}
					else if (IPAddress.TryParse(ipboxGateway.Text, out dummy))
					{
						if (ipboxGateway.Text.CompareTo(m_EthInfoV1.DefaultGateway.ToString()) != 0)
						{
							return true;
						}
					}
				}
				else if (m_WirelessInfoV1 != null)
				{
					// The wireless branch repeats the same three checks against m_WirelessInfoV1.
					IPAddress dummy = new IPAddress(0);

					if (IPAddress.TryParse(ipboxIP.Text, out dummy))
					{
						if (ipboxIP.Text.CompareTo(m_WirelessInfoV1.IP.ToString()) != 0)
						{
							return true;
						}
					}
					if (IPAddress.TryParse(ipboxSubnetMask.Text, out dummy))
					{
						if (ipboxSubnetMask.Text.CompareTo(m_WirelessInfoV1.SubnetMask.ToString()) != 0)
						{
							return true;
						}
					}
					if (ipboxGateway.Text == "")
					{
						if (m_WirelessInfoV1.DefaultGateway.ToString() != "0.0.0.0")
							return true;
					}
					else if (IPAddress.TryParse(ipboxGateway.Text, out dummy))
					{
						if (ipboxGateway.Text.CompareTo(m_WirelessInfoV1.DefaultGateway.ToString()) != 0)
						{
							return true;
						}
					}
				}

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
