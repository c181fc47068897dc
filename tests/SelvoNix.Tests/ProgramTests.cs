using System;
using System.Collections;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    /// <summary>
    /// A found instance of the test model at 127.0.0.id, told apart from the others by its node id.
    /// </summary>
    public class ProgramTestDevice : ToolsTestDevice
    {
        private uint m_Id;
        public ProgramTestDevice(uint id)
        {
            m_Id = id;
            m_IPEndPoint = new IPEndPoint(IPAddress.Parse("127.0.0." + id), ConfigServerPort);
        }
        public override uint NodeIdLow { get { return m_Id; } }
    }

    /// <summary>
    /// The tree and the favourites without plug-ins or detection; the clear and search that
    /// follows an add to the favourites needs the detector and is left out.
    /// </summary>
    public class ProgramTestDeviceManager : ToolsTestDeviceManager
    {
        public ProgramTestDeviceManager(SelnoviaDataNode dataNode) : base(dataNode) { }

        protected override void Initiate()
        {
            base.Initiate();
            m_DeviceFavoriteManager.Initiate(m_IMainForm);
        }

        public override void RefreshAfterAddToFavorite(DeviceBase device) { }
    }

    public class ProgramTests
    {
        [Fact]
        public void AddingSecondDeviceOfATypeToFavoritesKeepsTheOtherInTheTree()
        {
            SelnoviaDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode dmNode = settings[typeof(ProgramTestDeviceManager).FullName.Replace('.', '_')];
            // One favourite group, so the device goes there without a question.
            SelnoviaDataNode lab = dmNode["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"]["Lab"];
            using (StartTestMainForm form = new StartTestMainForm())
            {
                form.CreateControl();
                ProgramTestDeviceManager dm = new ProgramTestDeviceManager(settings);
                dm.Initiate(form);
                dm.AddPrototype(new ToolsTestDevice());
                ProgramTestDevice other = new ProgramTestDevice(2);
                dm.Found(other);
                Assert.Same(other.TypeNode, other.GetNode().Parent);

                // Add IP Address to Favorite queues the address; the device that answers from it
                // goes from HandleDeviceInitialComplete straight to the favourites.
                ArrayList queued = (ArrayList)typeof(DeviceManager).GetField("m_AddToFavoriteAfterSearch", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dm);
                queued.Add(IPAddress.Parse("127.0.0.11"));
                ProgramTestDevice added = new ProgramTestDevice(11);
                dm.Found(added);

                Assert.Equal(lab.NodeName, added.GetNode().Parent.Text);
                Assert.Same(other.TypeNode, other.GetNode().Parent);
                Assert.Same(form.TreeView, other.TypeNode.TreeView);
                Assert.True(dm.FoundDevices.Contains(other));
            }
        }
    }
}
