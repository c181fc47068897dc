/*
 * Shows a read-only summary of an older device: firmware version, type, name, one Ethernet row and
 * one row per serial port with its mode. SetFormData stores the device and four config blocks,
 * fills the controls through OnResetFormData, then passes each block to SubscribeConfigDataChange.
 * OnResetFormData reads every stored field, so it can only run after SetFormData has supplied
 * them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;
using JALBEBEXConfigOld;
using JALBEBEXConfigBase;

namespace SelviRo
{
    public class DeviceSummaryFormV1 : DeviceSummaryForm
    {
        private DeviceBaseOld m_DeviceOld;
        private SysInfoV1 m_SysInfoV1;
        private EthInfoV1 m_EthInfoV1;
        private PortBaseInfoV1 m_PortBaseInfoV1;
        private DevInfoV1 m_DevInfoV1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Passes a null device to the base, so the form is built without a device.
        /// </summary>
        public DeviceSummaryFormV1()
            : this(null)
        {

        }

        public DeviceSummaryFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
        }

        public void SetFormData(
            DeviceBaseOld deviceOld,
            SysInfoV1 sysInfoV1, 
            EthInfoV1 ethInfoV1, PortBaseInfoV1 portBaseInfoV1, DevInfoV1 devInfoV1
        )
        {
            // The fields are assigned first because OnResetFormData reads all of them.
            m_DeviceOld = deviceOld;
            // Save data pointer
            m_SysInfoV1 = sysInfoV1;
            m_EthInfoV1 = ethInfoV1;
            m_PortBaseInfoV1 = portBaseInfoV1;
            m_DevInfoV1 = devInfoV1;

            // Reset form data
            OnResetFormData();

            // Add config entry for receiving changed event
            SubscribeConfigDataChange(m_SysInfoV1);
            SubscribeConfigDataChange(m_EthInfoV1);
            SubscribeConfigDataChange(m_PortBaseInfoV1);
            SubscribeConfigDataChange(m_DevInfoV1);
        }

        #region Overridden methods in DeviceSummaryForm

        public override void OnResetFormData()
        {
            ListViewItem lvItem;

            // The minor number is padded to two digits, so major 1 and minor 5 give "1.05".
            tbVersion.Text = m_SysInfoV1.wFWVMajor.ToString() + "." + m_SysInfoV1.wFWVMinor.ToString( "d2" );
            tbType.Text = m_DeviceOld.DeviceTypeName;
            tbName.Text = m_DeviceOld.DeviceName;

            // Ethernet Data
            lvEthernet.Items.Clear();                       // Reset contents

            // Only one interface row is built, always labelled "Static IP", whatever the stored
            // address values are.
            lvItem = lvEthernet.Items.Add("Eth0");
            lvItem.SubItems.Add("Static IP");
            lvItem.SubItems.Add(m_EthInfoV1.IP.ToString());
            lvItem.SubItems.Add(m_EthInfoV1.SubnetMask.ToString());
            lvItem.SubItems.Add(m_EthInfoV1.DefaultGateway.ToString());

            // Serial Data
            lvSerial.Items.Clear();                         // Reset contents
            foreach (SinglePortBaseInfoV1 baseInfo in m_PortBaseInfoV1.BaseInfo)
            {
                // PortID is zero-based and shown one-based. The parentheses make PortID 0 become
                // "Port 1"; without them the string join would give "Port 01".
                lvItem = lvSerial.Items.Add("Port " + (baseInfo.PortID + 1));
                // PortMode is compared with the BasicPortMode values cast to ushort. Any other
                // value shows as "Unknown Mode".
                switch (baseInfo.PortMode)
                {
                    case (ushort)BasicPortMode.VCOM:
                        lvItem.SubItems.Add("Virtual Com Mode");
                        break;
                    case (ushort)BasicPortMode.USDG:
                        lvItem.SubItems.Add("Data Mode");
                        break;
                    default:
                        lvItem.SubItems.Add("Unknown Mode");
                        break;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only this form's name, size and scaling. The inherited group boxes are suspended
        /// and resumed around it, so the layout runs once.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // DeviceSummaryFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "DeviceSummaryFormV1";
            this.Size = new System.Drawing.Size(546, 372);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
