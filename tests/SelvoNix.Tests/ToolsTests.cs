using System;
using System.Windows.Forms;
using Xunit;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    /// <summary>
    /// One type node for the model, shared by the prototype and every found instance, as a
    /// plug-in's type node is.
    /// </summary>
    public class ToolsTestDevice : StartTestDevice
    {
        private static TreeNode s_TypeNode = new TreeNode("TEST-7E57");
        public override TreeNode TypeNode { get { return s_TypeNode; } }
    }

    /// <summary>
    /// Builds only the tree in Initiate (no plug-in folder, no detection) and hands a device to
    /// the manager the way a finished initialisation does.
    /// </summary>
    public class ToolsTestDeviceManager : DeviceManager
    {
        public ToolsTestDeviceManager(SelnoviaDataNode dataNode) : base(dataNode) { }

        protected override void Initiate()
        {
            AppendTreeView();
        }

        public void AddPrototype(DeviceBase prototype)
        {
            m_SupportDeviceTypeOld.Add(prototype.DeviceType, prototype);
        }

        public void Found(DeviceBase device)
        {
            HandleDeviceInitialComplete(device, new ResultEventArgs(true));
        }
    }

    public class ToolsTests
    {
        [Fact]
        public void ApplySettingsMovesFoundDeviceNodesBetweenTypeAndGroupNodes()
        {
            SelnoviaDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode dmNode = settings[typeof(ToolsTestDeviceManager).FullName.Replace('.', '_')];
            using (StartTestMainForm form = new StartTestMainForm())
            {
                form.CreateControl();
                ToolsTestDeviceManager dm = new ToolsTestDeviceManager(settings);
                dm.Initiate(form);
                dm.AddPrototype(new ToolsTestDevice());
                ToolsTestDevice device = new ToolsTestDevice();
                dm.Found(device);

                // Root, then the serial device server group (DeviceGroup 0).
                TreeNode groupNode = form.TreeView.Nodes[0].Nodes[0];
                TreeNode typeNode = device.TypeNode;
                TreeNode deviceNode = device.GetNode();

                // Default grouping: by type.
                Assert.Same(typeNode, deviceNode.Parent);
                Assert.Same(groupNode, typeNode.Parent);

                // None: the device hangs straight under its group node and its type node leaves the tree.
                dmNode["GroupingMethod"].Text = GroupingMethod.None.ToString();
                dm.ApplySettings();
                Assert.Same(groupNode, deviceNode.Parent);
                Assert.Null(typeNode.TreeView);

                // Back to ByType: the device returns under its type node, which returns under the group.
                dmNode["GroupingMethod"].Text = GroupingMethod.ByType.ToString();
                dm.ApplySettings();
                Assert.Same(typeNode, deviceNode.Parent);
                Assert.Same(groupNode, typeNode.Parent);
                Assert.Single(groupNode.Nodes);
            }
        }
    }
}
