/*
 * Describes one model of serial-to-Ethernet Modbus gateway by extending DeviceEKI1521 with two
 * Ethernet ports, one COM port and firmware-gated feature flags. It swaps the COM port operation
 * modes for Modbus master and Modbus slave, and builds the matching per-port configuration forms
 * lazily. Each form is registered in m_ConfigForms, and each settings block in m_ConfigData, so
 * the base class can validate and push them together. Slave settings use a per-port V3 layout or a
 * shared V2 layout, depending on the firmware version in m_SysInfo. That firmware choice decides
 * which data object is created, which form data is bound, and which scan event the slave form
 * raises. Scan and auto-scan requests are sent as request/reply packets, and their results are
 * handed back to the requesting form.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using EKI1521;
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;
using ObdaTia;

namespace EKI1221
{
	public class DeviceEKI1221 : DeviceEKI1521
    {
        /// <summary>
        /// Shared by all instances and filled by LoadLanguage; holds the localized texts for the
        /// Modbus mode names.
        /// </summary>
        static protected SelnoviaDataNode m_ModbusLanguageDataNode;

        /// <summary>
        /// The two mode names are static, so a LoadLanguage call on any instance replaces them for
        /// every device. They are both the labels shown in the mode list and the keys that the mode
        /// methods compare against.
        /// </summary>
        static protected string m_OperationModeModbusMasterStr = "Modbus Master Mode";
        static protected string m_OperationModeModbusSlaveStr = "Modbus Slave Mode";
        protected DeviceSysConfigV2Form m_SysInfoV2Form;
        /// <summary>
        /// One lazily created form per COM port, indexed by port number; a null slot means that
        /// port's form has not been opened yet.
        /// </summary>
        protected PortMbusMasterModeConfigForm[] m_PortMbusMasterModeInfoForm;
        protected PortMbusSlaveModeConfigForm[] m_PortMbusSlaveModeInfoForm;

        protected PortMbusMasterInfoV2 m_MbusMasterInfos;
        protected PortMbusSlaveInfoV2 m_MbusSlaveInfos;
        /// <summary>
        /// Per-port slave settings used when SupportMbusSlaveInfoV3 is true; m_MbusSlaveInfos is
        /// used instead on older firmware.
        /// </summary>
        protected SinglePortMbusSlaveInfoV3[] m_MbusSlaveInfosV3;
        protected SlaveIDListInfoV2 m_SlaveIDListInfos;
        /// <summary>
        /// Reused for every auto-scan request; created only on the V3 path, the same path on which
        /// the auto-scan event is wired.
        /// </summary>
        protected PortMbusAutoScanCmdV3 m_PortMbusAutoScanCmdV3;

        private const ushort DEVICETYPE = 0x1221;
        private const string DEVICETYPENAME = "EKI-1221";

        /// <summary>
        /// Static, so every instance of this device type returns the same tree node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode("EKI-1221");
        static private Bitmap m_NodeIcon;
        static private Bitmap m_PinPicture;
        static private PictureBox m_TypeForm;

        public DeviceEKI1221()
        {
            // ComPortAmount is overridden below to return 1, so each per-port array has a single
            // slot.
            m_PortMbusMasterModeInfoForm = new PortMbusMasterModeConfigForm[ComPortAmount];
            m_PortMbusSlaveModeInfoForm = new PortMbusSlaveModeConfigForm[ComPortAmount];

            m_MbusSlaveInfosV3 = new SinglePortMbusSlaveInfoV3[ComPortAmount];
        }

        public override ushort DeviceType                { get { return DEVICETYPE      ; } }
        public override string DeviceTypeName            { get { return DEVICETYPENAME  ; } }
        public override ushort EthRealAmount    { get { return 2; } }
        public override ushort EthPortAmount    { get { return 2; } }
        public override ushort ComPortAmount    { get { return 1; } }

        public override TreeNode TypeNode { get { return m_TypeNode; } }
        /// <summary>
        /// Loaded once from an embedded resource of the runtime type and then cached in a static
        /// field that all instances share.
        /// </summary>
        public override Bitmap NodeIcon         { get { if (m_NodeIcon == null) { m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico"); } return m_NodeIcon; } }
        public override Bitmap PinPicture       { get { if (m_PinPicture == null) { m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG"); } return m_PinPicture; } }

        public override bool SupportPeerChooseSocketPort { get { return false; } }
        /// <summary>
        /// Each firmware gate here reads as "version at least 1.N", and it is false while m_SysInfo
        /// is null. Major and minor are compared as numbers, so 1.20 passes this test, 1.3 fails
        /// it, and any major of 2 or higher passes regardless of minor.
        /// </summary>
        public override bool SupportRestoreDefault      { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 20)) { return true; } } return false; } }

        public override bool SupportVirtualCOM          { get { return false; } }
        public override bool SupportMbusSlaveDelay      { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 43)) { return true; } } return false; } }

        public override bool SupportUSDG { get { return false; } }
        public override bool SupportExportDeviceConfig   { get { return true ; } }
        public override bool SupportWebConfig           { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 44)) { return true; } } return false; } }

        public override bool SupportDhcp   { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 44)) { return true; } } return false; } }
        public override bool SupportDhcpTimeout  { get { return false; } }
        public override bool SupportDns       { get { return false           ; } }
        public override bool SupportWebService{ get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 44)) { return true; } } return false; } }
        public override bool SupportTelnet    { get { return false           ; } }
        public override bool SupportSnmpAgent { get { return false           ; } }
        public override bool SupportNTP       { get { return false           ; } }
        public override bool SupportSNMP       { get { return false           ; } }
        public override bool SupportSystemEvent { get { return false          ; } }
        public override bool SupportPortEvent   { get { return false; } }
        public override bool SupportMailAlart   { get { return false          ; } }
        public override bool SupportSNMPTrap    { get { return false          ; } }
        public override bool SupportNewMonitor  { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 55)) { return true; } } return false; } }

        public override bool SupportRfc2217     { get { return false; } }
        public override bool SupportRfc2217MultiConnection { get { return false; } }

        /// <summary>
        /// Chooses between the V3 per-port slave layout and the V2 shared layout. InitConfigData,
        /// PostInitConfigData, the form binding, the event wiring and the map-ID check all branch
        /// on it.
        /// </summary>
        public virtual bool SupportMbusSlaveInfoV3      { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 30)) { return true; } } return false; } }
        public override bool SupportMbusSlaveIdMapping  { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 38)) { return true; } } return false; } }
        public override bool SupportMbusSlaveIDOffset   { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 30)) { return true; } } return false; } }
        public override bool SupportMbusMasterSetPort   { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 44)) { return true; } } return false; } }

        public override bool SupportMbusHostIdleTime    { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 58)) { return true; } } return false; } }
        public override bool SupportAnyBaudRate { get { if (m_SysInfo != null) { if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 61)) { return true; } } return false; } }

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1221();
        }

        /// <summary>
        /// A single PictureBox is created on first use and then handed back to every instance,
        /// because it is cached in a static field.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap( GetType(), "images.EKI-1221_B.jpg" );
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        public override Control GetForm(string caption)
        {
            if (caption == DeviceBase.m_TabSystemCaption)
            {
                if (m_SysInfoV2Form == null)
                {
                    // EKI-1521 application is based on other dotnet form to create
                    // These form must also be added into 'm_ConfigForms' , so that
                    // it can be update its data when the form is hide after it'be showed.
                    m_SysInfoV2Form = new DeviceSysConfigV2Form(this);
                    // The system form is bound to whichever slave-info container
                    // PostInitConfigData created for the same firmware test.
                    if (SupportMbusSlaveInfoV3)
                    {
                        m_SysInfoV2Form.SetFormData(m_SysInfo, m_ServiceInfo, ref m_MbusSlaveInfosV3);
                    }
                    else
                    {
                        m_SysInfoV2Form.SetFormData(m_SysInfo, m_ServiceInfo, ref m_MbusSlaveInfos);
                    }
                    m_ConfigForms.Add(m_SysInfoV2Form);
                }

                return m_SysInfoV2Form;
            }

            return base.GetForm(caption);
        }

        public override ConfigDataBaseForm GetComPortFormTabPage(string caption, int index)
        {
            if (caption == DeviceBase.m_TabComPortOperationCaption)
            {
                // Created once per port. Its mode list holds only the modes whose bits are set in
                // that port's FlagPortMode mask, so a port with only the slave bit offers just the
                // slave mode.
                if (m_PortOperationConfigForm[index] == null)
                {
                    m_PortOperationConfigForm[index] = new PortOperationConfigForm(this);
                    if ((m_PortInfos.BaseInfo[index].FlagPortMode & ((ushort)BasicPortMode.MODBUSMASTER)) == ((ushort)BasicPortMode.MODBUSMASTER))
                        m_PortOperationConfigForm[index].AddMode(m_OperationModeModbusMasterStr);
                    if ((m_PortInfos.BaseInfo[index].FlagPortMode & ((ushort)BasicPortMode.MODBUSSLAVE)) == ((ushort)BasicPortMode.MODBUSSLAVE))
                        m_PortOperationConfigForm[index].AddMode(m_OperationModeModbusSlaveStr);
                    // Modes are added before SetFormData, so the port's current mode is loaded
                    // into a list that already holds the allowed choices.
                    m_PortOperationConfigForm[index].SetFormData(m_PortInfos, index);
                    m_ConfigForms.Add(m_PortOperationConfigForm[index]);
                }
                return m_PortOperationConfigForm[index];
            }

            return base.GetComPortFormTabPage(caption, index);
        }

        public override ConfigDataBaseForm GetComPortOperationForm(int index, string mode)
        {
            // The mode string comes from the operation form's selection; anything other than the
            // two Modbus names is passed on to the base class.
            if (mode == m_OperationModeModbusMasterStr)
            {
                if (m_PortMbusMasterModeInfoForm[index] == null)
                {
                    m_PortMbusMasterModeInfoForm[index] = new PortMbusMasterModeConfigForm(this);
                    m_PortMbusMasterModeInfoForm[index].SetFormData(m_PortInfos, m_MbusMasterInfos, index);

                    m_ConfigForms.Add(m_PortMbusMasterModeInfoForm[index]);
                }
                return m_PortMbusMasterModeInfoForm[index];
            }
            else if (mode == m_OperationModeModbusSlaveStr)
            {
                if (m_PortMbusSlaveModeInfoForm[index] == null)
                {
                    m_PortMbusSlaveModeInfoForm[index] = new PortMbusSlaveModeConfigForm(this);
                    // Every slave form can ask HandleMbusCheckMapIdEvent whether a mapped ID is
                    // already in use on another port.
                    m_PortMbusSlaveModeInfoForm[index].MapIdCheckEvent += new MbusCheckMapIdEventHandler(HandleMbusCheckMapIdEvent);
                    // V3 firmware binds that port's own slave block and wires auto-scan; older
                    // firmware binds the shared V2 block and wires the plain slave-ID scan.
                    if (SupportMbusSlaveInfoV3)
                    {
                        m_PortMbusSlaveModeInfoForm[index].SetFormData(m_PortInfos, m_MbusSlaveInfosV3[index], m_MbusMasterInfos, index);
                        m_PortMbusSlaveModeInfoForm[index].MbusAutoScanEvent += new MbusAutoScanEventHandler(HandleMbusAutoScanEvent);
                    }
                    else
                    {
                        m_PortMbusSlaveModeInfoForm[index].SetFormData(m_PortInfos, m_MbusSlaveInfos, m_MbusMasterInfos, index);
                        m_PortMbusSlaveModeInfoForm[index].ScanSlaveID += new NumericEventHandler(HandleRequestScanSlaveID);
                    }
                    m_ConfigForms.Add(m_PortMbusSlaveModeInfoForm[index]);
                }
                return m_PortMbusSlaveModeInfoForm[index];
            }

            return base.GetComPortOperationForm(index, mode);
        }

        public override string GetComPortOperationModeString(int index)
        {
            // Maps the stored numeric PortMode to the localized name; any mode other than the two
            // Modbus modes is resolved by the base class.
            BasicPortMode value = (BasicPortMode)m_PortInfos.BaseInfo[index].PortMode;
            if (value == BasicPortMode.MODBUSMASTER)
            {
                return m_OperationModeModbusMasterStr;
            }
            else if (value == BasicPortMode.MODBUSSLAVE)
            {
                return m_OperationModeModbusSlaveStr;
            }

            return base.GetComPortOperationModeString(index);
        }

        /// <summary>
        /// Writes the numeric mode for a localized name; because the names are the keys, this must
        /// use the same language texts that built the mode list.
        /// </summary>
        public override void SetComPortOperationModeByString(int index, string mode)
        {
            if (mode == m_OperationModeModbusMasterStr)
            {
                m_PortInfos.BaseInfo[index].PortMode = (ushort)BasicPortMode.MODBUSMASTER;
            }
            else if (mode == m_OperationModeModbusSlaveStr)
            {
                m_PortInfos.BaseInfo[index].PortMode = (ushort)BasicPortMode.MODBUSSLAVE;
            }
            else
            {
                base.SetComPortOperationModeByString(index, mode);
            }
        }

        public override bool QueryDeviceInfo()
        {
            // Always returns the base query's result; the post-processing below only adjusts
            // m_SysInfo.
            bool ret = base.QueryDeviceInfo();
            if (m_SysInfo == null)
                return ret;

            // Firmware 1.11 and later keeps the Ethernet extra flags as reported. For older
            // firmware, each Ethernet port's extra flag is reset to 0; with EthPortAmount of 2,
            // that means ports 0 and 1.
            if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 11))
            {
                return ret;
            }

            for (int i = 0; i < this.EthPortAmount; i++)
            {
                m_SysInfo.SetEthExtraFlag(i, (byte)0);
            }
            return ret;
        }

        protected override void LoadLanguage()
        {
            base.LoadLanguage();

            // Each lookup falls back to the current value, so a missing key leaves the English
            // default in place.
            m_ModbusLanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseModbus");
            m_OperationModeModbusMasterStr = m_ModbusLanguageDataNode["OperationModeModbusMasterStr"].GetString(m_OperationModeModbusMasterStr);
            m_OperationModeModbusSlaveStr = m_ModbusLanguageDataNode["OperationModeModbusSlaveStr"].GetString(m_OperationModeModbusSlaveStr);
        }

        protected override void InitConfigData()
        {
            // Data blocks are added to m_ConfigData in this order, and HandleApplyAllPorts sends
            // them to the device in that same order.
            m_SysInfo = new SysInfoV2(EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            // In lite mode, no port base or master settings are created, so m_PortInfos and
            // m_MbusMasterInfos stay unset here.
            if (SelnoviaWork.GetInstance().LiteMode == false)
            {
                m_PortInfos = new PortBaseInfoV2(ComPortAmount);
                m_ConfigData.Add(m_PortInfos);

                m_MbusMasterInfos = new PortMbusMasterInfoV2(ComPortAmount);
                m_ConfigData.Add(m_MbusMasterInfos);
            }

            m_MonitorInfos = new PortMonitorInfoV2(ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);

            // Kept outside m_ConfigData, so it is queried only on demand by the scan handlers and
            // is never sent by apply-all.
            m_SlaveIDListInfos = new SlaveIDListInfoV2();
        }

        protected override void PostInitConfigData()
        {
            // Slave settings are created here rather than in InitConfigData because the layout
            // choice reads the firmware version from m_SysInfo, which InitConfigData creates. With
            // m_SysInfo missing, the V2 layout would be chosen.
            if (SelnoviaWork.GetInstance().LiteMode == false)
            {
                if (SupportMbusSlaveInfoV3)
                {
                    // One V3 block per COM port, each built with its port number and added to
                    // m_ConfigData after the blocks from InitConfigData.
                    for (UInt16 i = 0; i < ComPortAmount; i++)
                    {
                        m_MbusSlaveInfosV3[i] = new SinglePortMbusSlaveInfoV3(i);
                        m_ConfigData.Add(m_MbusSlaveInfosV3[i]);
                    }

                    m_PortMbusAutoScanCmdV3 = new PortMbusAutoScanCmdV3();
                }
                else
                {
                    m_MbusSlaveInfos = new PortMbusSlaveInfoV2(ComPortAmount);
                    m_ConfigData.Add(m_MbusSlaveInfos);
                }
            }

            // The base post-initialisation runs only after the slave blocks are in m_ConfigData.
            base.PostInitConfigData();
        }

        protected virtual bool OnScanSlaveId(ConfigDataBase configData, int slaveTimeout, int portId)
        {
            // The configData argument is not used; the query always fills m_SlaveIDListInfos. The
            // timeout is scaled by 256 before it is passed on, so a form value of 4 becomes 1024.
            return OnRequestQuery(m_SlaveIDListInfos, slaveTimeout * 256, portId);
        }

        protected override bool OnRequestUpdate(ConfigDataBase configData)
        {
            // When the base update fails, a message box is shown only if the failed block was the
            // Modbus master-mode set command. Failures of any other block just return false.
            if (base.OnRequestUpdate(configData) == false)
            {
                if (COMMANDID.SETMBUSMASTERMODE == configData.UpdateCommandID)
                {
                    MessageBox.Show("Some ports have the same slave ID with the others");
                }

                return false;
            }

            return true;
        }

        protected void HandleMbusAutoScanEvent(object sender, MbusAutoScanEventArgs e)
        {
            // Ignores events that do not come from a slave-mode form, because the result must be
            // written back to that form.
            if (e == null || sender == null)
                return;

            PortMbusSlaveModeConfigForm senderForm = sender as PortMbusSlaveModeConfigForm;
            if (senderForm == null)
                return;

            m_PortMbusAutoScanCmdV3.PortId = e.PortId;
            m_PortMbusAutoScanCmdV3.ScanCommand = e.Command;
            m_PortMbusAutoScanCmdV3.SlaveTimeout = e.SlaveTimeout;
            m_PortMbusAutoScanCmdV3.StartSlaveId = e.StartSlaveId;
            m_PortMbusAutoScanCmdV3.EndSlaveId = e.EndSlaveId;

            // The generated message ID is both stamped into the packet and used to register the
            // pending reply.
            uint messageID = m_PortMbusAutoScanCmdV3.GenRandomMessageID();
            m_PortMbusAutoScanCmdV3.DeviceType = this.DeviceType;
            m_PortMbusAutoScanCmdV3.NodeIdHigh = this.NodeIdHigh;
            m_PortMbusAutoScanCmdV3.NodeIdLow = this.NodeIdLow;
            m_PortMbusAutoScanCmdV3.MessageVersion = this.MessageVersion;
            int len = m_PortMbusAutoScanCmdV3.GetQueryDataBlob(m_SendingBuffer, m_HashedPassword);
            // The reply entry is added before SendPacket so that a fast reply can still be
            // matched; 10000 is passed as the wait argument.
            SelnoviaCommandInfo selnoviaCommandInfo = new SelnoviaCommandInfo(messageID, 10000);
            m_SelnoviaCommandInfos.Add(selnoviaCommandInfo);
            this.SendPacket(len);
            // A missing reply or a parse result of -1 ends the handler without updating the form,
            // so the form keeps its previous scan state.
            if (false == selnoviaCommandInfo.WaitForReply())
                return;

            int recvLen = m_PortMbusAutoScanCmdV3.ParseDataBlob(selnoviaCommandInfo.RecvBuffer, 0);
            if (recvLen == -1)
                return;

            senderForm.UpdateMbusAutoScan(m_PortMbusAutoScanCmdV3);
        }

        protected override void HandleApplyAllPorts(object sender, NumericEventArgs e)
        {
            try
            {
                int invalidCount = 0;
                // The device is unlocked first; if it is still locked afterwards, the exception
                // sends control to the catch block, which reports failure and refreshes the data.
                HandleContextMenuUnlockDevice(null, null);

                if (IsDeviceLocked())
                {
                    throw new Exception(m_Message4);
                }

                // Every form is checked before any data changes, and each invalid form gets focus,
                // so one pass shows all the errors. A single invalid form cancels the apply
                // without sending anything.
                foreach (ConfigDataBaseForm i in m_ConfigForms)
                {
                    if (i.CheckUserInputValidate() == false)
                    {
                        invalidCount++;
                        i.FocusOnInvalidControl();
                    }
                }

                if (invalidCount > 0)
                {
                    return;
                }

                foreach (ConfigDataBaseForm i in m_ConfigForms)
                {
                    // Form values are copied into the data blocks first, so that the per-port copy
                    // below starts from what the user just entered.
                    i.UpdateConfigData();
                }

                // The port chosen in e.NumericValue becomes the template: its base, master and
                // slave settings are copied to every port.
                m_PortInfos.SetAllPorts(m_PortInfos.BaseInfo[e.NumericValue]);
                m_MbusMasterInfos.SetAllPorts(m_MbusMasterInfos.MbusMasterInfos[e.NumericValue]);

                if (SupportMbusSlaveInfoV3)
                {
                    // In the V3 layout, each port owns a separate block, so each block is copied
                    // from the chosen one, including the chosen one itself.
                    foreach (SinglePortMbusSlaveInfoV3 i in m_MbusSlaveInfosV3)
                    {
                        i.SetAs(m_MbusSlaveInfosV3[e.NumericValue]);
                    }
                }
                else
                {
                    m_MbusSlaveInfos.SetAllPorts(m_MbusSlaveInfos.MbusSlaveInfos[e.NumericValue]);
                }
                // Blocks are sent in m_ConfigData order, and the first one the device rejects
                // stops the loop; blocks sent before it stay applied on the device.
                foreach (ConfigDataBase i in m_ConfigData)
                {
                    if (OnRequestUpdate(i) == false)
                    {
                        throw new Exception(m_Message5);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, the exception is logged, completion is reported as failed, and
                // data is reloaded from the device so the forms show its real state.
                SelnoviaLog.LogException(ex, this.ToString());
                OnUpdateComplete(false);
                HandleContextMenuRefreshData(this, EventArgs.Empty);
                return;
            }

            UpdateDeviceTreeNode();
            OnUpdateComplete(true);
            // A data-changed notice is raised only when the device has a tree node to refresh.
            if (m_Node != null)
            {
                HandleDeviceFormDataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true when e.MapID is already used by another port in slave mode; the requesting
        /// port (e.Index) and ports in other modes are skipped.
        /// </summary>
        private bool HandleMbusCheckMapIdEvent(object sender, MbusCheckMapIdEventArgs e)
        {
            for (int i = 0; i < ComPortAmount; i++)
            {
                if (i != e.Index && m_PortInfos.BaseInfo[i].PortMode == ((ushort)BasicPortMode.MODBUSSLAVE))
                {
                    // If the other port's form is open, that form is asked directly, so edits not
                    // yet saved are taken into account; otherwise the stored data is checked.
                    if (m_PortMbusSlaveModeInfoForm[i] == null)
                    {
                        if (SupportMbusSlaveInfoV3)
                        {
                            for (int j = 0; j < m_MbusSlaveInfosV3[i].SlaveNum; j++)
                            {
                                // An IDMap entry of 0 means the slave has no mapped ID, so its own
                                // slave ID is compared instead. The check compares text, so an
                                // IDMap of 5 matches a MapID of "5".
                                if (0 == m_MbusSlaveInfosV3[i].IDMap[j])
                                {
                                    if (0 == m_MbusSlaveInfosV3[i].SlaveIDs[j].ToString().CompareTo(e.MapID))
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    if (0 == m_MbusSlaveInfosV3[i].IDMap[j].ToString().CompareTo(e.MapID))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < m_MbusSlaveInfos.MbusSlaveInfos[i].SlaveNum; j++)
                            {
                                if (0 == m_MbusSlaveInfos.MbusSlaveInfos[i].SlaveIDs[j].ToString().CompareTo(e.MapID))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_PortMbusSlaveModeInfoForm[i].IsMapIdExist(e.MapID))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void HandleRequestScanSlaveID(object sender, EventArgs e)
        {
            PortMbusSlaveModeConfigForm senderForm = sender as PortMbusSlaveModeConfigForm;
            if (senderForm == null)
                return;

            // Under V3, the scan goes through OnScanSlaveId with the form's SlaveTimeout.
            // Otherwise, the form's ScanTime is passed unchanged as the query argument. Either
            // way, the filled list and the success flag go back to the form.
            if (SupportMbusSlaveInfoV3)
            {
                bool result = OnScanSlaveId(m_SlaveIDListInfos, senderForm.SlaveTimeout, senderForm.PortId);
                senderForm.OnScanSlaveIDListRefreshed(m_SlaveIDListInfos, result);
            }
            else
            {
                bool result = OnRequestQuery(m_SlaveIDListInfos, senderForm.ScanTime, senderForm.PortId);
                senderForm.OnScanSlaveIDListRefreshed(m_SlaveIDListInfos, result);
            }
        }
	}
}
