using System;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using SelbeVex;
using JALBEBEXConfigOld;
using System.Net;
using ObdaTia;
using System.Net.Sockets;

namespace SelviRo
{
    public partial class DeviceAccessibleConfigFormV1 : DeviceAccessibleConfigForm
    {
        /// <summary>
        /// Ethernet settings; btAdd_Click reads its IP, so SetFormData must run before any add.
        /// </summary>
        EthInfoV1 m_EthInfoV1;
        /// <summary>
        /// Device record used by the first overload of SetFormData; when both this and
        /// m_PortUsdgInfoV1 are set, every branch in this class uses this one.
        /// </summary>
        DevInfoV1 m_DevInfoV1;
        /// <summary>
        /// Record used by the second overload of SetFormData; its host list has a fixed capacity of
        /// 32 entries, as seen in GetMaxNumber and UpdateConfigData.
        /// </summary>
        PortUsdgInfoV1 m_PortUsdgInfoV1;

        /// <summary>
        /// Chains to the device constructor with a null device.
        /// </summary>
        public DeviceAccessibleConfigFormV1()
            : this(null)
        {
        }

        public DeviceAccessibleConfigFormV1(DeviceBase device)
            : base(device)
        {
            // InitializeComponent creates the controls and assigns fresh LanguageDataNode,
            // LayoutDataNode and ResourceDataNode objects, so LoadDataNode runs after it.
            InitializeComponent();

            LoadDataNode("DeviceAccessibleConfigFormV1");
        }

