/*
 * Describes one device model with eight serial ports and two Ethernet ports to the configuration
 * tool by overriding the EKI1521 device class. It supplies a fixed identity and port counts,
 * feature flags, embedded images, the set of configuration records to create, and the firmware
 * update flow. Most feature flags first test SupportIPv6, which returns false here, so they fall
 * through to the base answers unless a subclass returns true. InitConfigData creates the system
 * record and PostInitConfigData then adds the port records before calling the base. Icons, the pin
 * picture, the type node and the type picture box are static, so all instances share them.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using SelbeVex;
using ObdaTia;
using JALBEBEXConfigNew;

namespace EKI1528 {
  public class DeviceEKI1528 : EKI1521.DeviceEKI1521 {
    /// <summary>
    /// Reported through DeviceType and copied into the firmware update request in
    /// HandleContextMenuUpdateFirmware.
    /// </summary>
    private const ushort DEVICETYPE = 5416;
    private const string DEVICETYPENAME = "EKI-1528";

    public DeviceEKI1528() {
    }

    #region Public Property
    public override ushort DeviceType {
      get {
        return DEVICETYPE;
      }
    }

    public override string DeviceTypeName {
      get {
        return DEVICETYPENAME;
      }
    }

    public override ushort EthRealAmount {
      get {
        return 2;
      }
    }

    /// <summary>
    /// Sizes the system record built in InitConfigData and the Ethernet record built when
    /// SupportIPv6 is true.
    /// </summary>
    public override ushort EthPortAmount {
      get {
        return 2;
      }
    }

    /// <summary>
    /// Sizes every per-port record in PostInitConfigData; divided by 8 it also gives the number of
    /// port-name blocks.
    /// </summary>
    public override ushort ComPortAmount {
      get {
        return 8;
      }
    }

    public override System.Windows.Forms.TreeNode TypeNode {
      get {
        return m_TypeNode;
      }
    }

    /// <summary>
    /// Loaded once from an embedded resource of this type's assembly and then reused, because the
    /// field is static.
    /// </summary>
    public override System.Drawing.Bitmap NodeIcon {
      get {
        if (m_NodeIcon == null) {
          m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
        }
        return m_NodeIcon;
      }
    }

    public override System.Drawing.Bitmap PinPicture {
      get {
        if (m_PinPicture == null) {
          m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
        }
        return m_PinPicture;
      }
    }

    /// <summary>
    /// With IPv6 off this answers true outright rather than deferring to the base class.
    /// </summary>
    public override bool SupportExportDeviceConfig {
      get {
        if (SupportIPv6) return false;
        else return true;
      }
    }

    public override bool SupportExportSerialConfig {
      get {
        if (SupportIPv6) return false;
        else return base.SupportExportSerialConfig;
      }
    }

    public override bool SupportUSDG {
      get {
        if (SupportIPv6) return false;
        else return base.SupportUSDG;
      }
    }

    public override bool SupportWebConfig {
      get {
        return true;
      }
    }

    public override bool SupportDhcp {
      get {
        if (SupportIPv6) return true;
        else return base.SupportDhcp;
      }
    }

    public override bool SupportDhcpTimeout {
      get {
        if (SupportIPv6) return true;
        else return base.SupportDhcpTimeout;
      }
    }

    public override bool SupportDns {
      get {
        if (SupportIPv6) return true;
        else return base.SupportDns;
      }
    }

    public override bool SupportWebService {
      get {
        if (SupportIPv6) return false;
        else return base.SupportWebService;
      }
    }

    public override bool SupportTelnet {
      get {
        if (SupportIPv6) return false;
        else return base.SupportTelnet;
      }
    }

    public override bool SupportSnmpAgent {
      get {
        if (SupportIPv6) return false;
        else return base.SupportSnmpAgent;
      }
    }

    public override bool SupportNTP {
      get {
        if (SupportIPv6) return false;
        else return base.SupportNTP;
      }
    }

    public override bool SupportSNMP {
      get {
        if (SupportIPv6) return false;
        else return base.SupportSNMP;
      }
    }

    public override bool SupportSystemEvent {
      get {
        if (SupportIPv6) return false;
        else return base.SupportSystemEvent;
      }
    }

    public override bool SupportPortEvent {
      get {
        if (SupportIPv6) return false;
        else return base.SupportPortEvent;
      }
    }

    public override bool SupportMailAlart {
      get {
        if (SupportIPv6) return false;
        else return base.SupportMailAlart;
      }
    }

    public override bool SupportSNMPTrap {
      get {
        if (SupportIPv6) return false;
        else return base.SupportSNMPTrap;
      }
    }

    public override bool SupportNewMonitor {
      get {
        if (SupportIPv6) return false;
        else return base.SupportNewMonitor;
      }
    }

    /// <summary>
    /// Needs firmware version data: with no m_SysInfo the result is false. Because &amp;&amp; binds
    /// tighter than ||, the test reads (major &gt; 1 and major not 255) or (major 1 and minor at
    /// least 50); 1.49 gives false, 1.50 and 2.0 give true, and any 255.x gives false.
    /// </summary>
    public override bool SupportRfc2217 {
      get {
        if (SupportIPv6) return false;
        else if (m_SysInfo != null) {
          if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor!=255 ||
            (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 50)) return true;
        }
        return false;
      }
    }
    public override bool SupportRfc2217MultiConnection {
      get {
        return false;
      }
    }

    public override bool ImageFileNeedByteSwap {
      get {
        return true;
      }
    }

    public override bool SupportIPv6 {
      get {
        return false;
      }
    }
    #endregion

    #region Public Method
    public override DeviceBase FactoryMethod() {
      return new DeviceEKI1528();
    }

    /// <summary>
    /// The IPv6 branch builds a bare node holding only Ethernet port children and caches it in
    /// m_Node for later calls.
    /// </summary>
    public override System.Windows.Forms.TreeNode GetNode() {
      if (SupportIPv6) {
        if (m_Node == null) {
          m_Node = new TreeNode(this.DeviceName);
          this.AppendEthPortNode();
        }
        return m_Node;
      }
      else return base.GetNode();
    }

    /// <summary>
    /// The picture box is static, so every EKI-1528 instance returns the same control; Zoom keeps
    /// the image's aspect ratio within the 50 to 440 pixel bounds.
    /// </summary>
    public override System.Windows.Forms.Control GetTypeForm() {
      if (m_TypeForm == null) {
        m_TypeForm = new System.Windows.Forms.PictureBox();
        m_TypeForm.Image =
          new System.Drawing.Bitmap(this.GetType(), "images.EKI-1528.jpg");
        m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
        m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
      }
      return m_TypeForm;
    }

    public override System.Windows.Forms.Control GetDeviceForm() {
      if (SupportIPv6) {
        // A locked form yields null, so callers must handle a missing form.
        if (FormLocked) return null;
        if (m_Form == null) {
          m_Form = new DeviceConfigForm(this);
          m_Form.AddTabPage(DeviceBase.m_TabSummaryCaption);
          m_Form.SetFormData();
        }
        return m_Form;
      } else return base.GetDeviceForm();
    }

    public override ConfigDataBaseForm GetComPortForm(int index) {
      if (SupportIPv6) return null;
      else return base.GetComPortForm(index);
    }

    public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index) {
      if (SupportIPv6) {
        if (caption == DeviceBase.m_TabEthPortBasicCaption) {
          // Each port index gets its own cached form, which is also registered in m_ConfigForms
          // the first time it is built.
          if (m_EthBasicForm[index] == null) {
            m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
            m_EthBasicForm[index].SetFormData(m_SysInfo, m_EthInfos, m_DnsInfos, index);
            m_ConfigForms.Add(m_EthBasicForm[index]);
          }
          return m_EthBasicForm[index];
        }
        return null;
      } else return base.GetEthPortFormTabPage(caption, index);
    }

    public override bool QueryDeviceInfo() {
      // The base query's status is returned unchanged, but SupportDHCP is set to true whatever the
      // query reported, so this assumes m_SysInfo is already non-null.
      bool status = base.QueryDeviceInfo();
      //eki1528 dhcp support problem
      m_SysInfo.SupportDHCP = true;
      return status;
    }
    #endregion

    #region Protected Method
    protected override void InitConfigData() {
      m_SysInfo = new SysInfoV2((uint)EthPortAmount);
      m_ConfigData.Add(m_SysInfo);
    }

    protected override void PostInitConfigData() {
      if (SupportIPv6) {
        m_EthInfos = new EthernetBaseInfoV2((uint)EthPortAmount);
        m_ConfigData.Add(m_EthInfos);
      }
      // In lite mode no serial port records are created, while the monitor record below is still
      // added.
      if (!SelnoviaWork.GetInstance().LiteMode) {
        m_PortInfos = new PortBaseInfoV2((uint)ComPortAmount);
        m_ConfigData.Add(m_PortInfos);
        if (!SupportIPv6) {
          // With 8 ports this loop runs once, for i = 0, building one name block that starts at
          // port 0.
          for (int i = 0; i < ComPortAmount / 8; i++) {
            m_PortNameInfos[i] = new PortNameInfoV2(i * 8, (uint)ComPortAmount);
            m_ConfigData.Add(m_PortNameInfos[i]);
          }
          m_VComInfos = new PortVComInfoV2((uint)ComPortAmount);
          m_ConfigData.Add(m_VComInfos);
          m_ControlModeInfos = new PortControlModeInfoV2((uint)ComPortAmount);
          m_ConfigData.Add(m_ControlModeInfos);
        }
      }
      m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
      m_ConfigData.Add(m_MonitorInfos);
      // The base runs last, after this class's records are in m_ConfigData.
      base.PostInitConfigData();
    }

    protected override void HandleContextMenuUpdateFirmware(object sender, System.EventArgs e) {
      // Without a direct query the device is marked Offline and no file is requested.
      if (!this.TryQueryWithDirectConnect()) {
        MessageBox.Show(DeviceBase.m_Message37);
        this.Status = EnumStatus.Offline;
        return;
      }
      // Clearing the event first makes WaitOne below wait for the answer to this request rather
      // than for an earlier signal.
      m_AskFileNameEvent.Reset();
      try {
        this.AskForRedbootUpdateFile();
      }
      catch (System.Exception ex) {
        SelbeVex.SelnoviaLog.LogException(ex, this.ToString());
        this.OnNotifyMessage(ex.Message);
        // Returning here skips WaitOne when the file request itself threw.
        return;
      }
      m_AskFileNameEvent.WaitOne();
      // A null or empty name means no file was chosen, so nothing is sent.
      if ((m_eCosUpdateFileName == null) || (m_eCosUpdateFileName.Length == 0)) {
        return;
      }
      // Asks for confirmation only when the selected file is older than the running firmware, e.g.
      // device 1.50 with file 1.40, or device 2.0 with file 1.90; equal or newer versions go ahead
      // without asking.
      if ((m_FirmwareMajorVersion < m_SysInfo.wFWVMajor) ||
        ((m_FirmwareMajorVersion == m_SysInfo.wFWVMajor) && (m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))) {
        if (MessageBox.Show(DeviceBase.m_Message62, DeviceBase.m_Message63,
          MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;
      }

      FirmwareUpdateInfoV2 firmwareInfo = new FirmwareUpdateInfoV2(
          m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
      firmwareInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
      firmwareInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
      firmwareInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
      firmwareInfo.DeviceType = this.DeviceType;
      // Mode 0 is set before the request is sent so the request is made in that mode.
      this.UpdateFirmwareMode = 0;
      if (!this.OnRequestUpdate(firmwareInfo)) {
        SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
        return;
      }
      // After the request is accepted the device is reset and marked Updating before the redboot
      // transfer starts.
      this.HandleContextMenuResetDevice(this, EventArgs.Empty);
      SelnoviaLog.WriteLog(MsgLevel.Debug, "Redboot Update Thread");
      this.Status = EnumStatus.Updating;
      this.HandleContextMenuRedbootUpdate(sender, e);
    }
    #endregion

    #region Private Member
    /// <summary>
    /// Shared by all instances and returned directly by TypeNode, so changes to it show for every
    /// EKI-1528.
    /// </summary>
    static private TreeNode m_TypeNode = new TreeNode("EKI-1528");
    static private System.Drawing.Bitmap m_NodeIcon = null;
    static private System.Drawing.Bitmap m_PinPicture = null;
    static private System.Windows.Forms.PictureBox m_TypeForm = null;
    #endregion
  }
}
