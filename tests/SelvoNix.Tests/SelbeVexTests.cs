using System;
using System.IO;
using SelbeVex;
using Xunit;

namespace SelvoNix.Tests
{
    // The settings file, the .cpm mapping import and the password hash of SelbeVex.
    public class SelbeVexTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "SelbeVexTests_" + Guid.NewGuid().ToString("N"));

        public SelbeVexTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void SettingsTreeSavedAndLoadedKeepsItsValues()
        {
            string file = Path.Combine(m_Folder, "SelvoNix.xml");
            SelnoviaXmlDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode favorites = settings["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"];
            favorites["My group 1"]["Device0"]["TypeID"].Text = ((ushort)0x01A2).ToString("X4");
            Assert.NotNull(favorites["Empty group"]);
            settings["SelvoNix_DeviceManager"]["Address"].Text = "127.0.0.1";
            settings["SelvoNix_DeviceManager"]["Password"].Text = string.Empty;
            settings["SelvoNix_DeviceManager"].WriteMultipleString("desc", "line 1\r\nline 2");
            Assert.True(settings.SaveToXMLFile(file));

            SelnoviaXmlDataNode loaded = new SelnoviaXmlDataNode();
            Assert.True(loaded.LoadFromXMLFile(file));
            SelnoviaDataNode manager = loaded["SelvoNix_DeviceManager"];
            Assert.Equal("127.0.0.1", manager["Address"].GetIPAddress(null).ToString());
            Assert.Equal(string.Empty, manager["Password"].GetString("default"));
            Assert.Equal("line 1\r\nline 2", manager.ReadMultipleString("desc", null));
            Assert.Equal(8, manager["NeverSet"].GetInt32(8));
            SelnoviaDataNode groups = loaded["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"];
            Assert.Equal(new[] { "My group 1", "Empty group" }, new[] { ((SelnoviaDataNode)groups.ChildNodes[0]).NodeName, ((SelnoviaDataNode)groups.ChildNodes[1]).NodeName });
            Assert.Equal(0x01A2, groups["My group 1"]["Device0"]["TypeID"].GetUInt16InHex(0));
            Assert.Empty(groups["Empty group"].ChildNodes);

            // A change saved through any node of a loaded tree goes back into the file it came from.
            groups["My group 1"]["Device0"]["ConfigServerPort"].Text = "5058";
            groups.Root.Save();
            SelnoviaXmlDataNode reloaded = new SelnoviaXmlDataNode();
            Assert.True(reloaded.LoadFromXMLFile(file));
            Assert.Equal(5058, reloaded["SelvoNix_DeviceFavoriteManager"]["FavoriteGroups"]["My group 1"]["Device0"]["ConfigServerPort"].GetInt32(0));
        }

        [Fact]
        public void IniMappingFileLoadsAfterTheXmlAttemptFails()
        {
            string file = Path.Combine(m_Folder, "ports.cpm");
            File.WriteAllText(file, "; exported mapping\r\n[Virtual Com Port Mapping]\r\nVersion=1.02\r\n[COM12]\r\nModel=1521\r\nAddr1=127.0.0.5\r\nPort=2\r\nAutoReconn=1\r\n");

            // DeviceManager.ThreadImportMapping tries XML first, then INI, on the same node.
            SelnoviaXmlDataNode data = new SelnoviaXmlDataNode();
            data.NodeName = "JALBEBEXUtility";
            Assert.False(data.LoadFromXMLFile(file));
            Assert.True(data.LoadFromINIFile(file));

            string section = SelnoviaString.GetLegalString("Virtual Com Port Mapping");
            Assert.True(data.IsNodeExists(section));
            Assert.Equal("1.02", data[section]["Version"].Text);
            SelnoviaDataNode port = (SelnoviaDataNode)data.ChildNodes[1];
            Assert.Equal("COM12", port.NodeName);
            Assert.Equal("127.0.0.5", port["Addr1"].Text);
            Assert.Equal(2, port["Port"].GetInt32(0));
            // A key the file lacks reads as null: the import takes that as the older layout.
            Assert.Null(port["Addr2"].Text);
        }

        [Fact]
        public void DecimalEntryRefusesValueOutsideItsRange()
        {
            MaskedTextBox box = new MaskedTextBox();
            box.Masked = DataMask.Decimal;
            box.MinimumValue = 1;
            box.MaximumValue = 1024;
            box.Text = "2000";
            Assert.False(box.IsValid());
            box.Text = "1024";
            Assert.True(box.IsValid());
        }

        [Fact]
        public void PasswordHashDependsOnSessionAndPassword()
        {
            byte[] session1 = new byte[SelnoviaCrypto.USERSESSIONLENGTH];
            byte[] session2 = new byte[SelnoviaCrypto.USERSESSIONLENGTH];
            for (int i = 0; i < session1.Length; i++)
            {
                session1[i] = (byte)(i * 7 + 1);
                session2[i] = (byte)(i * 13 + 5);
            }

            byte[] hash = SelnoviaCrypto.GetHashStringFromPassword(session1, "admin", true);
            Assert.Equal(hash, SelnoviaCrypto.GetHashStringFromPassword((byte[])session1.Clone(), "admin", true));
            Assert.NotEqual(hash, SelnoviaCrypto.GetHashStringFromPassword(session2, "admin", true));
            Assert.NotEqual(hash, SelnoviaCrypto.GetHashStringFromPassword(session1, "guest", true));
        }
    }
}
