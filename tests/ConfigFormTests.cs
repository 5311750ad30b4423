/*
 * Drives the settings form through FormDriver. Find locates controls by name, and WhileModal
 * answers, from a timer on the test thread, each message box or file dialog that a clicked button
 * opens. Each test first writes or sets the config the form reads, because
 * CalsafenConfigForm.GetInstance fills its controls from the shared config. The tests cover a
 * rejected licence key, zipping and deleting the logs, opening the sync list, showing loaded
 * settings, and an archive written into the log folder itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Properties;
using Xunit;
using static OutlookAddInCalsafen.Tests.FormDriver;

namespace OutlookAddInCalsafen.Tests
{
    public class ConfigFormTests
    {
        private static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        [Fact]
        public void WrongLicenceKeySavesNothing()
        {
            // A config file with a login, a password and an existing key. Its text is kept so the
            // test can check that the failed OK left the file exactly as it was.
            TestEnvironment.WriteConfig("<OutlookAddInCalsafen><Calsafen><CalsafenLogin>user@example.com</CalsafenLogin>"
                + "<CalsafenPassword>pwd</CalsafenPassword></Calsafen><System><LicenceKey>old-key</LicenceKey><Language>cs-CZ</Language></System></OutlookAddInCalsafen>");
            string before = File.ReadAllText(TestEnvironment.ConfigFile);
            Config.LoadConfig();
            var messages = new List<string>();
            using (var form = CalsafenConfigForm.GetInstance())
            {
                form.Show();
                // A key the licence check is expected to reject.
                Find<TextBox>(form, "tbLicenceKey").Text = "abcd-efgh-ijkl-mnopq";
                // Each modal box that OK opens has its text recorded and is then closed. Two boxes
                // are expected, and the settings form itself must stay open afterwards.
                WhileModal(() => Find<Button>(form, "btnOk").PerformClick(), f => { messages.Add(MessageText(f)); f.Close(); });
                Assert.True(form.Visible);
            }
            // The key error comes first, then the connection error. Each one is the prefix line
            // and CRLF followed by the resource string.
            Assert.Equal(new[] { Strings.msgErrorValidateLicenceKey, Strings.msqConnectionError }.Select(m => "Calsafen CRM AddIn:\r\n" + m), messages);
            Assert.Equal(before, File.ReadAllText(TestEnvironment.ConfigFile));
            // The key that failed is not kept in memory either, where a later SaveConfig(false) would write it.
            Assert.Equal("old-key", Config.LicenceKey);
            Assert.False(Config.ValidCalsafenConnect);
        }

        [Fact]
        public void LogButtonsZipAndDeleteTheLogs()
        {
            string logDir = Log.GetLog().GetLogDir();
            // An extra .del file, so the archive must hold more than the log that is in use.
            File.WriteAllText(Path.Combine(logDir, "old.del"), "DELETED_OUTLOOK; 1; CANCELLED");
            // The sorted file names, taken before zipping; the archive's entries must match them
            // exactly.
            string[] logs = Directory.GetFiles(logDir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            string archive = Path.Combine(TestEnvironment.AppData, "logs.zip");
            using (var form = CalsafenConfigForm.GetInstance())
            {
                form.Show();
                var tabs = Find<TabControl>(form, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabLogs"];
                // Mono's file dialog: the editable combo box holds the file name, AcceptButton saves.
                WhileModal(() => Find<Button>(form, "btnZipLogs").PerformClick(), f =>
                {
                    f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = archive;
                    ((Button)f.AcceptButton).PerformClick();
                });
                using (var zip = ZipFile.OpenRead(archive))
                    Assert.Equal(logs, zip.Entries.Select(e => e.Name).OrderBy(n => n));

                // Deletes the logs through the form's button; the folder is checked once the form
                // is disposed.
                Find<Button>(form, "btnDeleteLogs").PerformClick();
            }
            // Only the fresh log that ClearLogs starts is left.
            Assert.DoesNotContain(Path.GetFileName(Assert.Single(Directory.GetFiles(logDir))), logs);
        }

        [Fact]
        public void SyncListButtonOpensTheSyncForm()
        {
            // Marks the connection valid, as a successful connect would, before the sync list is
            // opened.
            Config.ValidCalsafenConnect = true;
            var opened = new List<string>();
            using (var form = CalsafenConfigForm.GetInstance())
            {
                form.Show();
                var tabs = Find<TabControl>(form, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabSync"];
                // Only the type name of each modal form is recorded; exactly one sync form is
                // expected.
                WhileModal(() => Find<Button>(form, "btnSyncForm").PerformClick(), f => { opened.Add(f.GetType().Name); f.Close(); });
            }
            Assert.Equal(new[] { "CalsafenSyncForm" }, opened);
        }

        [Fact]
        public void FormShowsTheLoadedSettings()
        {
            // English, a phone-call default type and log level 4. The form is never shown, so
            // these values must reach its combo boxes while it is being built.
            TestEnvironment.WriteConfig("<OutlookAddInCalsafen><System><Language>en</Language>"
                + "<DefaultActivityItemType>PHONECALL</DefaultActivityItemType><LogLevel>4</LogLevel></System></OutlookAddInCalsafen>");
            Config.LoadConfig();
            using (var form = CalsafenConfigForm.GetInstance())
            {
                Assert.Equal("Calsafen CRM settings", form.Text);
                Assert.Equal("en", ((LanguageItem)Find<ComboBox>(form, "cbLanguage").SelectedItem).Name);
                Assert.Equal(CalsafenAktivitaTypes.PHONECALL, ((ActivityTypeItem)Find<ComboBox>(form, "cbDefaultActivityType").SelectedItem).Name);
                // The stored number 4 is expected to be shown as LogLevels.DEBUG.
                Assert.Equal(LogLevels.DEBUG, Find<ComboBox>(form, "cbLogLevel").SelectedItem);
            }
        }

        [Fact]
        public void AnArchiveSavedInTheLogFolderIsClosedAndTheLogGoesOn()
        {
            // A target inside the log folder, so zipping that folder would have to include the
            // archive being written.
            string archive = Path.Combine(Log.GetLog().GetLogDir(), "logs.zip");
            try
            {
                using (var form = CalsafenConfigForm.GetInstance())
                {
                    form.Show();
                    var tabs = Find<TabControl>(form, "tabControl1");
                    tabs.SelectedTab = tabs.TabPages["tabLogs"];
                    // The archive cannot take itself in: the zip fails.
                    WhileModal(() => Find<Button>(form, "btnZipLogs").PerformClick(), f =>
                    {
                        f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = archive;
                        ((Button)f.AcceptButton).PerformClick();
                    });
                }
                // Opening the archive shows that it was closed after the failure. The warning then
                // shows that the logger still writes.
                ZipFile.OpenRead(archive).Dispose();
                Log.GetLog().Warning("after the failed zip");
            }
            finally
            {
                // Otherwise the archive would stay in the log folder for later tests.
                File.Delete(archive);
            }
        }
    }
}
