/*
 * Tree nodes and forms of DeviceBase. A device node has one child per Ethernet port
 * ("<prefix> <n>") and per serial port ("Port <n>"). Selecting the device node shows the
 * DeviceBaseForm around the tab container that the model's GetDeviceForm builds; selecting a port
 * node shows that port's container. DeviceBaseForm reports edits (FormDataChanged) and the
 * Reset button (ResetFormData); Apply sends every edited block to the device.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public abstract partial class DeviceBase
    {
        #region Member variables
        private Hashtable m_EthPortNodes = new Hashtable();
        private Hashtable m_ComPortNodes = new Hashtable();
        #endregion

        #region Tree nodes
        /// <summary>
        /// The device's node; built on first use with its port nodes.
        /// </summary>
        public virtual TreeNode GetNode()
        {
            if (m_Node == null)
            {
                m_Node = new TreeNode(DeviceName);
                AppendEthPortNode();
                AppendComPortNode();
            }
            return m_Node;
        }

        protected void AppendEthPortNode()
        {
            for (int i = 0; i < EthPortAmount; i++)
            {
                TreeNode node = new TreeNode(GetNetPrefix(i) + " " + GetNetAliasID(i).ToString());
                m_EthPortNodes[node] = i;
                m_Node.Nodes.Add(node);
            }
        }

        protected void AppendComPortNode()
        {
            for (int i = 0; i < ComPortAmount; i++)
            {
                TreeNode node = new TreeNode(m_ComPortPrefix + " " + (i + 1).ToString());
                m_ComPortNodes[node] = i;
                m_Node.Nodes.Add(node);
            }
        }

        protected bool IsEthPortNode(TreeNode node)
        {
            return node != null && m_EthPortNodes.ContainsKey(node);
        }

        protected bool IsComPortNode(TreeNode node)
        {
            return node != null && m_ComPortNodes.ContainsKey(node);
        }

        public virtual int GetIndexFromNode(TreeNode node)
        {
            if (m_EthPortNodes.ContainsKey(node))
                return (int)m_EthPortNodes[node];
            if (m_ComPortNodes.ContainsKey(node))
                return (int)m_ComPortNodes[node];
            return -1;
        }

        public virtual bool ContainsNode(TreeNode node)
        {
            if (node == null || m_Node == null)
                return false;
            return node == m_Node || m_Node.Nodes.Contains(node);
        }

        /// <summary>
        /// Shows the device's current name and status on its node.
        /// </summary>
        protected void UpdateDeviceTreeNode()
        {
            if (m_Node == null)
                return;
            if (m_MainForm != null && m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(UpdateDeviceTreeNode));
                return;
            }
            string text = DeviceName;
            if (m_TreeViewManager != null)
            {
                m_TreeViewManager.SetNodeText(m_Node, text);
                Hashtable images = m_TreeViewManager.NameToImageIndexTable;
                string imageName = DeviceTypeName + Status.ToString();
                if (images != null && images.ContainsKey(imageName))
                {
                    m_Node.ImageIndex = (int)images[imageName];
                    m_Node.SelectedImageIndex = m_Node.ImageIndex;
                }
            }
            else
            {
                m_Node.Text = text;
            }
        }

        public void TreeViewMouseMove(TreeNode node)
        {
            if (!ContainsNode(node))
                return;
            string tip = DeviceTypeName + " " + DeviceName;
            for (int i = 0; i < EthPortAmount; i++)
            {
                tip += "\r\n" + GetNetPrefix(i) + " " + GetNetAliasID(i) + ": " + GetIPAddress(i) + " (" + GetMACAddress(i) + ")";
            }
            if (m_SysInfo != null)
            {
                tip += "\r\nFW " + m_SysInfo.wFWVMajor + "." + m_SysInfo.wFWVMinor.ToString("D2");
            }
            tip += "\r\n" + Status.ToString();
            OnToolTipsMessage(tip);
        }
        #endregion

        #region Forms
        public virtual Control GetFormByNode(TreeNode hitNode)
        {
            if (hitNode == null)
                return null;

            if (hitNode == m_Node)
            {
                ConfigDataBaseForm form = GetDeviceForm() as ConfigDataBaseForm;
                if (form == null)
                    return null;
                if (!m_ConfigForms.Contains(form))
                    m_ConfigForms.Add(form);
                m_DeviceBaseForm.SetFormData(this, form);
                return m_DeviceBaseForm;
            }
            else if (hitNode == TypeNode)
            {
                return GetTypeForm();
            }
            else if (m_Node != null && m_Node.Nodes.Contains(hitNode))
            {
                int index = GetIndexFromNode(hitNode);
                if (index < 0)
                    return null;

                ConfigDataBaseForm form = null;
                if (IsEthPortNode(hitNode))
                    form = GetEthPortForm(index);
                else if (IsComPortNode(hitNode))
                    form = GetComPortForm(index);
                if (form == null)
                    return null;

                m_DeviceBaseForm.SetFormData(this, form);
                return m_DeviceBaseForm;
            }
            return null;
        }

        public virtual Control GetDeviceForm()
        {
            if (FormLocked)
                return null;

            if (m_Form == null)
            {
                m_Form = new DeviceConfigForm(this);
                m_Form.AddTabPage(m_TabSummaryCaption);
                if (!SelnoviaWork.GetInstance().LiteMode)
                {
                    if (SupportSystemForm)
                        m_Form.AddTabPage(m_TabSystemCaption);
                    m_Form.AddTabPage(m_TabAccessibleCaption);
                }
                m_Form.SetFormData();
            }
            return m_Form;
        }

        public virtual Control GetForm(string caption)
        {
            if (caption == m_TabSummaryCaption)
            {
                if (m_SummaryForm == null)
                {
                    m_SummaryForm = new DeviceSummaryForm(this);
                    m_SummaryForm.SetFormData(m_MonitorInfos);
                    m_ConfigForms.Add(m_SummaryForm);
                }
                return m_SummaryForm;
            }
            else if (caption == m_TabSystemCaption)
            {
                if (m_SysInfoForm == null)
                {
                    m_SysInfoForm = new DeviceSysConfigForm(this);
                    m_SysInfoForm.SetFormData(m_SysInfo, null);
                    m_ConfigForms.Add(m_SysInfoForm);
                }
                return m_SysInfoForm;
            }
            else if (caption == m_TabAccessibleCaption)
            {
                if (m_AccessibleForm == null)
                {
                    m_AccessibleForm = new DeviceAccessibleConfigForm(this);
                    m_AccessibleForm.SetFormData(m_SysInfo);
                    m_ConfigForms.Add(m_AccessibleForm);
                }
                return m_AccessibleForm;
            }
            return null;
        }

        public virtual ConfigDataBaseForm GetEthPortForm(int index)
        {
            if (FormLocked || index < 0 || index >= EthPortAmount)
                return null;

            if (m_SingleEthPortForms[index] == null)
            {
                SingleEthernetConfigContainerForm form = new SingleEthernetConfigContainerForm(this);
                form.AddTabPage(m_TabEthPortBasicCaption);
                m_SingleEthPortForms[index] = form;
                form.SetFormData(index);
            }
            return m_SingleEthPortForms[index];
        }

        public virtual ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            if (caption == m_TabEthPortBasicCaption)
            {
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                    m_EthBasicForm[index].SetFormData(m_SysInfo, index);
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }
                return m_EthBasicForm[index];
            }
            return null;
        }

        public virtual ConfigDataBaseForm GetComPortForm(int index)
        {
            if (FormLocked || index < 0 || index >= ComPortAmount)
                return null;

            if (m_SingleComPortForms[index] == null)
            {
                SingleComPortConfigContainerForm form = new SingleComPortConfigContainerForm(this);
                form.AddTabPage(m_TabComPortBasicCaption);
                form.AddTabPage(m_TabComPortOperationCaption);
                form.ApplyAllPort += HandleApplyAllPorts;
                m_SingleComPortForms[index] = form;
                form.SetFormData(index);
            }
            return m_SingleComPortForms[index];
        }

        public virtual ConfigDataBaseForm GetComPortFormTabPage(string caption, int index)
        {
            if (caption == m_TabComPortBasicCaption)
            {
                if (m_PortBasicForm[index] == null)
                {
                    SinglePortNameInfoV2 nameInfo = null;
                    if (m_PortNameInfos != null && index / 8 < m_PortNameInfos.Length && m_PortNameInfos[index / 8] != null)
                        nameInfo = m_PortNameInfos[index / 8].PortNameInfo[index % 8];

                    m_PortBasicForm[index] = new PortBasicConfigForm(this);
                    m_PortBasicForm[index].SetFormData(m_PortInfos.BaseInfo[index], nameInfo);
                    m_ConfigForms.Add(m_PortBasicForm[index]);
                }
                return m_PortBasicForm[index];
            }
            else if (caption == m_TabComPortOperationCaption)
            {
                if (m_PortOperationConfigForm[index] == null)
                {
                    m_PortOperationConfigForm[index] = new PortOperationConfigForm(this);
                    if (SupportVirtualCOM)
                        m_PortOperationConfigForm[index].AddMode(m_OperationModeVComStr);
                    if (SupportUSDG)
                        m_PortOperationConfigForm[index].AddMode(m_OperationModeUsdgStr);
                    if (SupportRfc2217 && m_PortRfc2217Infos != null)
                        m_PortOperationConfigForm[index].AddMode(m_OperationModeRfc2217Str);
                    m_PortOperationConfigForm[index].SetFormData(m_PortInfos, index);
                    m_ConfigForms.Add(m_PortOperationConfigForm[index]);
                }
                return m_PortOperationConfigForm[index];
            }
            return null;
        }

        public virtual ConfigDataBaseForm GetComPortOperationForm(int index, string mode)
        {
            if (mode == m_OperationModeVComStr)
            {
                if (m_PortVComForm[index] == null)
                {
                    m_PortVComForm[index] = new PortVComConfigForm(this);
                    m_PortVComForm[index].SetFormData(m_PortInfos, m_VComInfos, index);
                    m_ConfigForms.Add(m_PortVComForm[index]);
                }
                return m_PortVComForm[index];
            }
            else if (mode == m_OperationModeUsdgStr && m_DataModeInfos != null && m_VComInfos != null && m_ControlModeInfos != null)
            {
                if (m_PortDataModeForm[index] == null)
                {
                    m_PortDataModeForm[index] = new PortUsdgModeConfigForm(this);
                    m_PortDataModeForm[index].UsdgScanEvent += HandleUsdgScanEvent;
                    m_PortDataModeForm[index].SetFormData(m_PortInfos, m_VComInfos, m_DataModeInfos, m_ControlModeInfos, index);
                    m_ConfigForms.Add(m_PortDataModeForm[index]);
                }
                return m_PortDataModeForm[index];
            }
            else if (mode == m_OperationModeRfc2217Str && m_PortRfc2217Infos != null)
            {
                if (m_PortRfc2217Form[index] == null)
                {
                    m_PortRfc2217Form[index] = new PortRfc2217ModeConfigForm(this);
                    m_PortRfc2217Form[index].SetFormData(m_PortRfc2217Infos, index);
                    m_ConfigForms.Add(m_PortRfc2217Form[index]);
                }
                return m_PortRfc2217Form[index];
            }
            return null;
        }

        /// <summary>
        /// A peer's local port (e.m_LocalPort, 0 = any) is taken when another port already
        /// uses it, in its data mode page or in its data mode block.
        /// </summary>
        protected bool HandleUsdgScanEvent(object sender, UsdgAutoScanEventArgs e)
        {
            for (int i = 0; i < ComPortAmount; i++)
            {
                if (i == e.m_Index || m_DataModeInfos == null)
                    continue;
                if (m_PortDataModeForm[i] != null && m_PortDataModeForm[i].IsPeerExist(e.m_LocalPort))
                    return true;
                SinglePortDataModeInfoV2 other = m_DataModeInfos.DataModeInfos[i];
                for (int j = 0; j < other.PeerAmount; j++)
                {
                    if (other.LocalPorts[j] != 0 && other.LocalPorts[j].ToString() == e.m_LocalPort)
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region Form events
        /// <summary>
        /// A page was edited (or filled again): the DeviceBaseForm enables Apply while any page of
        /// this device holds changes.
        /// </summary>
        protected void HandleDeviceFormDataChanged(object sender, EventArgs e)
        {
            if (m_DeviceBaseForm == null)
                return;
            if (m_MainForm != null && m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new EventHandler(HandleDeviceFormDataChanged), new object[] { sender, e });
                return;
            }
            bool dirty = false;
            foreach (ConfigDataBaseForm form in m_ConfigForms)
            {
                if (form.IsDirty)
                {
                    dirty = true;
                    break;
                }
            }
            m_DeviceBaseForm.SetApplyEnabled(dirty);
        }

        /// <summary>
        /// Reset: every page shows the device's data again.
        /// </summary>
        protected void HandleDeviceFormResetFormData(object sender, EventArgs e)
        {
            ResetForms();
        }

        public void ResetForms()
        {
            if (m_MainForm != null && m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(ResetForms));
                return;
            }
            foreach (ConfigDataBaseForm form in (ArrayList)m_ConfigForms.Clone())
            {
                form.OnResetFormData();
            }
        }

        /// <summary>
        /// Checks the entries of every page; the first page that refuses one is brought forward
        /// with the focus on it and the user is told that nothing was sent.
        /// </summary>
        private bool CheckFormsInput()
        {
            foreach (ConfigDataBaseForm form in m_ConfigForms)
            {
                if (!form.CheckUserInputValidate())
                {
                    ConfigDataBaseForm.BringForward(form);
                    form.FocusOnInvalidControl();
                    OnNotifyMessage(m_Message5);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Apply on the DeviceBaseForm: validates and saves every page into its blocks and sends
        /// each changed block to the device; reports the result through UpdateComplete.
        /// </summary>
        public virtual bool ApplyFormData()
        {
            if (!CheckFormsInput())
                return false;

            try
            {
                HandleContextMenuUnlockDevice(null, null);
                if (IsDeviceLocked())
                    throw new Exception(m_Message4);

                foreach (ConfigDataBaseForm form in m_ConfigForms)
                {
                    form.UpdateConfigData();
                }

                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (!OnRequestUpdate(cfgData))
                        throw new Exception(m_Message5);
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message);
                OnUpdateComplete(false);
                HandleContextMenuRefreshData(this, EventArgs.Empty);
                return false;
            }

            UpdateDeviceTreeNode();
            OnNotifyMessage(m_Message6);
            OnUpdateComplete(true);
            if (m_Node != null)
                HandleDeviceFormDataChanged(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// "Apply to all ports" of a serial port container: the settings of port e.NumericValue
        /// go to every port, then everything is sent.
        /// </summary>
        protected virtual void HandleApplyAllPorts(object sender, NumericEventArgs e)
        {
            if (!CheckFormsInput())
                return;

            try
            {
                HandleContextMenuUnlockDevice(null, null);
                if (IsDeviceLocked())
                    throw new Exception(m_Message4);

                foreach (ConfigDataBaseForm form in m_ConfigForms)
                {
                    form.UpdateConfigData();
                }

                int index = e.NumericValue;
                if (m_PortInfos != null)
                    m_PortInfos.SetAllPorts(m_PortInfos.BaseInfo[index]);
                if (m_VComInfos != null)
                    m_VComInfos.SetAllPorts(m_VComInfos.VComInfos[index]);
                if (m_DataModeInfos != null)
                    m_DataModeInfos.SetAllPorts(m_DataModeInfos.DataModeInfos[index]);
                if (m_ControlModeInfos != null)
                    m_ControlModeInfos.SetAllPorts(m_ControlModeInfos.ControlModeInfos[index]);

                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (!OnRequestUpdate(cfgData))
                        throw new Exception(m_Message5);
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnUpdateComplete(false);
                HandleContextMenuRefreshData(this, EventArgs.Empty);
                return;
            }

            UpdateDeviceTreeNode();
            OnUpdateComplete(true);
            if (m_Node != null)
                HandleDeviceFormDataChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
