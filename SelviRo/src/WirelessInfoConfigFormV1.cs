/*
 * Basic WLAN page of a V1 wireless device server (WirelessInfoV1). It is the page of the V2 data
 * (WirelessInfoConfigForm) on the V1 data: the same controls, the site survey request through
 * RefreshSiteSurvey, and the V1 access point list handed back to OnSiteSurveyListRefreshed.
 */
using System;
using System.Windows.Forms;
using ObdaTia;
using SelbeVex;
using JALBEBEXConfigOld;

namespace SelviRo
{
    public class WirelessInfoConfigFormV1 : WirelessInfoConfigForm
    {
        private WirelessInfoV1 m_WirelessInfoV1;

        public WirelessInfoConfigFormV1()
            : this(null)
        {
        }

        public WirelessInfoConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
        }

        public void SetFormData(WirelessInfoV1 wirelessInfo, int index)
        {
            m_WirelessInfoV1 = wirelessInfo;
            m_Index = index;

            OnResetFormData();

            SubscribeConfigDataChange(m_WirelessInfoV1);
        }

        #region Overridden methods in WirelessInfoConfigForm
        public override void OnResetFormData()
        {
            if (m_WirelessInfoV1 != null)
            {
                FillChoices(m_WirelessInfoV1.RegionFlag, m_WirelessInfoV1.ModeFlag, m_WirelessInfoV1.SpeedSupport, m_WirelessInfoV1.SpeedUnitKbps);
                SelectValues(m_WirelessInfoV1.Region, m_WirelessInfoV1.Mode, m_WirelessInfoV1.Channel, m_WirelessInfoV1.SpeedCurrent, m_WirelessInfoV1.StationSSID);
                ShowStatus(m_WirelessInfoV1.StationMacAddress, m_WirelessInfoV1.APMacAddress, m_WirelessInfoV1.APSSID, m_WirelessInfoV1.WirelessFwVersion);
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_WirelessInfoV1 == null)
                return;

            if (this.tbSSID.Text != (m_WirelessInfoV1.StationSSID ?? string.Empty))
                m_WirelessInfoV1.StationSSID = this.tbSSID.Text;
            if (this.cbRegion.SelectedItem != null && SelectedRegion != m_WirelessInfoV1.Region)
                m_WirelessInfoV1.Region = SelectedRegion;
            if (this.cbMode.SelectedItem != null && SelectedMode != m_WirelessInfoV1.Mode)
                m_WirelessInfoV1.Mode = SelectedMode;
            if (this.cbChannel.SelectedItem != null && SelectedChannel != m_WirelessInfoV1.Channel)
                m_WirelessInfoV1.Channel = SelectedChannel;
            if (this.cbSpeed.SelectedItem != null && SelectedSpeed != m_WirelessInfoV1.SpeedCurrent)
                m_WirelessInfoV1.SpeedCurrent = SelectedSpeed;
        }

        public override bool IsDirty
        {
            get
            {
                if (m_WirelessInfoV1 == null)
                    return false;

                return this.tbSSID.Text != (m_WirelessInfoV1.StationSSID ?? string.Empty)
                    || (this.cbRegion.SelectedItem != null && SelectedRegion != m_WirelessInfoV1.Region)
                    || (this.cbMode.SelectedItem != null && SelectedMode != m_WirelessInfoV1.Mode)
                    || (this.cbChannel.SelectedItem != null && SelectedChannel != m_WirelessInfoV1.Channel)
                    || (this.cbSpeed.SelectedItem != null && SelectedSpeed != m_WirelessInfoV1.SpeedCurrent);
            }
        }
        #endregion

        public void OnSiteSurveyListRefreshed(AccessPointListInfoV1 apListInfo)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<AccessPointListInfoV1>(OnSiteSurveyListRefreshed), apListInfo);
                return;
            }

            this.lvSiteSurvey.Items.Clear();
            if (apListInfo == null || apListInfo.ApLists == null)
                return;

            for (int i = 0; i < apListInfo.ApListCount && i < apListInfo.ApLists.Length; i++)
            {
                AccessPointInfoV1 ap = apListInfo.ApLists[i];
                if (ap != null)
                    AddSiteSurveyEntry(ap.SSID, ap.MAC, ap.Channel, ap.NetType, ap.WepStatus, ap.SignalStrength);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WirelessInfoConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "WirelessInfoConfigFormV1";
            this.ResumeLayout(false);
        }
    }
}
