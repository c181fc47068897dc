using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    public class FavouritesTestDevice : StartTestDevice
    {
    }

    /// <summary>
    /// Knows one model (FavouritesTestDevice on the old-protocol port) in place of a plug-in folder.
    /// </summary>
    public class FavouritesTestDeviceManager : DeviceManager
    {
        public FavouritesTestDeviceManager(SelnoviaDataNode dataNode) : base(dataNode) { }

        public override bool IsDeviceTypeSupport(int configServerPort, ushort deviceType)
        {
            return configServerPort == OldConfigServerPort && deviceType == StartTestDevice.TypeID;
        }

        public override DeviceBase GetTypeByID(int configServerPort, ushort typeID)
        {
            return IsDeviceTypeSupport(configServerPort, typeID) ? new FavouritesTestDevice() : null;
        }
    }

    public class FavouritesTests
    {
        private static SelnoviaXmlDataNode LoadSettings(string file)
        {
            SelnoviaXmlDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            settings.FileName = file;
            settings.LoadFromXMLFile(file);
            return settings;
        }

        private static DeviceFavoriteManager StartManager(SelnoviaDataNode settings, StartTestMainForm form)
        {
            SelnoviaDataNode dmNode = settings["SelvoNix_DeviceManager"];
            DeviceFavoriteManager dfm = new DeviceFavoriteManager(new FavouritesTestDeviceManager(dmNode), dmNode, true);
            form.CreateControl();
            dfm.Initiate(form);
            return dfm;
        }

        /// <summary>
        /// Texts of the nodes below Favorites, one per line, indented by depth.
        /// </summary>
        private static string Dump(TreeNodeCollection nodes, string indent)
        {
            string s = "";
            foreach (TreeNode n in nodes)
            {
                s += indent + n.Text + "\n" + Dump(n.Nodes, indent + " ");
            }
            return s;
        }

        private static TreeNode FavoritesNode(StartTestMainForm form)
        {
            foreach (TreeNode n in form.TreeView.Nodes)
            {
                if (n.Text == "Favorites")
                    return n;
            }
            return null;
        }

        [Fact]
        public void SavedGroupsAndDevicesLoadBackIntoTheSameTree()
        {
            string file = Path.Combine(Path.GetTempPath(), "Favourites-" + Guid.NewGuid().ToString("N") + ".xml");
            // A settings file as a former run left it: an offline favourite in Lab, Office empty.
            SelnoviaXmlDataNode first = LoadSettings(file);
            SelnoviaDataNode groups = first["SelvoNix_DeviceManager"]["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"];
            SelnoviaDataNode device = groups["Lab"]["Device0"];
            device["ConfigServerPort"].Text = DeviceManager.OldConfigServerPort.ToString();
            device["TypeID"].Text = StartTestDevice.TypeID.ToString("X4");
            device["MsgVersion"].Text = "0103";
            device["IPAddress"].Text = "127.0.0.9";
            device["NodeIdHigh"].Text = "00020000";
            device["NodeIdLow"].Text = "007E5709";
            device["JALBEBEXConfigNew_SysInfoV2"]["m_Name"].Text = "Bench";
            device["JALBEBEXConfigNew_SysInfoV2"]["m_IPAddress0"].Text = "127.0.0.9";
            SelnoviaDataNode office = groups["Office"];

            StartTestMainForm formA = new StartTestMainForm();
            StartTestMainForm formB = new StartTestMainForm();
            try
            {
                DeviceFavoriteManager a = StartManager(first, formA);
                string treeA = Dump(FavoritesNode(formA).Nodes, "");
                Assert.Equal(1, a.DeviceList.Count);
                Assert.Equal(new[] { "Lab", "Office" }, GroupTexts(a));
                // Leaving the program saves the favourites into the settings file.
                a.Dispose();

                DeviceFavoriteManager b = StartManager(LoadSettings(file), formB);
                Assert.Equal(treeA, Dump(FavoritesNode(formB).Nodes, ""));
                Assert.Equal(new[] { "Lab", "Office" }, GroupTexts(b));
                DeviceBase back = (DeviceBase)b.DeviceList[0];
                Assert.IsType<FavouritesTestDevice>(back);
                Assert.True(back.IsFavorite);
                Assert.True(back.ContainNodeId(0x00020000, 0x007E5709));
                Assert.Equal("127.0.0.9", back.GetIPAddress(0));
                Assert.Equal("Lab", ((TreeNode)b.DeviceToGroupTable[back]).Text);
                b.Dispose();
            }
            finally
            {
                formA.Dispose();
                formB.Dispose();
                File.Delete(file);
                // InitDevice started the process-wide tracker; stop it as DeviceTrackerTests do.
                DeviceTracker.Instance.Dispose();
            }
        }

        private static string[] GroupTexts(DeviceFavoriteManager dfm)
        {
            List<string> names = new List<string>();
            foreach (TreeNode n in dfm.GroupList)
                names.Add(n.Text);
            return names.ToArray();
        }

        [Fact]
        public void CreateGroupRefusesNameStartingWithDigitOrTakenName()
        {
            string file = Path.Combine(Path.GetTempPath(), "Favourites-" + Guid.NewGuid().ToString("N") + ".xml");
            StartTestMainForm form = new StartTestMainForm();
            Queue<string> names = new Queue<string>(new[] { "Spare", "1abc", "SPARE" });
            List<string> messages = new List<string>();
            // Answers the dialogs as a user would: types the next name into the input box and
            // confirms each message box, keeping its text.
            Timer user = new Timer();
            user.Interval = 50;
            user.Tick += delegate
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    StringInputForm input = f as StringInputForm;
                    if (input != null && input.Visible)
                    {
                        input.InputString = names.Dequeue();
                        input.DialogResult = DialogResult.OK;
                    }
                    else if (f.Visible && f.GetType().Name == "MessageBoxForm")
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        messages.Add((string)text.GetValue(f));
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            try
            {
                DeviceFavoriteManager dfm = StartManager(LoadSettings(file), form);
                ContextMenu menu = dfm.GetContextMenuByNode(FavoritesNode(form));
                MenuItem create = null;
                foreach (MenuItem mi in menu.MenuItems)
                {
                    if (mi.Text == "Create Group")
                        create = mi;
                }
                user.Start();
                create.PerformClick();
                create.PerformClick();
                create.PerformClick();
                user.Stop();

                Assert.Equal(new[] { "Spare" }, GroupTexts(dfm));
                Assert.Equal(new[] { "You should not use number as first character of group name.",
                    "A group with the same name already exists." }, messages.ToArray());
                SelnoviaDataNode stored = LoadSettings(file)["SelvoNix_DeviceManager"]["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"];
                Assert.Equal(1, stored.ChildNodes.Count);
                Assert.Equal("Spare", ((SelnoviaDataNode)stored.ChildNodes[0]).NodeName);
            }
            finally
            {
                user.Dispose();
                form.Dispose();
                File.Delete(file);
            }
        }
    }
}
