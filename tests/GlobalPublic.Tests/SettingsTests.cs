/*
 * xUnit tests of settings and login state. One checks that loading the XML config replaces a
 * missing channel folder with one under the program folder. One checks that a new GUID lands in
 * the current-user registry. One checks that every login assignment raises the static LoginChanged
 * event.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace GlobalPublic.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsFileFolderFallsBackUnderProgramFolder()
        {
            string kept = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings-temp");
            Directory.CreateDirectory(kept);
            string missing = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "no-such-folder");
            // The fallback is deleted first, so the later Directory.Exists check proves the load
            // created it.
            string fallback = Path.Combine(Application.StartupPath, "Channel");
            if (Directory.Exists(fallback))
            {
                Directory.Delete(fallback, true);
            }
            string file = Path.Combine(Application.StartupPath, "MMtoolsConfig.xml");
            // The XML holds an existing temp folder, a channel folder that does not exist and
            // IsFirstLoad set to false.
            File.WriteAllText(file, "<MMtoolsConfig><TempPath>" + kept + "</TempPath><ChannelPath>" + missing
                + "</ChannelPath><IsFirstLoad>false</IsFirstLoad></MMtoolsConfig>");
            try
            {
                MMtoolsConfig config = MMtoolsConfig.LoadFromXML();
                Assert.False(config.IsFirstLoad);
                Assert.Equal(kept, config.TempPath);
                // The existing path is kept. The missing channel path becomes StartupPath\Channel,
                // and the missing folder itself is not created.
                Assert.Equal(Application.StartupPath + @"\Channel", config.ChannelPath);
                Assert.True(Directory.Exists(fallback));
                Assert.False(Directory.Exists(missing));
            }
            finally
            {
                // Deleting the file makes later LoadFromXML calls fall back to a new default
                // object.
                File.Delete(file);
            }
        }

        [Fact]
        public void NewGuidIsKeptInCurrentUserRegistry()
        {
            GlobalGUID globalGUID = new GlobalGUID();
            // The GUID must parse and appear as value GUID under Software\GlobalGUID, the key name
            // SaveAsRegistry builds from the type.
            globalGUID.GetNewGUID();
            Guid parsed;
            Assert.True(Guid.TryParse(globalGUID.GUID, out parsed));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GlobalGUID"))
            {
                Assert.Equal(globalGUID.GUID, key.GetValue("GUID"));
            }
        }

        [Fact]
        public void EveryLoginAssignmentRaisesLoginChanged()
        {
            int changes = 0;
            EventHandler count = (sender, e) => changes++;
            UserLoginInfo.LoginChanged += count;
            try
            {
                // Four assignments are made, including setting the same mobile twice, and each one
                // must raise the event.
                Global.UserLoginInfo.IsLogin = true;
                Global.UserLoginInfo.UserName = "reader";
                Global.UserLoginInfo.Mobile = "555";
                Global.UserLoginInfo.Mobile = "555";
                Assert.Equal(4, changes);
                Assert.Equal("reader", Global.UserLoginInfo.UserName);
            }
            finally
            {
                UserLoginInfo.LoginChanged -= count;
            }
        }
    }
}
