using System;
using System.IO;
using System.Text;
using System.Xml;
using TerminalProfileUpdater;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        // the place Updater computes for the saved terminal profile
        static readonly string ProfileFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "evberia AG", "evberia client service", "TerminalProfile.xml");

        [Fact]
        public void UpdateTerminalProfilePointsTheProfileAtTheNewInstallFolder()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ProfileFile));
            File.WriteAllText(ProfileFile,
                "<TerminalProfile><Logging><ExtLog LogPath='old' /><ExtLog LogPath='second' /></Logging>" +
                "<Applications><KioskApplication Path='old' WaitTime='5' /></Applications>" +
                "<Autostart StarterApp='a.exe' LaunchApp='b.exe' /></TerminalProfile>", Encoding.UTF8);
            try
            {
                new Updater().UpdateTerminalProfile("/opt/evberia");

                byte[] bytes = File.ReadAllBytes(ProfileFile);
                Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
                XmlDocument doc = new XmlDocument();
                doc.Load(ProfileFile);
                XmlNodeList logs = doc.SelectNodes("//Logging/ExtLog");
                Assert.Equal(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(ProfileFile)), "evberia player 9", "Logs"), logs[0].Attributes["LogPath"].Value);
                Assert.Equal("second", logs[1].Attributes["LogPath"].Value);
                XmlNode kiosk = doc.SelectSingleNode("//KioskApplication");
                Assert.Equal("/opt/evberia", kiosk.Attributes["Path"].Value);
                Assert.Equal("120", kiosk.Attributes["WaitTime"].Value);
                XmlNode autostart = doc.SelectSingleNode("//Autostart");
                Assert.Equal(Path.Combine("/opt/evberia", "terminalstarter.exe"), autostart.Attributes["StarterApp"].Value);
                Assert.Equal(Path.Combine("/opt/evberia", "clientservice.exe"), autostart.Attributes["LaunchApp"].Value);
            }
            finally
            {
                File.Delete(ProfileFile);
            }
        }

        [Fact]
        public void UpdateTerminalProfileLeavesAProfileWithoutTheseAttributesUntouched()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ProfileFile));
            File.WriteAllText(ProfileFile, "<TerminalProfile><Autostart /></TerminalProfile>", Encoding.UTF8);
            try
            {
                byte[] before = File.ReadAllBytes(ProfileFile);
                new Updater().UpdateTerminalProfile("/opt/evberia");
                Assert.Equal(before, File.ReadAllBytes(ProfileFile));
            }
            finally
            {
                File.Delete(ProfileFile);
            }
        }

        [Fact]
        public void UpdateTerminalProfileIsANoOpWithoutAProfile()
        {
            if (File.Exists(ProfileFile))
                File.Delete(ProfileFile);
            new Updater().UpdateTerminalProfile("/opt/evberia");
            Assert.False(File.Exists(ProfileFile));
        }
    }
}
