/*
 * Edits the Modbus slave-mode settings of one serial port: RTU or ASCII framing, response timeout,
 * frame break, scan timeout or delay time, and a list of slave IDs with a description and map ID
 * each. One of the two SetFormData overloads must run first; it picks the active per-port records
 * and the V2 path (m_MbusSlaveInfos set) or the V3 path, and later methods branch on whether
 * m_MbusSlaveInfos is non-null. OnResetFormData copies the records into the controls, IsDirty
 * compares the controls with them, and UpdateConfigData writes the controls back. A scan either
 * raises ScanSlaveID and waits for OnScanSlaveIDListRefreshed, or runs a polling thread over
 * MbusAutoScanEvent; both rebuild the list and use m_MarkSlaveID to hand out unused map IDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using System.Threading;

namespace ObdaTia
{
    public partial class PortMbusSlaveModeConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Static, so every instance of this form shares the same language, layout and resource
        /// nodes; the overriding properties below read and write these fields.
        /// </summary>
        static protected SelnoviaDataNode m_LanguageDataNode = null;
        static protected SelnoviaDataNode m_LayoutDataNode = null;
        static protected SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Index into the per-port arrays BaseInfo and MbusMasterInfos (and MbusSlaveInfos on the
        /// V2 path), and the port number sent with every scan and map-ID event.
        /// </summary>
        private int m_PortIndex;
        private PortBaseInfoV2 m_PortInfos;
        private PortMbusMasterInfoV2 m_MbusMasterInfos;
        /// <summary>
        /// Non-null only after the V2 SetFormData overload; every method uses this null test to
        /// choose between the V2 record and m_ActiveMbusSlaveInfoV3.
        /// </summary>
        private PortMbusSlaveInfoV2 m_MbusSlaveInfos;
        private SinglePortBaseInfoV2 m_ActivePortBaseInfo;
        private SinglePortMbusMasterInfoV2 m_ActiveMbusMasterInfo;
        private SinglePortMbusSlaveInfoV2 m_ActiveMbusSlaveInfo;
        /// <summary>
        /// Set by the V3 SetFormData overload; holds slave timeout, delay time, slave IDs,
        /// descriptions and, from message version 0x104, an ID map.
        /// </summary>
        private SinglePortMbusSlaveInfoV3 m_ActiveMbusSlaveInfoV3;
        /// <summary>
        /// Created on the UI thread by btScanSlaveID_Click for a V3 scan, shown and updated from
        /// the scan thread through BeginInvoke, and closed and cleared by
        /// HandleMbusAutoScanComplete.
        /// </summary>
        private ProgressCountingForm m_ProgressForm;
        /// <summary>
        /// These three IDs are copied from each Scanning reply by the scan thread and read by
        /// UpdateProgressForm on the UI thread to draw the bar and message.
        /// </summary>
        private ushort m_StartSlaveId;
        private ushort m_EndSlaveId;
        private ushort m_CurrentSlaveId;

        /// <summary>
        /// Static defaults, replaced in the constructor by the language node's text when it has
        /// one; since they are static, each new instance replaces them for all instances.
        /// </summary>
        private static string m_Message1 = "RTU Mode";
        private static string m_Message2 = "ASCII Mode";
        private static string m_Message3 = "ASCII Mode Configuration";
        /// <summary>
        /// The %MaxSlaveNum% placeholder is replaced with the port's MaxSlaveNum before the message
        /// is shown.
        /// </summary>
        private static string m_Message4 = "Support up to %MaxSlaveNum% slaves per serial port";
        private static string m_Message5 = "Slave ID already exist in list";
        /// <summary>
        /// The Add button's caption doubles as its mode: btnAdd_Click adds a row while the caption
        /// equals m_Message6 and edits the selected row when it is m_Message7.
        /// </summary>
        private static string m_Message6 = "Add";
        private static string m_Message7 = "Edit";

        private static string m_AutoScanProcessFormCaption = "Modbus Auto-Scan Slave ID";
        private static string m_AutoScanProcessFormInfo = "The auto-scan procedure is running. You can check the slave ID list to know the scan result.";
        /// <summary>
        /// %CurrentSlaveId% and %TotalSlaveId% are replaced in UpdateProgressForm; for example
        /// current 40, start 0 and end 256 give "Auto-scan (40/256)".
        /// </summary>
        private static string m_AutoScanProcessFormMessage = "Auto-scan (%CurrentSlaveId%/%TotalSlaveId%)";

        /// <summary>
        /// One status byte per slave ID, filled by the scan thread from the latest auto-scan reply;
        /// a value of 1 means that ID answered and is listed by HandleMbusAutoScanComplete.
        /// </summary>
        private byte[] m_SlaveStatus = new byte[256];
        /// <summary>
        /// Replaced whenever UpdateMbusAutoScan hands in a new reply; the scan thread reads
        /// ScanStatus and slave statuses from whatever object is stored here on each pass.
        /// </summary>
        private PortMbusAutoScanCmdV3 m_MbusAutoScanResult = new PortMbusAutoScanCmdV3();

        /// <summary>
        /// Map IDs 1 to 255 already in use: seeded from MapIdCheckEvent before a scan, then set as
        /// scanned slaves take IDs, so that no two rows get the same map ID.
        /// </summary>
        private bool[] m_MarkSlaveID = new bool[256];

        /// <summary>
        /// Parameterless constructor; chains to the device constructor with null.
        /// </summary>
        public PortMbusSlaveModeConfigForm()
            : this(null)
        {
        }

        public PortMbusSlaveModeConfigForm(DeviceBase device)
            : base(device)
        {
            // The controls must exist before the localized texts below are put into cbMode and
            // btnAdd.
            InitializeComponent();

            // Fills the static language, layout and resource nodes for this form's name; the
            // GetString calls below fall back to the current text when a key has no value.
            LoadDataNode("PortMbusSlaveModeConfigForm");

            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);

            m_AutoScanProcessFormCaption = m_LanguageDataNode["m_AutoScanProcessFormCaption"].GetString(m_AutoScanProcessFormCaption);
            m_AutoScanProcessFormInfo = m_LanguageDataNode["m_AutoScanProcessFormInfo"].GetString(m_AutoScanProcessFormInfo);
            m_AutoScanProcessFormMessage = m_LanguageDataNode["m_AutoScanProcessFormMessage"].GetString(m_AutoScanProcessFormMessage);

            // Replaces the designer's "RTU"/"ASCII" items with localized ones; the order must stay
            // RTU then ASCII, since index 0 means RTU and index 1 means ASCII throughout the form.
            cbMode.Items.Clear();
            cbMode.Items.Add(m_Message1);
            cbMode.Items.Add(m_Message2);

            btnAdd.Text = m_Message6;

            // btnAdd is AutoSize, so its width can change with the localized caption; this places
            // btnDelete relative to it with an offset of 6 after the caption is set.
            AdjustLocation(btnDelete, btnAdd, LocationOffset.Right, 6);
        }


        /// <summary>
        /// Raised on a worker thread with the port index to start a V2 scan; the caller answers
        /// through OnScanSlaveIDListRefreshed.
        /// </summary>
        public event NumericEventHandler ScanSlaveID;
        /// <summary>
        /// Carries Scan, Get and Cancel commands for the V3 auto-scan; the scan thread then reads
        /// replies handed in through UpdateMbusAutoScan.
        /// </summary>
        public event MbusAutoScanEventHandler MbusAutoScanEvent;
        /// <summary>
        /// The subscriber answers whether a map ID is already taken; CheckMapID treats no
        /// subscriber as not taken.
        /// </summary>
        public event MbusCheckMapIdEventHandler MapIdCheckEvent;
        /// <summary>
        /// Matches OnScanSlaveIDListRefreshed so that method can re-post itself to the list view's
        /// thread.
        /// </summary>
        private delegate void SiteSurveyListRefreshedEventHandler(SlaveIDListInfoV2 slaveIDListInfo, bool queryResult);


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

        /// <summary>
        /// Parses the scan-timeout box as whole seconds; the designer gives that box AllowNullValue
        /// false and a default of 60.
        /// </summary>
        public int ScanTime
        {
            get { return int.Parse(mtbScanTimeout.Text); }
        }

        /// <summary>
        /// Parses the response-timeout box as milliseconds; the box is limited to the host
        /// idle-timeout range by OnResetFormData.
        /// </summary>
        public int SlaveTimeout
        {
            get { return int.Parse(mtbResponseTimeout.Text); }
        }

        public int PortId
        {
            get { return m_PortIndex; }
        }

        /// <summary>
        /// Compares each control against the stored records and stops at the first difference:
        /// mode, then the V2 response and scan timeouts or the V3 response and delay times, then
        /// frame break, then the slave list through IsSlaveChange.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Index 0 is RTU; a stored protocol other than RTU counts as changed.
                if (cbMode.SelectedIndex == 0 && m_ActivePortBaseInfo.UsdgProto != (ushort)EnumModbusProtocol.RTU)
                {   // RTU
                    return true;
                }

                if (cbMode.SelectedIndex == 1 && m_ActivePortBaseInfo.UsdgProto != (ushort)EnumModbusProtocol.ASCII)
                {   // ASCII
                    return true;
                }

                // On the V2 path the scan timeout is compared; on the V3 path the delay time is
                // compared instead, since the scan timeout box is hidden there.
                if (m_MbusSlaveInfos != null)
                {
                    if (mtbResponseTimeout.Text != m_ActiveMbusSlaveInfo.SlaveTimeout.ToString())
                    {
                        return true;
                    }
                    if (mtbScanTimeout.Text != m_ActiveMbusSlaveInfo.ScanTime.ToString())
                    {
                        return true;
                    }
                }
                else
                {
                    if (mtbResponseTimeout.Text != m_ActiveMbusSlaveInfoV3.SlaveTimeout.ToString())
                    {
                        return true;
                    }
                    if (mtbDelayTime.Text != m_ActiveMbusSlaveInfoV3.DelayTime.ToString())
                    {
                        return true;
                    }
                }
                // Frame break is compared on both paths, even while RTU is selected and the box is
                // hidden.
                if (mtbFrameBreak.Text != m_ActiveMbusMasterInfo.ASCIICharTimeout.ToString())
                {
                    return true;
                }
                if (IsSlaveChange())
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Called from any thread; off the UI thread it re-posts itself with BeginInvoke and
        /// returns at once, so the controls may still be enabled when it returns.
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
            }
            else
            {
                // Disabling the two group boxes disables every input on the form, since all
                // controls sit inside one of them.
                groupBox1.Enabled = false;
                gbxSerial.Enabled = false;
            }
        }

        /// <summary>
        /// Mirror of LockForm, with the same thread rule and the same early return off the UI
        /// thread.
        /// </summary>
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
            }
            else
            {
                groupBox1.Enabled = true;
                gbxSerial.Enabled = true;
            }
        }

        #region private
        /// <summary>
        /// Loads the active records into the controls and clears the list before refilling it;
        /// needs SetFormData to have set the active records first.
        /// </summary>
        public override void OnResetFormData()
        {
            if (m_ActivePortBaseInfo.UsdgProto == (ushort)EnumModbusProtocol.RTU)
            {
                cbMode.SelectedIndex = 0;
            }
            else
            {
                cbMode.SelectedIndex = 1;
            }
            // Called directly so the frame-break visibility always follows the mode just set,
            // whether or not the index changed.
            cbMode_SelectedIndexChanged(null, null);
            lvSlaveID.Items.Clear();

            if (m_MbusSlaveInfos != null)
            {
                // The limits are set before the text so the stored value is checked against the
                // device's own range; a value outside it leaves the box showing its current or
                // default text.
                mtbResponseTimeout.MaximumValue = (int)m_MbusSlaveInfos.MaxHostIdleTimeout;
                mtbResponseTimeout.MinimumValue = (int)m_MbusSlaveInfos.MinHostIdleTimeout;
                if (m_ActiveMbusSlaveInfo.SlaveTimeout >= mtbResponseTimeout.MinimumValue && m_ActiveMbusSlaveInfo.SlaveTimeout <= mtbResponseTimeout.MaximumValue)
                {
                    mtbResponseTimeout.Text = m_ActiveMbusSlaveInfo.SlaveTimeout.ToString();
                }
                
                if (m_ActiveMbusSlaveInfo.ScanTime >= mtbScanTimeout.MinimumValue && m_ActiveMbusSlaveInfo.ScanTime <= mtbScanTimeout.MaximumValue)
                {
                    mtbScanTimeout.Text = m_ActiveMbusSlaveInfo.ScanTime.ToString();
                }

                // The V2 record has no ID map, so each row's map column repeats the slave ID.
                for (int index = 0; index < m_ActiveMbusSlaveInfo.SlaveNum; index++)
                {
                    ListViewItem itm = lvSlaveID.Items.Add(m_ActiveMbusSlaveInfo.SlaveIDs[index].ToString());
                    itm.SubItems.Add(m_ActiveMbusSlaveInfo.IDDesc[index]);
                    itm.SubItems.Add(m_ActiveMbusSlaveInfo.SlaveIDs[index].ToString());
                }

                label8.Enabled = false;
                mtbIdMap.Enabled = false;
            }
            else
            {
                mtbResponseTimeout.MaximumValue = (int)m_ActiveMbusSlaveInfoV3.MaxHostIdleTimeout;
                mtbResponseTimeout.MinimumValue = (int)m_ActiveMbusSlaveInfoV3.MinHostIdleTimeout;
                if (m_ActiveMbusSlaveInfoV3.SlaveTimeout >= mtbResponseTimeout.MinimumValue && m_ActiveMbusSlaveInfoV3.SlaveTimeout <= mtbResponseTimeout.MaximumValue)
                {
                    mtbResponseTimeout.Text = m_ActiveMbusSlaveInfoV3.SlaveTimeout.ToString();
                }

                // The V3 record has no scan time, so its box and label are hidden.
                mtbScanTimeout.Visible = false;
                label3.Visible = false;
                mtbDelayTime.Text = m_ActiveMbusSlaveInfoV3.DelayTime.ToString();

                for (int index = 0; index < m_ActiveMbusSlaveInfoV3.SlaveNum; index++)
                {
                    ListViewItem itm = lvSlaveID.Items.Add(m_ActiveMbusSlaveInfoV3.SlaveIDs[index].ToString());
                    itm.SubItems.Add(m_ActiveMbusSlaveInfoV3.IDDesc[index]);
                    // A map is shown only from message version 0x104 and when it lies in 1..255;
                    // an IDMap of 0 means none, so for example ID 7 with IDMap 0 shows map 7, and
                    // ID 7 with IDMap 12 shows map 12.
                    if (m_ActiveMbusSlaveInfoV3.MessageVersion >= 0x104 && m_ActiveMbusSlaveInfoV3.IDMap[index] > 0 && m_ActiveMbusSlaveInfoV3.IDMap[index] < 256)
                    {
                        itm.SubItems.Add(m_ActiveMbusSlaveInfoV3.IDMap[index].ToString());
                    }
                    else
                    {
                        itm.SubItems.Add(m_ActiveMbusSlaveInfoV3.SlaveIDs[index].ToString());
                    }
                }

                // Records older than 0x104 cannot hold a map, so the map box is disabled;
                // mtbSalveId_TextChanged then copies the slave ID into it.
                if (m_ActiveMbusSlaveInfoV3.MessageVersion < 0x104)
                {
                    label8.Enabled = false;
                    mtbIdMap.Enabled = false;
                }
            }

            // Frame break uses the master record's ASCII character-timeout range, with the same
            // in-range check as the response timeout.
            mtbFrameBreak.MaximumValue = (int)m_MbusMasterInfos.MaxASCIICharTimeout;
            mtbFrameBreak.MinimumValue = (int)m_MbusMasterInfos.MinASCIICharTimeout;
            if (m_ActiveMbusMasterInfo.ASCIICharTimeout >= m_MbusMasterInfos.MinASCIICharTimeout && m_ActiveMbusMasterInfo.ASCIICharTimeout <= m_MbusMasterInfos.MaxASCIICharTimeout)
            {
                mtbFrameBreak.Text = m_ActiveMbusMasterInfo.ASCIICharTimeout.ToString();
            }
            base.OnResetFormData();
        }

        /// <summary>
        /// Writes the controls into the active records; the text boxes must hold numbers in range,
        /// because ushort.Parse and int.Parse throw on empty or bad text.
        /// </summary>
        public override void UpdateConfigData()
        {
            // Index 0 writes RTU and index 1 writes ASCII; the protocol is left alone when it
            // already matches.
            if (cbMode.SelectedIndex == 0 && m_ActivePortBaseInfo.UsdgProto != (ushort)EnumModbusProtocol.RTU)
            {   // RTU
                m_ActivePortBaseInfo.UsdgProto = (ushort)EnumModbusProtocol.RTU;
            }
            else if (cbMode.SelectedIndex == 1 && m_ActivePortBaseInfo.UsdgProto != (ushort)EnumModbusProtocol.ASCII)
            {   // ASCII
                m_ActivePortBaseInfo.UsdgProto = (ushort)EnumModbusProtocol.ASCII;
            }

            if (m_MbusSlaveInfos != null)
            {
                m_ActiveMbusSlaveInfo.SlaveTimeout = ushort.Parse(mtbResponseTimeout.Text);
                m_ActiveMbusSlaveInfo.ScanTime = int.Parse(mtbScanTimeout.Text);

                // The list is written only when IsSlaveChange finds a difference; entries beyond
                // the new SlaveNum in the arrays are left as they were.
                if (IsSlaveChange())
                {
                    int i = 0;
                    m_ActiveMbusSlaveInfo.SlaveNum = (ushort)lvSlaveID.Items.Count;
                    foreach (ListViewItem itm in lvSlaveID.Items)
                    {
                        // The V2 record takes only ID and description; the Map ID column is not
                        // written on this path.
                        m_ActiveMbusSlaveInfo.SlaveIDs[i] = uint.Parse(itm.Text);
                        m_ActiveMbusSlaveInfo.IDDesc[i] = itm.SubItems[1].Text;
                        i++;
                    }
                }

            }
            else
            {
                m_ActiveMbusSlaveInfoV3.SlaveTimeout = ushort.Parse(mtbResponseTimeout.Text);

                if (IsSlaveChange())
                {
                    int i = 0;
                    m_ActiveMbusSlaveInfoV3.SlaveNum = (ushort)lvSlaveID.Items.Count;
                    foreach (ListViewItem itm in lvSlaveID.Items)
                    {
                        m_ActiveMbusSlaveInfoV3.SlaveIDs[i] = ushort.Parse(itm.Text);
                        m_ActiveMbusSlaveInfoV3.IDDesc[i] = itm.SubItems[1].Text;
                        // A map equal to the slave ID is stored as 0, the form OnResetFormData
                        // reads as no map; for example row "9","","9" stores 0 and row "9","","14"
                        // stores 14.
                        if (itm.Text != itm.SubItems[2].Text)
                        {
                            m_ActiveMbusSlaveInfoV3.IDMap[i] = ushort.Parse(itm.SubItems[2].Text);
                        }
                        else
                        {
                            m_ActiveMbusSlaveInfoV3.IDMap[i] = 0;
                        }
                        i++;
                    }
                }

                // An empty delay box stores the box's DefaultValue, which the designer sets to
                // "0".
                if (mtbDelayTime.Text.Length > 0)
                {
                    m_ActiveMbusSlaveInfoV3.DelayTime = ushort.Parse(mtbDelayTime.Text);
                }
                else
                {
                    m_ActiveMbusSlaveInfoV3.DelayTime = ushort.Parse(mtbDelayTime.DefaultValue);
                }
            }
            m_ActiveMbusMasterInfo.ASCIICharTimeout = ushort.Parse(mtbFrameBreak.Text);
        }

        /// <summary>
        /// V2 entry point: takes the per-port arrays, picks entry index from each, loads the
        /// controls, then subscribes to the three records so outside changes reach the form.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 portInfos, PortMbusSlaveInfoV2 mbusSlaveInfos, PortMbusMasterInfoV2 mbusMasterInfos, int index)
        {
            m_PortInfos = portInfos;
            m_MbusSlaveInfos = mbusSlaveInfos;
            m_MbusMasterInfos = mbusMasterInfos;
            m_PortIndex = index;
            m_ActivePortBaseInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveMbusSlaveInfo = m_MbusSlaveInfos.MbusSlaveInfos[m_PortIndex];
            m_ActiveMbusMasterInfo = m_MbusMasterInfos.MbusMasterInfos[m_PortIndex];

            OnResetFormData();
            SubscribeConfigDataChange(m_ActivePortBaseInfo);
            SubscribeConfigDataChange(m_MbusSlaveInfos);
            SubscribeConfigDataChange(m_MbusMasterInfos);
        }

        /// <summary>
        /// V3 entry point: the slave record is already per-port, and device flags decide whether
        /// the slave list, map column and delay time are shown at all.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 portInfos, SinglePortMbusSlaveInfoV3 mbusSlaveInfoV3, PortMbusMasterInfoV2 mbusMasterInfos, int index)
        {
            m_PortInfos = portInfos;
            m_MbusMasterInfos = mbusMasterInfos;
            m_PortIndex = index;
            m_ActivePortBaseInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveMbusSlaveInfoV3 = mbusSlaveInfoV3;
            m_ActiveMbusMasterInfo = m_MbusMasterInfos.MbusMasterInfos[m_PortIndex];
 
            // Hiding groupBox1 hides scanning and the whole slave list when the device lacks the
            // ID-offset feature.
            groupBox1.Visible = m_Device.SupportMbusSlaveIDOffset;
            mtbIdMap.Visible = m_Device.SupportMbusSlaveIdMapping;
            label8.Visible = m_Device.SupportMbusSlaveIdMapping;
            
            lbDelayTime.Visible = m_Device.SupportMbusSlaveDelay;
            mtbDelayTime.Visible = m_Device.SupportMbusSlaveDelay;

            OnResetFormData();
            SubscribeConfigDataChange(m_ActivePortBaseInfo);
            SubscribeConfigDataChange(m_ActiveMbusSlaveInfoV3);
            SubscribeConfigDataChange(m_MbusMasterInfos);
        }

        /// <summary>
        /// Called from outside with each auto-scan reply; the scan thread in
        /// HandleMbusAutoScanReply reads this object on its next pass.
        /// </summary>
        public void UpdateMbusAutoScan(PortMbusAutoScanCmdV3 cmd)
        {
            m_MbusAutoScanResult = cmd;
        }

        /// <summary>
        /// Runs on its own thread for the V3 scan. It shows the progress form, sends Scan with the
        /// response timeout, then every 100 ms counts responding slaves in the latest reply and
        /// sends Get, until the reply status leaves Scanning or the count reaches the port's
        /// maximum; then it lists the results on the UI thread.
        /// </summary>
        public void HandleMbusAutoScanReply()
        {
            int maxSlaveNum;

            if (m_MbusSlaveInfos != null)
            {
                maxSlaveNum = (int)m_ActiveMbusSlaveInfo.MaxSlaveNum;
            }
            else
            {
                maxSlaveNum = (int)m_ActiveMbusSlaveInfoV3.MaxSlaveNum;
            }

            // m_ProgressForm was created by btScanSlaveID_Click before this thread started; Show
            // runs on the UI thread through BeginInvoke.
            ShowProgressForm(this, EventArgs.Empty);
            // Forces the first pass of the loop into the Scanning branch even before any reply has
            // come in.
            m_MbusAutoScanResult.ScanStatus = MbusAutoScanStatus.Scanning;
            MbusAutoScanEventArgs args = new MbusAutoScanEventArgs((ushort)m_PortIndex, MbusAutoScanCommand.Scan, (ushort)int.Parse(mtbResponseTimeout.Text), 0, 256);
            if (MbusAutoScanEvent != null)
            {
                MbusAutoScanEvent.Invoke(this, args);
            }

            bool loop = true;

            do
            {
                int response = 0;  // Slave Reply count for slave ids
                byte temp;

                for (temp = 0; temp < 255; temp++)
                {
                    // Reads the status of IDs 0 to 254 from the newest reply into m_SlaveStatus,
                    // which HandleMbusAutoScanComplete later reads.
                    m_SlaveStatus[temp] = (Byte)m_MbusAutoScanResult.GetSlaveStatus(temp);

                    if (m_SlaveStatus[temp] == 1)
                    {
                        response = response + 1;  // Number of response
                    }
                }

                switch (m_MbusAutoScanResult.ScanStatus)
                {
                    case MbusAutoScanStatus.Scanning:
                        m_StartSlaveId = m_MbusAutoScanResult.StartSlaveId;
                        m_EndSlaveId = m_MbusAutoScanResult.EndSlaveId;
                        m_CurrentSlaveId = m_MbusAutoScanResult.CurrentSlaveId;
                        UpdateProgressForm(this, EventArgs.Empty);
                        Thread.Sleep(100);
                        // Stops early once as many slaves answered as the port can hold; for
                        // example with MaxSlaveNum 32 the loop ends at the 32nd responder even if
                        // the scan is still running.
                        if (response < maxSlaveNum)
                        {
                            args = new MbusAutoScanEventArgs((ushort)m_PortIndex, MbusAutoScanCommand.Get, 0, 0, 0);
                            if (MbusAutoScanEvent != null)
                            {
                                MbusAutoScanEvent.Invoke(this, args);
                            }

                        }
                        else
                        {
                            loop = false;
                        }
                        break;
                    // Any status other than Scanning, such as after a Cancel or the end of the
                    // scan, ends the loop.
                    default:
                        loop = false;
                        break;
                }
            }
            while (loop);

            // The list is rebuilt from the last statuses read, whatever ended the loop.
            HandleMbusAutoScanComplete(this, EventArgs.Empty);
        }


        /// <summary>
        /// V2 scan result, possibly called on another thread; it re-posts itself to the list view's
        /// thread and there replaces the whole list with the scanned IDs.
        /// </summary>
        public void OnScanSlaveIDListRefreshed(SlaveIDListInfoV2 slaveIDListInfo, bool queryResult)
        {
            if (lvSlaveID.InvokeRequired)
            {
                lvSlaveID.BeginInvoke(new SiteSurveyListRefreshedEventHandler(OnScanSlaveIDListRefreshed), new object[] { slaveIDListInfo, queryResult });
            }
            else
            {
                int maxSlaveNum;

                if (m_MbusSlaveInfos != null)
                {
                    maxSlaveNum = (int)m_ActiveMbusSlaveInfo.MaxSlaveNum;
                }
                else
                {
                    maxSlaveNum = (int)m_ActiveMbusSlaveInfoV3.MaxSlaveNum;
                }

                lvSlaveID.Items.Clear();
                // When queryResult is false the list stays empty, and the scan button is still
                // re-enabled below.
                if (queryResult)
                {
                    // Bounded by both SlaveNum and the array length, so a count larger than the
                    // array cannot index past it.
                    for (int k = 0; k < slaveIDListInfo.SlaveNum && k < slaveIDListInfo.SlaveIDs.Length; k++)
                    {
                        // Masking with 0xFF keeps the index within the 256-entry m_MarkSlaveID;
                        // for example 0x0105 becomes 5.
                        int i = (int)(slaveIDListInfo.SlaveIDs[k] & 0xFF);
                        if (lvSlaveID.Items.Count >= maxSlaveNum)
                        {
                            break;
                        }
                        if (!m_MarkSlaveID[i])		// Check SlaveID exist?
                        {
                            m_MarkSlaveID[i] = true;

                            ListViewItem itm = lvSlaveID.Items.Add(i.ToString());
                            itm.SubItems.Add(string.Empty);
                            itm.SubItems.Add(i.ToString());
                        }
                        else
                        {
                            // The slave's own ID is already taken as a map, so the lowest free map
                            // ID from 1 is used; for example ID 5 with 1 to 5 marked and 6 free
                            // gets row "5","","6". If none is free the slave is left out.
                            for (int j = 1; j < 256; j++)
                            {
                                if (!m_MarkSlaveID[j])
                                {
                                    m_MarkSlaveID[j] = true;

                                    ListViewItem itm2 = lvSlaveID.Items.Add(i.ToString());
                                    itm2.SubItems.Add(string.Empty);
                                    itm2.SubItems.Add(j.ToString());
                                    break;
                                }
                            }
                        }
                    }
                }

                // Re-enables the button disabled by btScanSlaveID_Click and reports the new list
                // as a form change.
                btScanSlaveID.Enabled = true;
                OnFormDataChanged();
            }
        }

        /// <summary>
        /// Linear search of the Map ID column by exact text, so "5" does not match "05".
        /// </summary>
        public bool IsMapIdExist(string mapID)
        {
            foreach (ListViewItem itm in lvSlaveID.Items)
            {
                if (itm.SubItems[2].Text.CompareTo(mapID) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports whether the list differs from the active record: a different count, or any row
        /// whose ID and description (and on V3, its map) match no stored entry. Row order is not
        /// compared.
        /// </summary>
        protected virtual bool IsSlaveChange()
        {
            if (m_MbusSlaveInfos != null)
            {
                if (lvSlaveID.Items.Count != m_ActiveMbusSlaveInfo.SlaveNum)
                {
                    return true;
                }

                bool match = false;
                foreach (ListViewItem itm in lvSlaveID.Items)
                {
                    match = false;
                    for (int i = 0; i < m_ActiveMbusSlaveInfo.SlaveNum; i++)
                    {
                        if (m_ActiveMbusSlaveInfo.SlaveIDs[i].ToString().CompareTo(itm.Text) == 0 && m_ActiveMbusSlaveInfo.IDDesc[i].CompareTo(itm.SubItems[1].Text) == 0)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (match == false)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (lvSlaveID.Items.Count != m_ActiveMbusSlaveInfoV3.SlaveNum)
                {
                    return true;
                }

                bool match = false;
                foreach (ListViewItem itm in lvSlaveID.Items)
                {
                    match = false;
                    for (int i = 0; i < m_ActiveMbusSlaveInfoV3.SlaveNum; i++)
                    {
                        // A stored IDMap of 0 matches a row whose map equals its own ID, the form
                        // UpdateConfigData turns into 0.
                        if (m_ActiveMbusSlaveInfoV3.SlaveIDs[i].ToString().CompareTo(itm.Text) == 0 && m_ActiveMbusSlaveInfoV3.IDDesc[i].CompareTo(itm.SubItems[1].Text) == 0 && m_ActiveMbusSlaveInfoV3.IDMap[i].Equals((ushort)0) && itm.SubItems[2].Text.CompareTo(itm.Text) == 0)
                        {
                            match = true;
                            break;
                        }
                        else if (m_ActiveMbusSlaveInfoV3.SlaveIDs[i].ToString().CompareTo(itm.Text) == 0 && m_ActiveMbusSlaveInfoV3.IDDesc[i].CompareTo(itm.SubItems[1].Text) == 0 && m_ActiveMbusSlaveInfoV3.IDMap[i].ToString().CompareTo(itm.SubItems[2].Text) == 0)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (match == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Raised from FireScanSlaveIDThread, so subscribers run on that worker thread.
        /// </summary>
        protected virtual void OnScanSlaveID()
        {
            if (ScanSlaveID != null)
            {
                ScanSlaveID(this, new NumericEventArgs(m_PortIndex));
            }
        }

        protected virtual void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Sends Cancel; the scan thread keeps polling until a reply's status leaves Scanning, and
        /// only then closes the progress form.
        /// </summary>
        protected void ProgressForm_OnUserCanceled(object sender, EventArgs e)
        {
            MbusAutoScanEventArgs args = new MbusAutoScanEventArgs((ushort)m_PortIndex, MbusAutoScanCommand.Cancel, 0, 0, 0);
            if (MbusAutoScanEvent != null)
            {
                MbusAutoScanEvent.Invoke(this, args);
            }
        }
        #endregion

        #region Handler
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The frame-break box and its label are shown only for ASCII, index 1.
            label6.Visible =  mtbFrameBreak.Visible = (cbMode.SelectedIndex == 1); 
            OnFormDataChanged();
        }

        /// <summary>
        /// Disables the button until the scan finishes, marks map IDs already taken according to
        /// MapIdCheckEvent, then starts the V2 event thread or the V3 polling thread.
        /// </summary>
        private void btScanSlaveID_Click(object sender, EventArgs e)
        {
            btScanSlaveID.Enabled = false;

            // ID 0 is never checked or marked, so it is never handed out as a map ID.
            for (int i = 1; i < 256; i++)
            {
                if (CheckMapID(i.ToString()))
                {
                    m_MarkSlaveID[i] = true;
                }
                else
                {
                    m_MarkSlaveID[i] = false;
                }
            }

            if (m_MbusSlaveInfos != null)
            {
                Thread t = new Thread(FireScanSlaveIDThread);
                t.Name = "FireScanSlaveIDThread";
                t.Start();
            }
            else
            {
                m_ProgressForm = new ProgressCountingForm();
                m_ProgressForm.OnUserCanceled += new EventHandler(ProgressForm_OnUserCanceled);
                m_ProgressForm.Caption = m_AutoScanProcessFormCaption;
                m_ProgressForm.CanCancel = true;
                // The bar starts with a range of 256; UpdateProgressForm resets it from the
                // reply's end ID.
                m_ProgressForm.ConfigProgressBar(256, 1, 1, ProgressBarStyle.Continuous);
                m_ProgressForm.Info = m_AutoScanProcessFormInfo;
                m_ProgressForm.UpdateProgressBar(0);
                m_ProgressForm.Message = string.Empty;
                Thread t = new Thread(HandleMbusAutoScanReply);
                t.Name = "HandleMbusAutoScanReply";
                t.Start();
            }
        }

        /// <summary>
        /// Runs on the UI thread, closes the progress form and rebuilds the list from m_SlaveStatus
        /// for IDs 1 to 255, using the same free-map-ID rule as OnScanSlaveIDListRefreshed.
        /// </summary>
        private void HandleMbusAutoScanComplete(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(HandleMbusAutoScanComplete), new object[] { sender, e });
            }
            else
            {
                // Null when the V2 path is in use or the form is already closed.
                if (m_ProgressForm != null)
                {
                    m_ProgressForm.Close();
                    m_ProgressForm = null;
                }
                int maxSlaveNum = 0;

                if (m_MbusSlaveInfos != null)
                {
                    maxSlaveNum = (int)m_ActiveMbusSlaveInfo.MaxSlaveNum;
                }
                else
                {
                    maxSlaveNum = (int)m_ActiveMbusSlaveInfoV3.MaxSlaveNum;
                }

                lvSlaveID.Items.Clear();
                for (int i = 1; i < 256; i++)
                {
                    if (m_SlaveStatus[i] == 1)
                    {
                        // Stops once the list holds the port's maximum number of slaves.
                        if (lvSlaveID.Items.Count >= maxSlaveNum)
                        {
                            break;
                        }
                        if (!m_MarkSlaveID[i])		// Check SlaveID exist?
                        {
                            m_MarkSlaveID[i] = true;

                            ListViewItem itm = lvSlaveID.Items.Add(i.ToString());
                            itm.SubItems.Add(string.Empty);
                            itm.SubItems.Add(i.ToString());
                        }
                        else
                        {
                            for (int j = 1; j < 256; j++)
                            {
                                if (!m_MarkSlaveID[j])
                                {
                                    m_MarkSlaveID[j] = true;

                                    ListViewItem itm2 = lvSlaveID.Items.Add(i.ToString());
                                    itm2.SubItems.Add(string.Empty);
                                    itm2.SubItems.Add(j.ToString());
                                    break;
                                }
                            }
                        }
                    }
                }

                btScanSlaveID.Enabled = true;
                OnFormDataChanged();
            }
        }

        /// <summary>
        /// Must only run after m_ProgressForm has been created, since it calls Show without a null
        /// check.
        /// </summary>
        private void ShowProgressForm(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(ShowProgressForm), new object[] { sender, e });
            }
            else
            {
                m_ProgressForm.Show();
            }
        }

        /// <summary>
        /// Posted from the scan thread after each Scanning reply; it does nothing once the progress
        /// form has been cleared.
        /// </summary>
        private void UpdateProgressForm(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(UpdateProgressForm), new object[] { sender, e });
            }
            else
            {
                if (m_ProgressForm != null)
                {
                    m_ProgressForm.ConfigProgressBar(m_EndSlaveId, 0, 1, ProgressBarStyle.Continuous);
                    m_ProgressForm.UpdateProgressBar(m_CurrentSlaveId);
                    m_ProgressForm.Message = m_AutoScanProcessFormMessage.Replace("%CurrentSlaveId%", m_CurrentSlaveId.ToString());
                    // The total shown is end minus start, while the bar's maximum is the end ID
                    // itself.
                    m_ProgressForm.Message = m_ProgressForm.Message.Replace("%TotalSlaveId%", (m_EndSlaveId - m_StartSlaveId).ToString());
                }
            }
        }

        /// <summary>
        /// Thread entry for the V2 scan so ScanSlaveID subscribers do not block the UI thread.
        /// </summary>
        private void FireScanSlaveIDThread()
        {
            OnScanSlaveID();
        }

        private void mtbResponseTimeout_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbFrameBreak_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbScanTimeout_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Adds a row in Add mode, or overwrites the selected row in Edit mode, after checking the
        /// list limit (Add only), duplicate slave or map IDs in other rows, and MapIdCheckEvent.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (btnAdd.Text == m_Message6)
            {
                if (m_MbusSlaveInfos != null)
                {
                    if (m_ActiveMbusSlaveInfo.MaxSlaveNum == lvSlaveID.Items.Count)
                    {
                        MessageBox.Show(m_Message4.Replace("%MaxSlaveNum%", m_ActiveMbusSlaveInfo.MaxSlaveNum.ToString()));
                        return;
                    }
                }
                else
                {
                    if (m_ActiveMbusSlaveInfoV3.MaxSlaveNum == lvSlaveID.Items.Count)
                    {
                        MessageBox.Show(m_Message4.Replace("%MaxSlaveNum%", m_ActiveMbusSlaveInfoV3.MaxSlaveNum.ToString()));
                        return;
                    }
                }

                // An empty map ID defaults to the slave ID; for example slave 12 with no map
                // becomes row "12",desc,"12".
                if (mtbIdMap.Text.Length == 0)
                {
                    mtbIdMap.Text = mtbSalveId.Text;
                }
            }

            // The selected row, matched by its ID text, is skipped, so an edited row can keep its
            // own IDs.
            foreach (ListViewItem itm in lvSlaveID.Items)
            {
                if (lvSlaveID.SelectedItems.Count > 0)
                {
                    if (itm.Text == lvSlaveID.SelectedItems[0].Text)
                    {
                        continue;
                    }
                }

                if (itm.Text.CompareTo(mtbSalveId.Text) == 0)
                {
                    MessageBox.Show(m_Message5);
                    return;
                }
                else if (itm.SubItems[2].Text.CompareTo(mtbIdMap.Text) == 0)
                {
                    MessageBox.Show(m_Message5);
                    return;
                }
            }

            // Also rejects a map ID that the MapIdCheckEvent subscriber reports as taken, with the
            // same message.
            if (CheckMapID())
            {
                MessageBox.Show(m_Message5);
                return;
            }

            if (btnAdd.Text == m_Message6)
            {

                ListViewItem itm = lvSlaveID.Items.Add(mtbSalveId.Text);
                itm.SubItems.Add(textBox1.Text);
                itm.SubItems.Add(mtbIdMap.Text);
            }
            else
            {
                lvSlaveID.SelectedItems[0].Text = mtbSalveId.Text;
                lvSlaveID.SelectedItems[0].SubItems[1].Text = textBox1.Text;
                lvSlaveID.SelectedItems[0].SubItems[2].Text = mtbIdMap.Text;
                // Deselecting fires lvSlaveID_SelectedIndexChanged, which clears the editors and
                // returns the button to Add.
                lvSlaveID.SelectedItems[0].Selected = false;
                btScanSlaveID.Focus();
            }

            OnFormDataChanged();
        }

        /// <summary>
        /// Removes the selected row and clears the editors; a click with nothing selected does
        /// nothing.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvSlaveID.SelectedItems.Count <= 0)
            {
                return;
            }

            lvSlaveID.Items.Remove(lvSlaveID.SelectedItems[0]);

            OnFormDataChanged();
            mtbSalveId.Clear();
            textBox1.Clear();
            mtbIdMap.Clear();
        }

        /// <summary>
        /// Handles changes to both the slave ID and the map ID boxes. It enables Add only when the
        /// slave ID is not empty and neither ID is used by another row.
        /// </summary>
        private void mtbSalveId_TextChanged(object sender, EventArgs e)
        {
            if (mtbSalveId.Text.Length == 0)
            {
                btnAdd.Enabled = false;
                return;
            }

            // With the map box hidden or disabled, the map always follows the slave ID.
            if (!mtbIdMap.Visible || !mtbIdMap.Enabled)
            {
                mtbIdMap.Text = mtbSalveId.Text;
            }

            foreach (ListViewItem itm in lvSlaveID.Items)
            {
                if (lvSlaveID.SelectedItems.Count > 0)
                {
                    if (itm.Text == lvSlaveID.SelectedItems[0].Text)
                    {
                        continue;
                    }
                }

                if (itm.Text.CompareTo(mtbSalveId.Text) == 0)
                {
                    btnAdd.Enabled = false;
                    return;
                }
                else if (itm.SubItems[2].Text.CompareTo(mtbIdMap.Text) == 0)
                {
                    btnAdd.Enabled = false;
                    return;
                }
            }

            btnAdd.Enabled = true;
        }

        /// <summary>
        /// Loads the selected row into the editors and switches the button to Edit; with no
        /// selection it clears them and returns to Add.
        /// </summary>
        private void lvSlaveID_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvSlaveID.SelectedItems.Count <= 0)
            {
                mtbSalveId.Clear();
                textBox1.Clear();
                mtbIdMap.Clear();
                btnAdd.Text = m_Message6;
                btnDelete.Enabled = false;

                return;
            }

            // Setting these texts fires mtbSalveId_TextChanged, and Enabled is set to true
            // afterwards so Edit stays available for the row's own IDs.
            mtbSalveId.Text = lvSlaveID.SelectedItems[0].Text;
            textBox1.Text = lvSlaveID.SelectedItems[0].SubItems[1].Text;
            mtbIdMap.Text = lvSlaveID.SelectedItems[0].SubItems[2].Text;
            btnAdd.Text = m_Message7;
            btnAdd.Enabled = true;
            btnDelete.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Checks the map ID currently in the map box.
        /// </summary>
        private bool CheckMapID()
        {
            return CheckMapID(mtbIdMap.Text);
        }
        /// <summary>
        /// True only when a MapIdCheckEvent subscriber exists and reports the map ID for this port
        /// as taken.
        /// </summary>
        private bool CheckMapID(string mapID)
        {
            return (MapIdCheckEvent != null) && (MapIdCheckEvent.Invoke(this, new MbusCheckMapIdEventArgs(m_PortIndex, mapID)));
        }
    }
}
