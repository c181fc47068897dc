/*
 * Edits the settings of one Ethernet port of a device: address mode, IP address, subnet mask,
 * gateway, DHCP timeout and DNS servers. SetFormData stores the data objects and the port index,
 * fills the controls through OnResetFormData, and then subscribes to their change notifications.
 * Edits raise OnFormDataChanged, IsDirty compares control text with the stored values, and
 * UpdateConfigData writes the values back. When the device supports IPv6, each port's values live
 * in an EthernetBaseInfoV2 entry; otherwise they are read and written through SysInfoV2's
 * per-index getters and setters. The initflag field mutes validation messages while the controls
 * are being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using System.Net;
using System.Diagnostics;



namespace ObdaTia
{
    /// <summary>
    /// Configuration page for a single Ethernet port. It must receive its data through SetFormData
    /// before OnResetFormData, IsDirty or UpdateConfigData can read real values.
    /// </summary>
    public class SingleEthernetConfigForm : ConfigDataBaseForm
    {
        #region  Fields

        /// <summary>
        /// These nodes are static, so every instance of this form shares them, and the overridden
        /// data-node properties below read and write these same fields.
        /// </summary>
        protected static SelbeVex.SelnoviaDataNode m_LanguageDataNode;
        protected static SelbeVex.SelnoviaDataNode m_LayoutDataNode;
        protected static SelbeVex.SelnoviaDataNode m_ResourceDataNode;

        /// <summary>
        /// Display strings with built-in English text. They are static, so when the constructor
        /// replaces them with localized text the change applies to all instances.
        /// </summary>
        protected static string m_btLaunch = "Launch Browser";
        protected static string m_EthModeStaticString = "Static IP";
        protected static string m_EthModeDhcpString = "DHCP + Auto-IP";
        protected static string m_EthModeBootpString = "Bootp + Auto-IP";
        protected static string m_EthModeDhcpBootpString = "DHCP + Bootp + Auto-IP";
        protected static string m_ErrSameDNS = "DNS can not be the same";
        protected static string m_ErrSameIP = "The device can not be the same IP";
        protected static string m_ErrSubnet = "Invalid subnet mask";
        protected static string m_AutomaticMethod = "Automatic";
        protected static string m_SpecificMethod = "Specific";

        /// <summary>
        /// Set to true while OnResetFormData fills the controls, so the TextChanged and DNS-method
        /// handlers skip their error messages for values loaded from the device.
        /// </summary>
        protected bool initflag;
        /// <summary>
        /// Port index into SysInfoV2's per-port getters and setters and into the EthInfo and
        /// DnsInfo arrays; the duplicate-IP checks also use it to skip this port.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// Data source for the non-IPv6 path and for the capability flags (SupportDHCP,
        /// MessageVersion). When it is null, OnResetFormData does nothing.
        /// </summary>
        private SysInfoV2 m_SysInfo;
        /// <summary>
        /// When null, the DNS group stays hidden and every DNS comparison and write-back is
        /// skipped.
        /// </summary>
        private DnsInfoV2 m_DnsInfos;
        private EthernetBaseInfoV2 m_EthInfos;
        /// <summary>
        /// This port's entry from m_EthInfos. It is assigned only when SetFormData receives a
        /// non-null ethInfo, and the IPv6 branches read it.
        /// </summary>
        private SingleEthernetBaseInfoV2 m_ActiveEthInfo;
        private SingleEthernetDnsInfoV2 m_ActiveDnsInfo;

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label label4;
        protected SelbeVex.MaskedTextBox ipboxIP;
        protected SelbeVex.MaskedTextBox ipboxSubnetMask;
        protected SelbeVex.MaskedTextBox ipboxGateway;
        protected SelbeVex.MaskedTextBox tbMAC;
        protected System.Windows.Forms.ComboBox cbEthMode;
        private System.Windows.Forms.Button btLaunch;
        private System.Windows.Forms.GroupBox gbDns;
        private System.Windows.Forms.ComboBox cbDnsMethod;
        private SelbeVex.MaskedTextBox mtbDns2;
        private System.Windows.Forms.Label label6;
        private SelbeVex.MaskedTextBox mtbDns1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gbDhcpAdvanced;
        private System.Windows.Forms.Label label7;
        private SelbeVex.MaskedTextBox mtbDhcpTimeout;

        /// <summary>
        /// Shows inline error icons next to the address and DNS boxes. The constructor turns
        /// blinking off.
        /// </summary>
        protected System.Windows.Forms.ErrorProvider m_ErrorProvide = new ErrorProvider();
        #endregion Fields

        #region 建構

        /// <summary>
        /// 建構子
        /// </summary>
        public SingleEthernetConfigForm()
            : this(null)
        {
        }

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="device">設備</param>
        public SingleEthernetConfigForm(DeviceBase device)
            : base(device)
        {

            // The language lookups below read m_LanguageDataNode, so they run after the designer
            // controls exist and after the data node for this form is loaded.
            InitializeComponent();
            this.LoadDataNode("SingleEthernetConfigForm");

            // 設定所有文字訊息
            m_EthModeStaticString = m_LanguageDataNode["m_EthModeStaticString"].GetString(m_EthModeStaticString);
            // For this device group the DHCP and Bootp items take the shorter labels without "+
            // Auto-IP". The fallback text is set first, then localized under separate keys.
            if (device != null && device.DeviceGroup == (ushort)DeviceGroups.JALBEBEXSeriesDeviceGroup)
            {
                m_EthModeDhcpString = "DHCP";
                m_EthModeBootpString = "Bootp";

                m_EthModeDhcpString = m_LanguageDataNode["m_EthModeOnlyDhcpString"].GetString(m_EthModeDhcpString);
                m_EthModeBootpString = m_LanguageDataNode["m_EthModeOnlyBootpString"].GetString(m_EthModeBootpString);
            }
            else
            {
                m_EthModeDhcpString = m_LanguageDataNode["m_EthModeDhcpString"].GetString(m_EthModeDhcpString);
                m_EthModeBootpString = m_LanguageDataNode["m_EthModeBootpString"].GetString(m_EthModeBootpString);
            }
            // On WAN-capable devices the gateway label and box are hidden. The gateway value is
            // still read and written, shown as empty when it is 0.0.0.0.
            if (device != null && device.SupportWan == true)
            {
                label4.Visible = false;
                ipboxGateway.Visible = false;
            }
            m_EthModeDhcpBootpString = m_LanguageDataNode["m_EthModeDhcpBootpString"].GetString(m_EthModeDhcpBootpString);
            m_ErrSameDNS = m_LanguageDataNode["m_ErrSameDNS"].GetString(m_ErrSameDNS);
            m_ErrSameIP = m_LanguageDataNode["m_ErrSameIP"].GetString(m_ErrSameIP);
            m_ErrSubnet = m_LanguageDataNode["m_ErrSubnet"].GetString(m_ErrSubnet);
            // The two DNS-method items are replaced in place, so index 0 stays Automatic and index
            // 1 stays Specific. IsDirty and UpdateConfigData rely on this, since they treat
            // SelectedIndex == 1 as EnableDns.
            this.cbDnsMethod.Items[0] = m_AutomaticMethod = m_LanguageDataNode["m_AutomaticMethod"].GetString(m_AutomaticMethod);
            this.cbDnsMethod.Items[1] = m_SpecificMethod = m_LanguageDataNode["m_SpecificMethod"].GetString(m_SpecificMethod);

            // Errors are shown as a steady icon rather than a blinking one.
            this.m_ErrorProvide.BlinkStyle = ErrorBlinkStyle.NeverBlink;

        }

        #endregion 建構

        #region 公有屬性

        /// <summary>
        /// 語言資料
        /// </summary>
        public override SelbeVex.SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return m_LanguageDataNode;
            }
            set
            {
                m_LanguageDataNode = value;
            }
        }

        /// <summary>
        /// 圖形資料
        /// </summary>
        public override SelbeVex.SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return m_LayoutDataNode;
            }
            set
            {
                m_LayoutDataNode = value;
            }
        }

        /// <summary>
        /// 圖形資料
        /// </summary>
        public override SelbeVex.SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return m_ResourceDataNode;
            }
            set
            {
                m_ResourceDataNode = value;
            }
        }

        /// <summary>
        /// Compares each control with the stored value and returns true at the first difference.
        /// The mode, IP, mask and gateway come from m_ActiveEthInfo on IPv6 devices and from
        /// m_SysInfo otherwise. The DHCP timeout and DNS checks follow.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (m_Device.SupportIPv6 == true)
                {
                    if (cbEthMode.SelectedIndex != (int)m_ActiveEthInfo.Mode)
                    {
                        return true;
                    }
                    if (ipboxIP.IsValid())
                    {
                        if (ipboxIP.Text.CompareTo(m_ActiveEthInfo.RemoteAddr) != 0
                             && !ipboxIP.Text.StartsWith("255")
                             && !ipboxIP.Text.EndsWith(".255")
                             && !ipboxIP.Text.EndsWith(".0"))
                        {
                            return true;
                        }
                    }
                    if (ipboxSubnetMask.IsValid())
                    {
                        if (ipboxSubnetMask.Text.CompareTo(m_ActiveEthInfo.SubnetMask.ToString()) != 0)
                        {
                            return true;
                        }
                    }


                    if (ipboxGateway.Text == string.Empty)
                    {
                        if (m_ActiveEthInfo.Gateway.ToString() != "0.0.0.0")
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (ipboxGateway.IsValid())
                        {
                            if (ipboxGateway.Text.CompareTo(m_ActiveEthInfo.Gateway.ToString()) != 0
                                 && !ipboxGateway.Text.StartsWith("255")
                                 && !ipboxGateway.Text.EndsWith(".255")
                                 && !ipboxGateway.Text.EndsWith(".0"))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {

                    // Non-IPv6 path: the same four checks, read through m_SysInfo at m_Index.
                    if (cbEthMode.SelectedIndex != (int)m_SysInfo.GetEthernetMode(m_Index))
                    {
                        return true;
                    }
                    if (ipboxIP.IsValid())
                    {
                        if (ipboxIP.Text.CompareTo(m_SysInfo.GetIPAddress(m_Index).ToString()) != 0
                             && !ipboxIP.Text.StartsWith("255")
                             && !ipboxIP.Text.EndsWith(".255")
                             && !ipboxIP.Text.EndsWith(".0"))
                        {
                            return true;
                        }
                    }
                    if (ipboxSubnetMask.IsValid())
                    {
                        if (ipboxSubnetMask.Text.CompareTo(m_SysInfo.GetSubnetMask(m_Index).ToString()) != 0)
                        {
                            return true;
                        }
                    }
                    if (ipboxGateway.Text == string.Empty)
                    {
                        if (m_SysInfo.GetDefaultGateway(m_Index).ToString() != "0.0.0.0")
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (ipboxGateway.IsValid())
                        {
                            if (ipboxGateway.Text.CompareTo(m_SysInfo.GetDefaultGateway(m_Index).ToString()) != 0
                                 && !ipboxGateway.Text.StartsWith("255")
                                 && !ipboxGateway.Text.EndsWith(".255")
                                 && !ipboxGateway.Text.EndsWith(".0"))
                            {
                                return true;
                            }
                        }
                    }
                }

                // The timeout is compared against one of three sources: the IPv6 port entry,
                // SysInfo for message version V1BasicV26 or later, or otherwise the port's DNS
                // entry. If none applies, the timeout is not compared.
                if ((m_Device.SupportDhcpTimeout == true) || ((m_DnsInfos != null) && (m_DnsInfos.SupportDhcpTimeout == true)))
                {
                    if (m_Device.SupportIPv6)
                    {
                        if (mtbDhcpTimeout.Text.CompareTo(m_ActiveEthInfo.DHCPtimeout.ToString()) != 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (m_SysInfo.MessageVersion >= (int)SupportedMassageBase.V1BasicV26)
                        {
                            if (mtbDhcpTimeout.Text.CompareTo(m_SysInfo.GetDhcpTimeout(m_Index).ToString()) != 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (m_DnsInfos != null)
                            {
                                if (mtbDhcpTimeout.Text.CompareTo(m_ActiveDnsInfo.DhcpTimeout.ToString()) != 0)
                                {
                                    return true;
                                }

                            }
                        }
                    }
                }
                // DNS is compared only when DNS info was supplied. Comparisons are by text, so the
                // boxes must hold exactly what IPAddress.ToString produces for an unchanged value
                // to compare equal.
                if (m_DnsInfos != null)
                {

                    // Specific (index 1) corresponds to EnableDns == true and Automatic (index 0)
                    // to false.
                    if (m_ActiveDnsInfo.EnableDns != (cbDnsMethod.SelectedIndex == 1))
                    {
                        return true;
                    }


                    if (mtbDns1.Text.CompareTo(m_ActiveDnsInfo.GetDns(0).ToString()) != 0)
                    {
                        return true;
                    }
                    if (mtbDns2.Text.CompareTo(m_ActiveDnsInfo.GetDns(1).ToString()) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion 公有屬性

        #region 公有方法

        public override void LockForm()
        {
            // When called off the UI thread, BeginInvoke re-queues this method onto it and returns
            // at once, so the controls are disabled later and asynchronously.
            if (this.InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(this.LockForm));
            }
            else
            {
                cbEthMode.Enabled = false;
                this.ipboxIP.Enabled = false;
                this.ipboxSubnetMask.Enabled = false;
                this.ipboxGateway.Enabled = false;
                this.gbDhcpAdvanced.Enabled = false;
                this.gbDns.Enabled = false;
            }
        }

        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
            }
            else
            {
                // The mode combo is re-enabled only if SysInfo is set and supports DHCP, because
                // static IP is otherwise the only choice.
                cbEthMode.Enabled = m_SysInfo != null && m_SysInfo.SupportDHCP;
                this.ipboxIP.Enabled = true;
                this.ipboxSubnetMask.Enabled = true;
                this.ipboxGateway.Enabled = true;
                this.gbDns.Enabled = true;
                this.gbDhcpAdvanced.Enabled = true;
                // The lines above enable the address boxes unconditionally, so this call disables
                // them again when the mode is not static. It also raises OnFormDataChanged.
                cbEthMode_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public override void OnResetFormData()
        {
            // There is nothing to show before SetFormData has supplied SysInfo.
            if (this.m_SysInfo == null)
                return;

            // 刷新顯示項目
            initflag = true;
            // The browser button is hidden for devices without web configuration.
            if (m_Device.SupportWebConfig == false)
            {
                btLaunch.Visible = false;
            }
            string macascii = string.Empty;
            string ipascii = string.Empty;
            string subnetascii = string.Empty;
            string gatewayascii = string.Empty;
            int ethmode = 0;

            if (m_Device.SupportIPv6 == true)
            {
                macascii = m_ActiveEthInfo.MAC.ToString();
                ipascii = m_ActiveEthInfo.RemoteAddr;
                subnetascii = m_ActiveEthInfo.SubnetMask.ToString();
                if (m_ActiveEthInfo.Gateway.ToString() != "0.0.0.0")
                {
                    gatewayascii = m_ActiveEthInfo.Gateway.ToString();
                }
                ethmode = (int)m_ActiveEthInfo.Mode;
            }
            else
            {
                macascii = m_SysInfo.GetMACAddress(m_Index).ToString();
                ipascii = m_SysInfo.GetIPAddress(m_Index).ToString();
                subnetascii = m_SysInfo.GetSubnetMask(m_Index).ToString();
                if (m_SysInfo.GetDefaultGateway(m_Index).ToString() != "0.0.0.0")
                {
                    gatewayascii = m_SysInfo.GetDefaultGateway(m_Index).ToString();
                }
                ethmode = (int)m_SysInfo.GetEthernetMode(m_Index);
            }
            // The items are rebuilt before SelectedIndex is set below, because the mode's integer
            // value is used directly as the item index. The items added by SetupEthModeCombo
            // therefore have to line up with EthernetIpRetrieveModes values.
            this.SetupEthModeCombo();
            if (m_SysInfo.SupportDHCP == true)
            {
                cbEthMode.Enabled = true;
            }
            else
            {
                cbEthMode.Enabled = false;
            }
            this.tbMAC.Text = macascii;
            this.ipboxIP.Text = ipascii;
            this.ipboxSubnetMask.Text = subnetascii;
            this.ipboxGateway.Text = gatewayascii;
            cbEthMode.SelectedIndex = ethmode;
            // Called directly so that the address boxes' enabled state follows the loaded mode
            // whether or not the assignment above raised the event.
            this.cbEthMode_SelectedIndexChanged(this, EventArgs.Empty);

            // For V1BasicV26 or later, the timeout group's visibility follows the device flag; for
            // older messages it follows the DNS info flag. With neither, it keeps its current
            // visibility, which is hidden from the designer.
            if (m_SysInfo.MessageVersion >= (int)SupportedMassageBase.V1BasicV26)
            {
                gbDhcpAdvanced.Visible = m_Device.SupportDhcpTimeout;
            }
            else
            {
                if (m_DnsInfos != null)
                {
                    gbDhcpAdvanced.Visible = m_DnsInfos.SupportDhcpTimeout;
                }
            }

            if ((m_Device.SupportDhcpTimeout == true) || ((m_DnsInfos != null) && (m_DnsInfos.SupportDhcpTimeout == true)))
            {
                if (m_Device.SupportIPv6)
                {
                    mtbDhcpTimeout.Text = m_ActiveEthInfo.DHCPtimeout.ToString();
                }
                else
                {
                    if (m_SysInfo.MessageVersion >= (int)SupportedMassageBase.V1BasicV26)
                    {
                        mtbDhcpTimeout.Text = m_SysInfo.GetDhcpTimeout(m_Index).ToString();
                    }
                    else
                    {
                        if (m_DnsInfos != null)
                        {
                            mtbDhcpTimeout.Text = m_ActiveDnsInfo.DhcpTimeout.ToString();
                        }
                    }
                }
            }

            if (m_DnsInfos != null)
            {
                // Setting the index raises cbDnsMethod_SelectedIndexChanged, which skips its
                // same-DNS warning because initflag is still true here.
                cbDnsMethod.SelectedIndex = (m_ActiveDnsInfo.EnableDns == true) ? 1 : 0;

                this.mtbDns1.Text = m_ActiveDnsInfo.GetDns(0).ToString();
                this.mtbDns2.Text = m_ActiveDnsInfo.GetDns(1).ToString();
            }

            // The flag is cleared before the base reset so later edits are validated normally.
            initflag = false;

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            // IPAddress.Parse throws a FormatException on unparsable mask or gateway text, so
            // callers must ensure the boxes hold valid addresses first.
            if (m_Device.SupportIPv6)
            {
                m_ActiveEthInfo.Mode = (EthernetIpRetrieveModes)cbEthMode.SelectedIndex;
                m_ActiveEthInfo.RemoteAddr = ipboxIP.Text;
                m_ActiveEthInfo.SubnetMask = IPAddress.Parse(ipboxSubnetMask.Text);
                string gateway = ipboxGateway.Text;
                if (gateway == string.Empty)
                {
                    gateway = "0.0.0.0";
                }
                m_ActiveEthInfo.Gateway = IPAddress.Parse(gateway);
            }
            else
            {
                m_SysInfo.SetEthernetMode(m_Index, (EthernetIpRetrieveModes)cbEthMode.SelectedIndex);
                m_SysInfo.SetIPAddress(m_Index, IPAddress.Parse(ipboxIP.Text));
                m_SysInfo.SetSubnetMask(m_Index, IPAddress.Parse(ipboxSubnetMask.Text));

                string gateway = ipboxGateway.Text;
                if (gateway == string.Empty)
                {
                    gateway = "0.0.0.0";
                }
                m_SysInfo.SetDefaultGateway(m_Index, IPAddress.Parse(gateway));
            }

            // The timeout goes back to the same source IsDirty compared it with. ushort.Parse
            // throws if the box is empty or not a number. In the non-IPv6 branches it is written
            // only when the text differs.
            if ((m_Device.SupportDhcpTimeout == true) || ((m_DnsInfos != null) && (m_DnsInfos.SupportDhcpTimeout == true)))
            {
                if (m_Device.SupportIPv6)
                {
                    m_ActiveEthInfo.DHCPtimeout = ushort.Parse(mtbDhcpTimeout.Text);
                }
                else
                {
                    if (m_SysInfo.MessageVersion >= (int)SupportedMassageBase.V1BasicV26)
                    {
                        if (mtbDhcpTimeout.Text.CompareTo(m_SysInfo.GetDhcpTimeout(m_Index).ToString()) != 0)
                        {
                            m_SysInfo.SetDhcpTimeout(m_Index, ushort.Parse(mtbDhcpTimeout.Text));
                        }
                    }
                    else
                    {
                        if (m_DnsInfos != null)
                        {
                            if (mtbDhcpTimeout.Text.CompareTo(m_ActiveDnsInfo.DhcpTimeout.ToString()) != 0)
                            {
                                m_ActiveDnsInfo.DhcpTimeout = ushort.Parse(mtbDhcpTimeout.Text);
                            }
                        }
                    }
                }
            }
            if (m_DnsInfos != null)
            {

                // EnableDns is written only when it differs, with Specific (index 1) meaning true.
                if (m_ActiveDnsInfo.EnableDns != (cbDnsMethod.SelectedIndex == 1))
                {
                    m_ActiveDnsInfo.EnableDns = (cbDnsMethod.SelectedIndex == 1) ? true : false;
                }

                if (mtbDns1.Text.CompareTo(m_ActiveDnsInfo.GetDns(0).ToString()) != 0)
                {
                    IPAddress ipadd;
                    // TryParse is used here, so DNS text that does not parse leaves the stored
                    // server unchanged instead of throwing.
                    if (IPAddress.TryParse(mtbDns1.Text, out ipadd) == true)
                    {
                        m_ActiveDnsInfo.SetDns(0, ipadd);
                    }
                }
                if (mtbDns2.Text.CompareTo(m_ActiveDnsInfo.GetDns(1).ToString()) != 0)
                {
                    IPAddress ipadd;
                    if (IPAddress.TryParse(mtbDns2.Text, out ipadd) == true)
                    {
                        m_ActiveDnsInfo.SetDns(1, ipadd);
                    }
                }
            }
        }

        /// <summary>
        /// Overload for devices without separate Ethernet or DNS info. The IPv6 branches read
        /// m_ActiveEthInfo, which stays unset when this overload is used.
        /// </summary>
        public void SetFormData(SysInfoV2 sysInfo, int index)
        {
            SetFormData(sysInfo, null, null, index);
        }

        public void SetFormData(SysInfoV2 sysInfo, DnsInfoV2 dnsInfos, int index)
        {
            SetFormData(sysInfo, null, dnsInfos, index);
        }

        /// <summary>
        /// The index selects this port's entries from the EthInfo and DnsInfo arrays, so it must be
        /// within their bounds. The DNS group is shown only when DNS info is given.
        /// </summary>
        public void SetFormData(SysInfoV2 sysInfo, EthernetBaseInfoV2 ethInfo, DnsInfoV2 dnsInfo, int index)
        {
            m_Index = index;
            m_SysInfo = sysInfo;
            m_EthInfos = ethInfo;
            m_DnsInfos = dnsInfo;
            if (m_EthInfos != null)
            {
                m_ActiveEthInfo = m_EthInfos.EthInfo[index];
            }
            if (m_DnsInfos != null)
            {
                m_ActiveDnsInfo = m_DnsInfos.DnsInfo[index];
                this.gbDns.Visible = true;
                if (m_Device.SupportIPv6 == true)
                {
                    ipboxIP.Masked = DataMask.IpAddress;
                    ipboxIP.MaxLength = 15;
                }
                else
                {
                    ipboxIP.Masked = DataMask.IpAddress;
                    ipboxIP.MaxLength = 15;
                }
            }
            else
            {
                if (m_Device.SupportIPv6 == true)
                {
                    ipboxIP.Masked = DataMask.IpAddress;
                    ipboxIP.MaxLength = 15;
                }
                else
                {
                    ipboxIP.Masked = DataMask.IpAddress;
                    ipboxIP.MaxLength = 15;
                }
            }
            // The controls are filled before change notifications are subscribed.
            this.OnResetFormData();
            this.SubscribeConfigDataChange(m_SysInfo);
            if (m_EthInfos != null)
            {
                this.SubscribeConfigDataChange(m_EthInfos);
            }
            if (m_DnsInfos != null)
            {
                this.SubscribeConfigDataChange(m_DnsInfos);
            }
        }

        #endregion 公有方法

        #region 虛擬方法

        /// <summary>
        /// Static IP is always item 0. The DHCP-family items are added only when SysInfo supports
        /// DHCP, each gated by its own mode flag.
        /// </summary>
        protected virtual void SetupEthModeCombo()
        {
            cbEthMode.Items.Clear();
            cbEthMode.Items.Add(m_EthModeStaticString);
            if (m_SysInfo.SupportDHCP == true)
            {
                if (m_SysInfo.SupportEthModeDhcp == true)
                {
                    cbEthMode.Items.Add(m_EthModeDhcpString);
                }
                if (m_SysInfo.SupportEthModeBootp == true)
                {
                    cbEthMode.Items.Add(m_EthModeBootpString);
                }
                if (m_SysInfo.SupportEthModeDhcpBootp == true)
                {
                    cbEthMode.Items.Add(m_EthModeDhcpBootpString);
                }
            }
        }

        protected void cbEthMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The address, mask and gateway boxes are editable only in static mode (index 0),
            // since in the other modes the device obtains these values itself.
            ipboxIP.Enabled = ipboxSubnetMask.Enabled = ipboxGateway.Enabled = (cbEthMode.SelectedIndex == 0);
            OnFormDataChanged();
        }

        #endregion 虛擬方法

        #region 事件處理

        /// <summary>
        /// DNS的模式改變
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDnsMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Automatic disables both server boxes and Specific enables them. Their text is kept
            // either way and is still compared by IsDirty.
            if (cbDnsMethod.SelectedIndex == 0)
            {
                //Automatic
                this.mtbDns1.Enabled = false;
                this.mtbDns2.Enabled = false;
            }
            else
            {
                //Specific
                this.mtbDns1.Enabled = true;
                this.mtbDns2.Enabled = true;
            }
            if (((initflag == false) && (cbDnsMethod.SelectedIndex != 0)) && (mtbDns1.Text.Equals(mtbDns2.Text)) && (!mtbDns2.Text.Equals("0.0.0.0"))) //初始化中不顯示本訊息
            {
                m_ErrorProvide.SetError(mtbDns2, m_ErrSameDNS);
                mtbDns2.Focus();
            }
            OnFormDataChanged();
        }

        /// <summary>
        /// 啟動流覽器
        /// </summary>
        /// <param name="sender">傳送者</param>
        /// <param name="e">訊息</param>
        private void btLaunch_Click(object sender, System.EventArgs e)
        {
            try
            {
                Process.Start(@"http://" + m_Device.GetIPAddress(m_Index).ToString());
            }
            catch (Exception ex)
            {
                // A failure to start the browser is logged rather than rethrown.
                SelnoviaLog.LogException(ex, ToString());
            }
        }

        #region Combo及Text的Changed事件要求表單重新整理
        /// <summary>
        /// Shared TextChanged handler for the gateway and DHCP timeout boxes, which need no
        /// validation of their own.
        /// </summary>
        private void HandleFormDataChanged(object sender, System.EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion Combo及Text的Changed事件要求表單重新整理        
        #region DNS1的Validate事件
        /// <summary>
        /// The designer wires both DNS boxes to this handler, so sender can be either one. The
        /// error is placed on the box that changed.
        /// </summary>
        private void mtbDns1_TextChanged(object sender, EventArgs e)
        {
            if (initflag == true)
            {//初始化中不顯示本訊息
                return;
            }
            Control ctl = sender as Control;

            if (ctl != null)
            {
                this.m_ErrorProvide.SetError(ctl, (mtbDns1.Text.Equals(mtbDns2.Text)) ? m_ErrSameDNS : string.Empty);
            }
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Runs after validation succeeds, clearing any error left on the box that triggered it.
        /// </summary>
        private void mtbDns1_Validated(object sender, EventArgs e)
        {

            Control ctl = sender as Control;
            if (ctl != null)
            {
                this.m_ErrorProvide.SetError(ctl, string.Empty);
            }
        }

        /// <summary>
        /// Shared by both DNS boxes. Cancel keeps focus in the box until the two servers differ or
        /// the second one is 0.0.0.0.
        /// </summary>
        private void mtbDns1_Validating(object sender, CancelEventArgs e)
        {

            if (mtbDns1.Text.Equals(mtbDns2.Text) && (!mtbDns2.Text.Equals("0.0.0.0")))
            {
                e.Cancel = true;
                Control ctl = sender as Control;
                if (ctl != null)
                {
                    this.m_ErrorProvide.SetError(ctl, m_ErrSameDNS);
                }
            }
        }
        #endregion DNS1的Validate事件

        #region IP Address的Validate事件
        private void ipboxIP_TextChanged(object sender, EventArgs e)
        {
            if (initflag == true)
            {//初始化中不顯示本訊息
                return;
            }
            // On multi-port devices the typed IP is checked against every other port's address. On
            // a match, the error is shown and the method returns without raising
            // OnFormDataChanged.
            if (m_Device.EthPortAmount > 1)
            {
                for (int i = 0; i < m_Device.EthPortAmount; i++)
                {
                    if (i != m_Index)
                    {
                        if (m_Device.GetIPAddress(i).Equals(ipboxIP.Text))
                        {
                            this.m_ErrorProvide.SetError(ipboxIP, m_ErrSameIP);
                            return;
                        }
                    }
                }
            }

            this.m_ErrorProvide.SetError(ipboxIP, string.Empty);
            this.OnFormDataChanged();
        }

        private void ipboxIP_Validated(object sender, EventArgs e)
        {
            this.m_ErrorProvide.SetError(ipboxIP, string.Empty);
        }

        /// <summary>
        /// Same duplicate check as on TextChanged, but it does not stop at the first match. Cancel
        /// keeps focus in the IP box.
        /// </summary>
        private void ipboxIP_Validating(object sender, CancelEventArgs e)
        {
            if (m_Device.EthPortAmount > 1)
            {
                for (int i = 0; i < m_Device.EthPortAmount; i++)
                {
                    if (i != m_Index)
                    {
                        if (m_Device.GetIPAddress(i).Equals(ipboxIP.Text))
                        {
                            e.Cancel = true;
                            this.m_ErrorProvide.SetError(ipboxIP, m_ErrSameIP);
                        }
                    }
                }
            }
        }
        #endregion IP Address的Validate事件

        #region Subnet Mask的Validate事件
        private void ipboxSubnetMask_TextChanged(object sender, EventArgs e)
        {
            if (initflag == true)
            {//初始化中不顯示本訊息
                return;
            }
            // An invalid mask sets the error and does not raise OnFormDataChanged, so only
            // acceptable masks notify the base form.
            if (IsValidSubnet(ipboxSubnetMask.Text))
            {
                this.m_ErrorProvide.SetError(ipboxSubnetMask, string.Empty);
                this.OnFormDataChanged();
            }
            else
            {
                this.m_ErrorProvide.SetError(ipboxSubnetMask, m_ErrSubnet);
            }

        }

        private void ipboxSubnetMask_Validated(object sender, EventArgs e)
        {
            this.m_ErrorProvide.SetError(ipboxSubnetMask, string.Empty);
        }

        /// <summary>
        /// Cancel keeps focus in the mask box until IsValidSubnet accepts the text.
        /// </summary>
        private void ipboxSubnetMask_Validating(object sender, CancelEventArgs e)
        {
            if (!IsValidSubnet(ipboxSubnetMask.Text))
            {
                e.Cancel = true;
                this.m_ErrorProvide.SetError(ipboxSubnetMask, m_ErrSubnet);
            }
        }

        /// <summary>
        /// Accepts only contiguous masks from prefix length 1 through 30. All octets before the
        /// partial one must be 255 and all octets after it must be 0.
        /// </summary>
        private bool IsValidSubnet(string text)
        {
            Regex PatternMask = new Regex("(^(128|192|224|24[08]|25[245]).0.0.0$)|(^255.(0|128|192|224|24[08]|25[245]).0.0$)|(^255.255.(0|128|192|224|24[08]|25[245]).0$)|(^255.255.255.(0|128|192|224|24[08]|252)$)");

            return PatternMask.IsMatch(text);
        }
        #endregion Subnet Mask的Validate事件

        #endregion 事件處理

        #region 元件設計工具產生的程式碼

        /// <summary>
        /// Disposes the designer's component container, when one was created, before the base
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both DNS boxes share the mtbDns1 handlers, and the DNS and DHCP-timeout
        /// groups start hidden. The mode combo starts disabled and the MAC box is read-only. The
        /// timeout box is an integer field with limits 5 to 255 and a default of 180.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ipboxIP = new SelbeVex.MaskedTextBox();
            this.ipboxSubnetMask = new SelbeVex.MaskedTextBox();
            this.ipboxGateway = new SelbeVex.MaskedTextBox();
            this.tbMAC = new SelbeVex.MaskedTextBox();
            this.cbEthMode = new System.Windows.Forms.ComboBox();
            this.btLaunch = new System.Windows.Forms.Button();
            this.gbDns = new System.Windows.Forms.GroupBox();
            this.mtbDns2 = new SelbeVex.MaskedTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.mtbDns1 = new SelbeVex.MaskedTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDnsMethod = new System.Windows.Forms.ComboBox();
            this.gbDhcpAdvanced = new System.Windows.Forms.GroupBox();
            this.mtbDhcpTimeout = new SelbeVex.MaskedTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gbDns.SuspendLayout();
            this.gbDhcpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "MAC Address";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "Address";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 117);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "Subnet Mask";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "Default Gateway";
            // 
            // ipboxIP
            // 
            this.ipboxIP.AllowNullValue = false;
            this.ipboxIP.AutoResetDefaultValue = false;
            this.ipboxIP.ClearOnEsc = false;
            this.ipboxIP.DefaultValue = "";
            this.ipboxIP.EventOnEnter = false;
            this.ipboxIP.Font = new System.Drawing.Font("PMingLiU", 9F);
            this.ipboxIP.Location = new System.Drawing.Point(127, 86);
            this.ipboxIP.Masked = DataMask.IpAddress;
            this.ipboxIP.MaximumValue = int.MaxValue;
            this.ipboxIP.MaxLength = 15;
            this.ipboxIP.MinimumValue = int.MinValue;
            this.ipboxIP.Name = "ipboxIP";
            this.ipboxIP.Size = new System.Drawing.Size(137, 22);
            this.ipboxIP.TabIndex = 3;
            this.ipboxIP.TextChanged += new System.EventHandler(this.ipboxIP_TextChanged);
            this.ipboxIP.Validated += new System.EventHandler(this.ipboxIP_Validated);
            this.ipboxIP.Validating += new System.ComponentModel.CancelEventHandler(this.ipboxIP_Validating);
            // 
            // ipboxSubnetMask
            // 
            this.ipboxSubnetMask.AllowNullValue = false;
            this.ipboxSubnetMask.AutoResetDefaultValue = false;
            this.ipboxSubnetMask.ClearOnEsc = false;
            this.ipboxSubnetMask.DefaultValue = "";
            this.ipboxSubnetMask.EventOnEnter = false;
            this.ipboxSubnetMask.Font = new System.Drawing.Font("PMingLiU", 9F);
            this.ipboxSubnetMask.Location = new System.Drawing.Point(127, 114);
            this.ipboxSubnetMask.Masked = DataMask.None;
            this.ipboxSubnetMask.MaximumValue = int.MaxValue;
            this.ipboxSubnetMask.MaxLength = 15;
            this.ipboxSubnetMask.MinimumValue = int.MinValue;
            this.ipboxSubnetMask.Name = "ipboxSubnetMask";
            this.ipboxSubnetMask.Size = new System.Drawing.Size(137, 22);
            this.ipboxSubnetMask.TabIndex = 4;
            this.ipboxSubnetMask.TextChanged += new System.EventHandler(this.ipboxSubnetMask_TextChanged);
            this.ipboxSubnetMask.Validated += new System.EventHandler(this.ipboxSubnetMask_Validated);
            this.ipboxSubnetMask.Validating += new System.ComponentModel.CancelEventHandler(this.ipboxSubnetMask_Validating);
            // 
            // ipboxGateway
            // 
            this.ipboxGateway.AllowNullValue = true;
            this.ipboxGateway.AutoResetDefaultValue = false;
            this.ipboxGateway.ClearOnEsc = false;
            this.ipboxGateway.DefaultValue = "";
            this.ipboxGateway.EventOnEnter = false;
            this.ipboxGateway.Font = new System.Drawing.Font("PMingLiU", 9F);
            this.ipboxGateway.Location = new System.Drawing.Point(127, 143);
            this.ipboxGateway.Masked = DataMask.IpAddress;
            this.ipboxGateway.MaximumValue = int.MaxValue;
            this.ipboxGateway.MaxLength = 15;
            this.ipboxGateway.MinimumValue = int.MinValue;
            this.ipboxGateway.Name = "ipboxGateway";
            this.ipboxGateway.Size = new System.Drawing.Size(137, 22);
            this.ipboxGateway.TabIndex = 5;
            this.ipboxGateway.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // tbMAC
            // 
            this.tbMAC.AllowNullValue = false;
            this.tbMAC.AutoResetDefaultValue = false;
            this.tbMAC.ClearOnEsc = false;
            this.tbMAC.DefaultValue = "";
            this.tbMAC.EventOnEnter = false;
            this.tbMAC.Font = new System.Drawing.Font("PMingLiU", 9F);
            this.tbMAC.Location = new System.Drawing.Point(127, 32);
            this.tbMAC.Masked = DataMask.MacAddress;
            this.tbMAC.MaximumValue = int.MaxValue;
            this.tbMAC.MaxLength = 17;
            this.tbMAC.MinimumValue = int.MinValue;
            this.tbMAC.Name = "tbMAC";
            this.tbMAC.ReadOnly = true;
            this.tbMAC.Size = new System.Drawing.Size(137, 22);
            this.tbMAC.TabIndex = 1;
            // 
            // cbEthMode
            // 
            this.cbEthMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEthMode.Enabled = false;
            this.cbEthMode.FormattingEnabled = true;
            this.cbEthMode.Location = new System.Drawing.Point(9, 60);
            this.cbEthMode.Name = "cbEthMode";
            this.cbEthMode.Size = new System.Drawing.Size(255, 20);
            this.cbEthMode.TabIndex = 2;
            this.cbEthMode.SelectedIndexChanged += new System.EventHandler(this.cbEthMode_SelectedIndexChanged);
            // 
            // btLaunch
            // 
            this.btLaunch.AutoSize = true;
            this.btLaunch.Location = new System.Drawing.Point(9, 3);
            this.btLaunch.Name = "btLaunch";
            this.btLaunch.Size = new System.Drawing.Size(144, 23);
            this.btLaunch.TabIndex = 0;
            this.btLaunch.Text = "Launch Browser";
            this.btLaunch.UseVisualStyleBackColor = true;
            this.btLaunch.Click += new System.EventHandler(this.btLaunch_Click);
            // 
            // gbDns
            // 
            this.gbDns.Controls.Add(this.mtbDns2);
            this.gbDns.Controls.Add(this.label6);
            this.gbDns.Controls.Add(this.mtbDns1);
            this.gbDns.Controls.Add(this.label5);
            this.gbDns.Controls.Add(this.cbDnsMethod);
            this.gbDns.Location = new System.Drawing.Point(9, 233);
            this.gbDns.Name = "gbDns";
            this.gbDns.Size = new System.Drawing.Size(255, 107);
            this.gbDns.TabIndex = 9;
            this.gbDns.TabStop = false;
            this.gbDns.Text = "DNS Setting";
            this.gbDns.Visible = false;
            // 
            // mtbDns2
            // 
            this.mtbDns2.AllowNullValue = true;
            this.mtbDns2.AutoResetDefaultValue = false;
            this.mtbDns2.ClearOnEsc = true;
            this.mtbDns2.DefaultValue = "";
            this.mtbDns2.EventOnEnter = false;
            this.mtbDns2.Location = new System.Drawing.Point(141, 78);
            this.mtbDns2.Masked = DataMask.DnsAddress;
            this.mtbDns2.MaximumValue = int.MaxValue;
            this.mtbDns2.MinimumValue = int.MinValue;
            this.mtbDns2.Name = "mtbDns2";
            this.mtbDns2.Size = new System.Drawing.Size(89, 22);
            this.mtbDns2.TabIndex = 2;
            this.mtbDns2.TextChanged += new System.EventHandler(this.mtbDns1_TextChanged);
            this.mtbDns2.Validated += new System.EventHandler(this.mtbDns1_Validated);
            this.mtbDns2.Validating += new System.ComponentModel.CancelEventHandler(this.mtbDns1_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 12);
            this.label6.TabIndex = 3;
            this.label6.Text = "Secondary DNS Server";
            // 
            // mtbDns1
            // 
            this.mtbDns1.AllowNullValue = true;
            this.mtbDns1.AutoResetDefaultValue = false;
            this.mtbDns1.ClearOnEsc = true;
            this.mtbDns1.DefaultValue = "";
            this.mtbDns1.EventOnEnter = false;
            this.mtbDns1.Location = new System.Drawing.Point(141, 50);
            this.mtbDns1.Masked = DataMask.DnsAddress;
            this.mtbDns1.MaximumValue = int.MaxValue;
            this.mtbDns1.MinimumValue = int.MinValue;
            this.mtbDns1.Name = "mtbDns1";
            this.mtbDns1.Size = new System.Drawing.Size(89, 22);
            this.mtbDns1.TabIndex = 1;
            this.mtbDns1.TextChanged += new System.EventHandler(this.mtbDns1_TextChanged);
            this.mtbDns1.Validated += new System.EventHandler(this.mtbDns1_Validated);
            this.mtbDns1.Validating += new System.ComponentModel.CancelEventHandler(this.mtbDns1_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "Primary DNS Server";
            // 
            // cbDnsMethod
            // 
            this.cbDnsMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDnsMethod.FormattingEnabled = true;
            this.cbDnsMethod.Items.AddRange(new object[] {
            "Automatic",
            "Specific"});
            this.cbDnsMethod.Location = new System.Drawing.Point(6, 21);
            this.cbDnsMethod.Name = "cbDnsMethod";
            this.cbDnsMethod.Size = new System.Drawing.Size(224, 20);
            this.cbDnsMethod.TabIndex = 0;
            this.cbDnsMethod.SelectedIndexChanged += new System.EventHandler(this.cbDnsMethod_SelectedIndexChanged);
            // 
            // gbDhcpAdvanced
            // 
            this.gbDhcpAdvanced.Controls.Add(this.mtbDhcpTimeout);
            this.gbDhcpAdvanced.Controls.Add(this.label7);
            this.gbDhcpAdvanced.Location = new System.Drawing.Point(9, 181);
            this.gbDhcpAdvanced.Name = "gbDhcpAdvanced";
            this.gbDhcpAdvanced.Size = new System.Drawing.Size(255, 46);
            this.gbDhcpAdvanced.TabIndex = 7;
            this.gbDhcpAdvanced.TabStop = false;
            this.gbDhcpAdvanced.Text = "DHCP Advanced Setting";
            this.gbDhcpAdvanced.Visible = false;
            // 
            // mtbDhcpTimeout
            // 
            this.mtbDhcpTimeout.AllowNullValue = false;
            this.mtbDhcpTimeout.AutoResetDefaultValue = false;
            this.mtbDhcpTimeout.ClearOnEsc = true;
            this.mtbDhcpTimeout.DefaultValue = "180";
            this.mtbDhcpTimeout.EventOnEnter = false;
            this.mtbDhcpTimeout.Location = new System.Drawing.Point(155, 15);
            this.mtbDhcpTimeout.Masked = DataMask.Integer;
            this.mtbDhcpTimeout.MaximumValue = 255;
            this.mtbDhcpTimeout.MinimumValue = 5;
            this.mtbDhcpTimeout.Name = "mtbDhcpTimeout";
            this.mtbDhcpTimeout.Size = new System.Drawing.Size(75, 22);
            this.mtbDhcpTimeout.TabIndex = 0;
            this.mtbDhcpTimeout.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "DHCP Timeout(s)";
            // 
            // SingleEthernetConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.gbDhcpAdvanced);
            this.Controls.Add(this.gbDns);
            this.Controls.Add(this.btLaunch);
            this.Controls.Add(this.cbEthMode);
            this.Controls.Add(this.tbMAC);
            this.Controls.Add(this.ipboxGateway);
            this.Controls.Add(this.ipboxSubnetMask);
            this.Controls.Add(this.ipboxIP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Name = "SingleEthernetConfigForm";
            this.Size = new System.Drawing.Size(299, 343);
            this.gbDns.ResumeLayout(false);
            this.gbDns.PerformLayout();
            this.gbDhcpAdvanced.ResumeLayout(false);
            this.gbDhcpAdvanced.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion 元件設計工具產生的程式碼
    }
}
