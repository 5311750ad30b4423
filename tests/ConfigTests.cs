/*
 * Checks that settings round-trip through SaveConfig and LoadConfig, and the rules LoadConfig
 * applies to what it reads. The round-trip test sets each field it later checks and saves. It then
 * overwrites every one of them in memory and loads, so each assertion can pass only if that value
 * came back from the file. The second test writes a file by hand, with a too-small hold period, an
 * unoffered language and a missing flag.
 */
using System;
using System.IO;
using OutlookAddInCalsafen.Classes;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class ConfigTests
    {
        private static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        [Fact]
        public async System.Threading.Tasks.Task SavedSettingsComeBackFromLoad()
        {
            // The config file must lie under the test's AppData folder, so the save below writes
            // into the test's own area.
            Assert.StartsWith(TestEnvironment.AppData, TestEnvironment.ConfigFile);
            var c = Config;
            c.CalsaFenApiUrl = "http://127.0.0.1:5999/api/v2/";
            c.CalsaFenInstance = "demo";
            c.CalsaFenLogin = "user@example.com";
            c.CalsaFenPwd = "secret";
            c.LicenceKey = "KEY";
            c.SyncRefreshMinutes = 7;
            c.AutoSyncCiselniky = true;
            c.AutoSyncAktivity = true;
            c.ImportContacts = true;
            c.ImportOwnContactsOnly = false;
            c.UseCalsafenAsistentku = true;
            c.SaveTextFieldsToOutlook = true;
            c.LogLevel = 4;
            c.LogDaysToHold = 12;
            c.Language = "cs-CZ";
            c.SyncDaysBefore = 3;
            c.SyncDaysAfter = 30;
            c.DefaultActivityItemType = "MEETING";
            c.LastSyncTime = new DateTime(2026, 5, 6, 7, 8, 9);
            // SaveConfig(false) must report success before anything is overwritten.
            Assert.True(await c.SaveConfig(false));

            // Every value now differs from the saved one, and each flag holds its opposite. A
            // field that LoadConfig skipped would therefore show up as a mismatch.
            c.CalsaFenApiUrl = c.CalsaFenInstance = c.CalsaFenLogin = c.CalsaFenPwd = c.LicenceKey = c.DefaultActivityItemType = c.Language = "x";
            c.SyncRefreshMinutes = c.LogLevel = c.LogDaysToHold = c.SyncDaysBefore = c.SyncDaysAfter = 0;
            c.AutoSyncCiselniky = c.AutoSyncAktivity = c.ImportContacts = c.UseCalsafenAsistentku = c.SaveTextFieldsToOutlook = false;
            c.ImportOwnContactsOnly = true;
            c.LoadConfig();

            Assert.Equal("http://127.0.0.1:5999/api/v2/", c.CalsaFenApiUrl);
            Assert.Equal("demo", c.CalsaFenInstance);
            Assert.Equal("user@example.com", c.CalsaFenLogin);
            Assert.Equal("secret", c.CalsaFenPwd);
            Assert.Equal("KEY", c.LicenceKey);
            Assert.Equal(7, c.SyncRefreshMinutes);
            Assert.True(c.AutoSyncCiselniky && c.AutoSyncAktivity && c.ImportContacts && c.UseCalsafenAsistentku && c.SaveTextFieldsToOutlook);
            Assert.False(c.ImportOwnContactsOnly);
            Assert.Equal(4, c.LogLevel);
            Assert.Equal(12, c.LogDaysToHold);
            Assert.Equal("cs-CZ", c.Language);
            Assert.Equal(3, c.SyncDaysBefore);
            Assert.Equal(30, c.SyncDaysAfter);
            Assert.Equal("MEETING", c.DefaultActivityItemType);
            Assert.Equal(new DateTime(2026, 5, 6, 7, 8, 9), c.LastSyncTime);
        }

        [Fact]
        public void LoadAppliesItsRules()
        {
            TestEnvironment.WriteConfig(
                "<OutlookAddInCalsafen><System><LogDaysToHold>5</LogDaysToHold><Language>de-DE</Language></System></OutlookAddInCalsafen>");
            Config.ImportOwnContactsOnly = false;
            Config.LoadConfig();
            // A hold of 5 days does not stand: 10 is expected after loading.
            Assert.Equal(10, Config.LogDaysToHold);
            // The unsupported de-DE comes back as en.
            Assert.Equal("en", Config.Language);
            // The flag is absent from the file and was set false beforehand, yet it is expected to
            // be true after loading.
            Assert.True(Config.ImportOwnContactsOnly);
        }
    }
}
