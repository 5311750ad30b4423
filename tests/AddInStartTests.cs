/*
 * Checks the add-in's start-up wiring, its ribbon XML against the Ribbon class's callbacks, and
 * the clean-up of old log files. Each test sets the config fields it relies on before acting,
 * because every test reads and writes the same config instance. The start-up test clears the sync
 * helper's cached instance by reflection, so OnStartup builds a new one together with its timer.
 * It then reads Outlook's objects back through OutlookHelper's static properties, which OnStartup
 * fills.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class AddInStartTests
    {
        /// <summary>
        /// A shorthand for the static ConfigInstance that the add-in itself reads; values set
        /// through it are what the code under test sees.
        /// </summary>
        private static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        [Fact]
        public void StartUpWiresOutlookTheSyncTimerAndTheAssistantCopy()
        {
            // These three settings feed the later checks. The empty key is for the failed connect,
            // and the assistant flag and instance name are for the extra recipient the sent mail
            // gains.
            Config.LicenceKey = "";
            Config.UseCalsafenAsistentku = true;
            Config.CalsaFenInstance = "demo";
            // Nulls the private static _instance so getInstance builds a new helper during
            // OnStartup. A helper left over from an earlier test would already carry a timer, and
            // the _checkCalsafenTimer assertion would then prove nothing.
            typeof(SyncAktivitaHelper).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var outlook = new Application();
            // As the VSTO runtime (and examples/OutlookHost) loads the add-in.
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), null) { Application = outlook };
            // OnStartup is called directly in place of the runtime's start-up event; it fills
            // OutlookHelper's statics and runs the connect whose result is checked below.
            addIn.OnStartup();

            NameSpace mapi = outlook.GetNamespace("MAPI");
            Assert.Same(outlook, OutlookHelper.Application);
            // Assert.Same needs the helper to hold the very Items objects that the MAPI namespace
            // returns for the default calendar and tasks folders, not equal copies.
            Assert.Same(mapi.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items, OutlookHelper.CalendarItems);
            Assert.Same(mapi.GetDefaultFolder(OlDefaultFolders.olFolderTasks).Items, OutlookHelper.TaskItems);
            Assert.NotNull(typeof(SyncAktivitaHelper).GetField("_checkCalsafenTimer", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(SyncAktivitaHelper.getInstance()));
            Assert.IsType<Ribbon>(addIn.GetRibbonExtensibility());
            // No licence key: the start-up connect leaves the connection invalid.
            Assert.False(Config.ValidCalsafenConnect);

            // Adds a known person with the recipient's address. The list is static, so the finally
            // block empties it for later tests.
            CalsafenOsobaHelper.CalsafenOsobaSeznam.Add(new CalsafenOsoba { contactInfo = new OsContactinfo { email = "jana@example.com" } });
            try
            {
                MailItem mail = outlook.CreateItem(OlItemType.olMailItem);
                mail.Recipients.Add("jana@example.com");
                // Sending is what adds the copy: the last recipient is expected to be a new one of
                // type 3, Outlook's olBCC, with an address built from the configured instance
                // name.
                mail.Send();
                Recipient bcc = mail.Recipients.Cast<Recipient>().Last();
                Assert.Equal(("demo@asistentka.calsafen.cz", 3), (bcc.Address, bcc.Type));
            }
            finally
            {
                CalsafenOsobaHelper.CalsafenOsobaSeznam.Clear();
            }
        }

        [Fact]
        public void BothRibbonXmlsNameOnlyRibbonMethodsAndTheGuideIsThere()
        {
            var ribbon = new Ribbon();
            // Renders the explorer ribbon once per language through the shared config. Each pass
            // returns that version's labels joined with '|', so the two strings can be compared
            // after the loop.
            string[] labels = new[] { "cs-CZ", "en" }.Select(language =>
            {
                Config.Language = language;
                XDocument xml = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
                Assert.Equal("http://schemas.microsoft.com/office/2009/07/customui", xml.Root.Name.NamespaceName);
                // Callbacks are the attributes whose local names start with 'on' or 'get', such as
                // onAction, getImage and getEnabled. 29 are expected in each language, so a
                // callback present in only one XML fails the count.
                var callbacks = xml.Descendants().Attributes().Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get")).ToList();
                Assert.Equal(29, callbacks.Count);
                foreach (XAttribute a in callbacks)
                {
                    // GetMethod with only a name finds public methods, so every callback name must
                    // be a public method of Ribbon; it throws if that name is overloaded.
                    MethodInfo method = typeof(Ribbon).GetMethod(a.Value);
                    Assert.NotNull(method);
                    if (a.Name.LocalName == "getImage")
                        Assert.NotNull(method.Invoke(ribbon, new object[] { null }));
                    if (a.Name.LocalName == "getEnabled")
                        Assert.Contains(a.Parent.Ancestors(), e => e.Name.LocalName == "contextMenu");
                }
                return string.Join("|", xml.Descendants().Attributes("label").Select(a => a.Value));
            }).ToArray();
            Assert.Contains("Synchronizovat", labels[0]);
            Assert.Contains("Synchronize", labels[1]);

            // CodeBase is a URI, so it goes through Uri.LocalPath to give a file-system folder;
            // the user guide must be deployed next to the assembly.
            string folder = Path.GetDirectoryName(new Uri(typeof(Ribbon).Assembly.CodeBase).LocalPath);
            // Reading the binary file as text is enough here, because only its first four
            // characters, the PDF header, are compared.
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "Použití_Outlook_AddIn_pro_synchronizaci_s_Aktivitami_CalsaFen_CRM.pdf")));
        }

        [Fact]
        public async System.Threading.Tasks.Task OldLogsAreClearedAndTodaysStay()
        {
            string dir = Log.GetLog().GetLogDir();
            string old = Path.Combine(dir, "old.del"), today = Path.Combine(dir, "today.del");
            File.WriteAllText(old, "");
            File.WriteAllText(today, "");
            // Only the old file's last-access time is set back 11 days. With a limit of 10 days,
            // ClearOldLogs is expected to delete that file and keep the one touched today, so age
            // is measured by last access.
            File.SetLastAccessTime(old, DateTime.Now.AddDays(-11));
            try
            {
                Assert.True(await Log.GetLog().ClearOldLogs(10));
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(today));
                // The log file currently being written must survive the clean-up.
                Assert.NotEmpty(Directory.GetFiles(dir, "*.log"));
            }
            finally
            {
                // Only today's file needs removing, because the old one is gone if the test
                // passed.
                File.Delete(today);
            }
        }
    }
}