        /// <summary>
        /// True when the controls differ from the bound record; with no record bound it is false.
        /// </summary>
        public override Boolean IsDirty
        {
            get
            {
                if (m_DevInfoV1 != null)
                {
                    // The check box state disagrees with the record: no host is stored but the box
                    // is checked. Only the checked state is compared, not the address text.
                    if (m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && cbIP.Checked)
                        return true;

                    if (!m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && !cbIP.Checked)
                        return true;

                    // Without an accessible list only the configuration host matters, so the list
                    // controls are ignored here.
                    if (!m_DevInfoV1.HasAccessibleList)
                        return false;

                    // Quick mismatch checks before the element-wise comparison: stored entries
                    // while radioButton1 is checked, or differing counts.
                    if ((radioButton1.Checked && m_DevInfoV1.MBHostNum != 0) || (lbAccessibleIPs.Items.Count != m_DevInfoV1.MBHostNum))
                        return true;

                    // Every list entry must appear among the first MBHostNum stored addresses.
                    // IPAddress.Parse throws if an entry is not a valid address.
                    foreach (String s in lbAccessibleIPs.Items)
                    {
                        Boolean SameFlag = false;
                        IPAddress ip = IPAddress.Parse(s);

                        for (int n = 0; n < m_DevInfoV1.MBHostNum; n++)
                            if (m_DevInfoV1.MBHostIPs[n].Equals(ip))
                            {
                                SameFlag = true;
                                break;
                            }

                        if (!SameFlag)
                            return true;
                    }

                    // The reverse check is also needed when counts match but one side repeats an
                    // address: list {A, A} against stored {A, B} passes the first loop but fails
                    // here on B.
                    for (int n = 0; n < m_DevInfoV1.MBHostNum; n++)
                    {
                        Boolean SameFlag = false;

                        foreach (object o in lbAccessibleIPs.Items)
                            if (IPAddress.Parse((String)o).Equals(m_DevInfoV1.MBHostIPs[n]))
                            {
                                SameFlag = true;
                                break;
                            }

                        if (!SameFlag)
                            return true;
                    }
                }
                else if (m_PortUsdgInfoV1 != null)
                {
                    // Same checks as the DevInfoV1 branch, except the list comparison runs without
                    // a HasAccessibleList check.
                    if (m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && cbIP.Checked)
                        return true;

                    if (!m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && !cbIP.Checked)
                        return true;

                    if ((radioButton1.Checked && m_PortUsdgInfoV1.HostNum != 0) || (lbAccessibleIPs.Items.Count != m_PortUsdgInfoV1.HostNum))
                        return true;

                    foreach (String s in lbAccessibleIPs.Items)
                    {
                        Boolean SameFlag = false;
                        IPAddress ip = IPAddress.Parse(s);

                        for (int n = 0; n < m_PortUsdgInfoV1.HostNum; n++)
                            if (m_PortUsdgInfoV1.HostIPs[n].Equals(ip))
                            {
                                SameFlag = true;
                                break;
                            }

                        if (!SameFlag)
                            return true;
                    }

                    for (int n = 0; n < m_PortUsdgInfoV1.HostNum; n++)
                    {
                        Boolean SameFlag = false;

                        foreach (object o in lbAccessibleIPs.Items)
                            if (IPAddress.Parse((String)o).Equals(m_PortUsdgInfoV1.HostIPs[n]))
                            {
                                SameFlag = true;
                                break;
                            }

                        if (!SameFlag)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Fills the check box and the accessible IP list from the bound record, rebuilding the
        /// list in ascending order, then sets the radio buttons, the group box text and the lock
        /// state.
        /// </summary>
        public override void OnResetFormData()
        {
            if (m_DevInfoV1 != null)
            {
                #region Reset the ConfigHostIP
                // No configuration host is stored, so the box starts unchecked and shows a
                // suggested local address for the user to opt into.
                if (m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0"))
                {
                    cbIP.Checked = false;
                    cbIP.Enabled = true;

                    // The suggestion is the device's LocalIP if known; otherwise the first local
                    // address whose family matches BindingIP, or IPv4 when BindingIP is null. If
                    // no local address matches, the text is left unchanged.
                    if (m_Device.LocalIP != null)
                        cbIP.Text = m_Device.LocalIP.ToString();
                    else
                    {
                        AddressFamily addressFamily;

                        if (m_Device.BindingIP != null)
                            addressFamily = m_Device.BindingIP.AddressFamily;
                        else
                            addressFamily = AddressFamily.InterNetwork;

                        foreach (IPAddress ip in SelnoviaNetUtil.GetLocalIPs())
                            if (ip.AddressFamily == addressFamily)
                            {
                                cbIP.Text = ip.ToString();
                                break;
                            }
                    }
                }
                else
                {
                    // A stored host is shown checked. If that address is not one of this machine's
                    // local IPs, the box is disabled so it cannot be toggled from here.
                    cbIP.Checked = true;
                    cbIP.Text = m_DevInfoV1.ConfigHostIP.ToString();

                    if (!SelnoviaNetUtil.GetLocalIPs().Contains(m_DevInfoV1.ConfigHostIP))
                        cbIP.Enabled = false;
                }
                #endregion

                #region re-fill configuration accessible IP list
                // The lock state is applied before the early return below, so it takes effect even
                // without an accessible list.
                if (m_Device.FormLocked)
                    LockForm();
                else
                    UnlockForm();

                // This return also skips RememberShownTexts at the end of the method.
                if (!m_DevInfoV1.HasAccessibleList)
                    return;

                lbAccessibleIPs.Items.Clear();

                // Insertion sort: each stored address is placed before the first list entry with a
                // larger number from IPAddressToAddress. An entry compared equal to IPAddress.None
                // ends the fill loop early.
                for (int n = 0; n < m_DevInfoV1.MBHostNum; n++)
                {
                    if (m_DevInfoV1.MBHostIPs[n] == IPAddress.None)
                        break;

                    int InsertPos = 0;

                    if (lbAccessibleIPs.Items.Count == 0)
                    {
                        // The first entry goes straight into the empty list, and an address whose
                        // text is empty aborts the reset with m_Message4.
                        if (m_DevInfoV1.MBHostIPs[n].ToString().Equals(String.Empty))
                            throw new Exception(m_Message4);

                        lbAccessibleIPs.Items.Add(m_DevInfoV1.MBHostIPs[n].ToString());
                    }
                    else
                        foreach (String s in lbAccessibleIPs.Items)
                        {
                            // The enumeration is safe because the list is modified only
                            // immediately before the break.
                            uint tmpIndex1 = SelnoviaNetUtil.IPAddressToAddress(m_DevInfoV1.MBHostIPs[n]);
                            uint tmpIndex2 = 0;

                            try
                            {
                                tmpIndex2 = SelnoviaNetUtil.IPAddressToAddress(IPAddress.Parse(s));
                            }
                            catch (Exception exp)
                            {
                                SelnoviaLog.LogException(exp, this.ToString());
                                // An entry that fails to parse is logged and skipped without
                                // advancing InsertPos.
                                continue;
                            }

                            // Equal numbers do not insert here, so an equal address goes after the
                            // existing one.
                            if (tmpIndex1 < tmpIndex2)
                            {
                                lbAccessibleIPs.Items.Insert(InsertPos, m_DevInfoV1.MBHostIPs[n].ToString());
                                break;
                            }
                            InsertPos += 1;
                        }

                    // InsertPos equals Count only when no insert happened. For example, with two
                    // entries both smaller than the new one, InsertPos reaches 2 and the address
                    // is appended; after an insert at position 1, Count becomes 3 and nothing is
                    // appended.
                    if (InsertPos == lbAccessibleIPs.Items.Count)
                        lbAccessibleIPs.Items.Add(m_DevInfoV1.MBHostIPs[n].ToString());
                }

                // A shorter list means the loop stopped early at a sentinel, or an entry was
                // skipped; this is logged, not thrown.
                if (lbAccessibleIPs.Items.Count != m_DevInfoV1.MBHostNum)
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message5);

                if (lbAccessibleIPs.Items.Count > 0)
                    btDelete.Enabled = true;

                // radioButton1 stands for an empty stored list, and radioButton2 for a non-empty
                // one.
                radioButton1.Checked = (m_DevInfoV1.MBHostNum == 0);
                radioButton2.Checked = !radioButton1.Checked;

                // Called directly because CheckedChanged does not fire when the value is
                // unchanged, so the handler's effects still follow the restored state.
                radioButton_CheckedChanged(null, null);
                UpdateGroupBoxText();
                #endregion
            }
            else if (m_PortUsdgInfoV1 != null)
            {
                #region Reset configuration bind IP
                // Same steps as the DevInfoV1 branch, using HostNum and HostIPs.
                if (m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0"))
                {
                    cbIP.Checked = false;
                    cbIP.Enabled = true;

                    if (m_Device.LocalIP != null)
                        cbIP.Text = m_Device.LocalIP.ToString();
                    else
                    {
                        AddressFamily addressFamily;

                        if (m_Device.BindingIP != null)
                            addressFamily = m_Device.BindingIP.AddressFamily;
                        else
                            addressFamily = AddressFamily.InterNetwork;

                        foreach (IPAddress ip in SelnoviaNetUtil.GetLocalIPs())
                            if (ip.AddressFamily == addressFamily)
                            {
                                cbIP.Text = ip.ToString();
                                break;
                            }
                    }
                }
                else
                {
                    cbIP.Checked = true;
                    cbIP.Text = m_PortUsdgInfoV1.ConfigHostIP.ToString();

                    if (!SelnoviaNetUtil.GetLocalIPs().Contains(m_PortUsdgInfoV1.ConfigHostIP))
                        cbIP.Enabled = false;
                }
                #endregion

                #region re-fill configuration accessible IP list
                if (m_Device.FormLocked)
                    LockForm();
                else
                    UnlockForm();

                if (!m_PortUsdgInfoV1.HasAccessibleList)
                    return;

                lbAccessibleIPs.Items.Clear();

                for (int n = 0; n < m_PortUsdgInfoV1.HostNum; n++)
                {
                    // Here the fill loop stops at the first entry whose text is 0.0.0.0.
                    if (m_PortUsdgInfoV1.HostIPs[n].ToString().Equals("0.0.0.0"))
                        break;

                    // Find the correct insert position.
                    int InsertPos = 0;

                    if (lbAccessibleIPs.Items.Count == 0)
                    {
                        if (m_PortUsdgInfoV1.HostIPs[n].ToString().Equals(String.Empty))
                            throw new Exception(m_Message4);

                        lbAccessibleIPs.Items.Add(m_PortUsdgInfoV1.HostIPs[n].ToString());
                    }
                    else
                        foreach (String s in lbAccessibleIPs.Items)
                        {
                            uint tmpIndex1 = SelnoviaNetUtil.IPAddressToAddress(m_PortUsdgInfoV1.HostIPs[n]);
                            uint tmpIndex2 = 0;

                            try
                            {
                                tmpIndex2 = SelnoviaNetUtil.IPAddressToAddress(IPAddress.Parse(s));
                            }
                            catch (Exception exp)
                            {
                                SelnoviaLog.LogException(exp, this.ToString());
                                continue;
                            }

                            if (tmpIndex1 < tmpIndex2)
                            {
                                lbAccessibleIPs.Items.Insert(InsertPos, m_PortUsdgInfoV1.HostIPs[n].ToString());
                                break;
                            }
                            InsertPos += 1;
                        }

                    if (InsertPos == lbAccessibleIPs.Items.Count)
                        lbAccessibleIPs.Items.Add(m_PortUsdgInfoV1.HostIPs[n].ToString());
                }

                if (lbAccessibleIPs.Items.Count != m_PortUsdgInfoV1.HostNum)
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message5);

                if (lbAccessibleIPs.Items.Count > 0)
                    btDelete.Enabled = true;

                radioButton1.Checked = (m_PortUsdgInfoV1.HostNum == 0);
                radioButton2.Checked = !radioButton1.Checked;

                radioButton_CheckedChanged(null, null);
                UpdateGroupBoxText();
                #endregion
            }
            // Reached only when the branch above did not return early.
            RememberShownTexts();
        }

        /// <summary>
        /// Copies the controls back into the bound record; it does nothing unless IsDirty reports a
        /// difference.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (!IsDirty)
                return;

            if (m_DevInfoV1 != null)
            {
                #region Update the ConfigHostIP
                // Only a change in checked state is written: checking stores the box text as the
                // host, and unchecking stores 0.0.0.0. A host that was already set keeps its
                // address while the box stays checked.
                if (m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && cbIP.Checked)
                    m_DevInfoV1.ConfigHostIP = IPAddress.Parse(cbIP.Text);
                else if (!m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && !cbIP.Checked)
                    m_DevInfoV1.ConfigHostIP = new IPAddress(0);
                #endregion

                if (!m_DevInfoV1.HasAccessibleList)
                    return;

                // radioButton1 clears every slot up to MaxMBHostNum and sets the count to zero,
                // whatever the list still holds.
                if (radioButton1.Checked)
                {
                    for (int n = 0; n < m_DevInfoV1.MaxMBHostNum; n++)
                        m_DevInfoV1.SetMBHostIP(n, new IPAddress(0));
                    m_DevInfoV1.MBHostNum = 0;
                }
                else
                {
                    // List entries fill the leading slots in their sorted order, and the remaining
                    // slots up to MaxMBHostNum are zeroed.
                    for (int n = 0; n < m_DevInfoV1.MaxMBHostNum; n++)
                    {
                        if (n < lbAccessibleIPs.Items.Count)
                            m_DevInfoV1.SetMBHostIP(n, IPAddress.Parse((String)lbAccessibleIPs.Items[n]));
                        else
                            m_DevInfoV1.SetMBHostIP(n, new IPAddress(0));
                    }

                    // The count fits in a ushort because btAdd_Click stops adding once
                    // GetMaxNumber is reached.
                    m_DevInfoV1.MBHostNum = (ushort)lbAccessibleIPs.Items.Count;
                }
            }
            else if (m_PortUsdgInfoV1 != null)
            {
                #region Update the ConfigHostIP
                if (m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && cbIP.Checked)
                    m_PortUsdgInfoV1.ConfigHostIP = IPAddress.Parse(cbIP.Text);
                else if (!m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0") && !cbIP.Checked)
                    m_PortUsdgInfoV1.ConfigHostIP = new IPAddress(0);
                #endregion

                // The fixed 32 slots match the value GetMaxNumber returns for this record type.
                if (radioButton1.Checked)
                {
                    for (int n = 0; n < 32; n++)
                        m_PortUsdgInfoV1.SetHostIP(n, new IPAddress(0));

                    m_PortUsdgInfoV1.HostNum = 0;
                }
                else
                {
                    for (int n = 0; n < 32; n++)
                    {
                        if (n < lbAccessibleIPs.Items.Count)
                            m_PortUsdgInfoV1.SetHostIP(n, IPAddress.Parse((String)lbAccessibleIPs.Items[n]));
                        else
                            m_PortUsdgInfoV1.SetHostIP(n, new IPAddress(0));
                    }

                    m_PortUsdgInfoV1.HostNum = (ushort)lbAccessibleIPs.Items.Count;
                }
            }
        }

        /// <summary>
        /// Binds a device record. Without an accessible list the list group is hidden and groupBox3
        /// moves into its place. The controls are filled before the change subscriptions are made.
        /// </summary>
        public void SetFormData(EthInfoV1 ethInfoV1, DevInfoV1 devInfoV1)
        {
            m_EthInfoV1 = ethInfoV1;
            m_DevInfoV1 = devInfoV1;

            if (!m_DevInfoV1.HasAccessibleList)
            {
                groupBox2.Visible = false;
                groupBox3.Location = groupBox2.Location;
            }

            OnResetFormData();
            SubscribeConfigDataChange(m_EthInfoV1);
            SubscribeConfigDataChange(m_DevInfoV1);
        }

        /// <summary>
        /// Binds a port record. The list group stays visible, and m_DevInfoV1 is not cleared.
        /// </summary>
        public void SetFormData(EthInfoV1 ethInfoV1, PortUsdgInfoV1 portUsdgInfoV1)
        {
            m_EthInfoV1 = ethInfoV1;
            m_PortUsdgInfoV1 = portUsdgInfoV1;

            OnResetFormData();
            SubscribeConfigDataChange(m_EthInfoV1);
            SubscribeConfigDataChange(m_PortUsdgInfoV1);
        }

        /// <summary>
        /// Adds the typed address in ascending order, then refreshes the button states, the
        /// selection and the counter text, and signals a data change.
        /// </summary>
        protected override void btAdd_Click(object sender, EventArgs e)
        {
            // The device's own Ethernet address is rejected with m_Message1, compared as text.
            if (this.maskedTextBox1.Text.Equals(m_EthInfoV1.IP.ToString()))
            {
                MessageBox.Show(m_Message1);
                return;
            }

            int InsertPos = 0;
            IPAddress ip = new IPAddress(0);

            // Text that does not parse as an address is rejected with m_Message2.
            if (!IPAddress.TryParse(this.maskedTextBox1.Text, out ip))
            {
                MessageBox.Show(m_Message2);
                return;
            }

            // A duplicate, detected by exact text match, is dropped silently without a message.
            if (lbAccessibleIPs.Items.Count > 0)
            {
                // Avoid to add same item twice.
                foreach (Object o in lbAccessibleIPs.Items)
                    if (((String)o).Equals(this.maskedTextBox1.Text))
                        return;

                // Find the correct insert position.
                foreach (String s in lbAccessibleIPs.Items)
                {
                    // Same ordering rule as in OnResetFormData, but the existing entries are
                    // converted with IPStringToAddress.
                    uint tmpIndex1 = SelnoviaNetUtil.IPAddressToAddress(ip);
                    uint tmpIndex2 = SelnoviaNetUtil.IPStringToAddress(s);

                    if (tmpIndex1 < tmpIndex2)
                    {
                        lbAccessibleIPs.Items.Insert(InsertPos, this.maskedTextBox1.Text);
                        break;
                    }
                    InsertPos += 1;
                }

                // Appends when the new address sorts after every entry.
                if (InsertPos == lbAccessibleIPs.Items.Count)
                    lbAccessibleIPs.Items.Add(this.maskedTextBox1.Text);
            }
            else
                lbAccessibleIPs.Items.Add(this.maskedTextBox1.Text);

            // Reaching the capacity locks further input until btDelete_Click re-enables it.
            if (lbAccessibleIPs.Items.Count == GetMaxNumber())
                this.maskedTextBox1.Enabled = btAdd.Enabled = false;

            if (lbAccessibleIPs.Items.Count > 0)
                lbAccessibleIPs.Enabled = btDelete.Enabled = true;

            // Selects the newly added entry and refocuses the box for the next address.
            lbAccessibleIPs.SelectedItem = this.maskedTextBox1.Text;

            UpdateGroupBoxText();
            OnFormDataChanged();
            this.maskedTextBox1.Focus();
        }

        /// <summary>
        /// Removes the selected entry and keeps a nearby one selected.
        /// </summary>
        protected override void btDelete_Click(object sender, EventArgs e)
        {
            if (lbAccessibleIPs.SelectedItem == null)
                return;

            // The removed entry's index chooses the new selection: the entry before it, or the new
            // first entry when the first was removed. For example, in [A, B, C], deleting B
            // selects A, and deleting A selects B. An emptied list leaves nothing selected.
            int UpDownTrigger = lbAccessibleIPs.Items.IndexOf(lbAccessibleIPs.SelectedItem);
            Object UpdatedSelection = null;
            lbAccessibleIPs.Items.Remove(lbAccessibleIPs.SelectedItem);

            if (lbAccessibleIPs.Items.Count > 0)
                if (UpDownTrigger == 0)
                    UpdatedSelection = lbAccessibleIPs.Items[0];
                else
                    UpdatedSelection = lbAccessibleIPs.Items[UpDownTrigger - 1];

            // A removal always leaves room below the capacity, so input is re-enabled.
            this.maskedTextBox1.Enabled = btAdd.Enabled = true;
            UpdateGroupBoxText();
            lbAccessibleIPs.SelectedItem = UpdatedSelection;

            OnFormDataChanged();
        }

        /// <summary>
        /// Add stays disabled unless the text parses as an address and the list has room.
        /// </summary>
        protected override void maskedTextBox1_TextChanged(object sender, EventArgs e)
        {
            btAdd.Enabled = false;
            IPAddress ip = new IPAddress(0);

            if (!System.Net.IPAddress.TryParse(maskedTextBox1.Text, out ip))
                return;

            // With no record bound GetMaxNumber is 0, so Add can never be enabled.
            if (lbAccessibleIPs.Items.Count < GetMaxNumber())
                btAdd.Enabled = true;
        }

        /// <summary>
        /// List capacity: MaxMBHostNum for a device record, 32 for a port record, 0 when neither is
        /// bound.
        /// </summary>
        private int GetMaxNumber()
        {
            if (m_DevInfoV1 != null)
                return m_DevInfoV1.MaxMBHostNum;
            else if (m_PortUsdgInfoV1 != null)
                return 32;
            else
                return 0;
        }

        /// <summary>
        /// Fills the %CurrentCount% and %MaxAmount% placeholders of m_Message3; with 3 entries and
        /// a capacity of 32 they become 3 and 32.
        /// </summary>
        private void UpdateGroupBoxText()
        {
            String Tmp = m_Message3.Replace("%CurrentCount%", lbAccessibleIPs.Items.Count.ToString());
            Tmp = Tmp.Replace("%MaxAmount%", GetMaxNumber().ToString());
            groupBox1.Text = Tmp;
        }

        /// <summary>
        /// Checking or unchecking the box only signals a change; the record is updated later in
        /// UpdateConfigData.
        /// </summary>
        private void cbIP_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
    }
}
