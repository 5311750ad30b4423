/*
 * Runs the add-in's calendar, task, contact and mail features end to end against an Outlook object
 * model and a CRM fixture. The base class's constructor clears the add-in's static state, sets its
 * shared configuration to a known baseline and starts the add-in. Each test then seeds the CRM
 * store, triggers a job through a ribbon callback, the sync timer or a helper call, and reads the
 * result back from Outlook folders and the store. The configuration singleton and the helper lists
 * are static and shared across all tests, so every test starts from the baseline the constructor
 * writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using Form = System.Windows.Forms.Form;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    /// <summary>The add-in started on a stand-in Outlook, behind the licence check, against the CRM replacement.</summary>
    public abstract class SyncTestBase : IClassFixture<CrmFixture>, IDisposable
    {
        /// <summary>
        /// The fixture is shared by every test in the class; its store keeps records between tests,
        /// so each test checks only the ids it created.
        /// </summary>
        protected readonly CrmFixture crm;
        protected readonly Application outlook = new Application();
        protected Ribbon ribbon;
        protected const OlDefaultFolders Calendar = OlDefaultFolders.olFolderCalendar, Tasks = OlDefaultFolders.olFolderTasks;
        internal static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        protected SyncTestBase(CrmFixture crm)
        {
            this.crm = crm;
            // Empties the static lists a previous test may have filled, before this test's
            // start-up reads them; xUnit calls Dispose again after the test.
            Dispose();
            // Two hours back, so activities that AddActivity stamps as created half an hour ago
            // fall after the last sync.
            Config.LastSyncTime = DateTime.Now.AddHours(-2);
            // Timers, contact import, text-field writing and the assistant start off; a test that
            // needs one turns it on and, where start-up reads it, calls StartAddIn again.
            Config.AutoSyncAktivity = Config.AutoSyncCiselniky = Config.ImportContacts = Config.SaveTextFieldsToOutlook = Config.UseCalsafenAsistentku = false;
            // A window of 20 days back and 180 ahead; the default test days of 1 to 6 from today
            // fall well inside it.
            Config.SyncDaysBefore = 20;
            Config.SyncDaysAfter = 180;
            StartAddIn();
        }

        /// <summary>The CRM lists the add-in keeps in memory start and end empty.</summary>
        public void Dispose()
        {
            OutlookHelper.CalsafenContactsFolder = null;
            SyncAktivitaHelper.CalsafenAktivitaSeznam.Clear();
            CalsafenFirmaHelper.CalsafenFirmaSeznam.Clear();
            CalsafenOsobaHelper.CalsafenOsobaSeznam.Clear();
        }

        /// <summary>
        /// Loads the add-in as Outlook does (with no licence key its start-up connect fails quietly),
        /// then puts it behind the licence check as a successful connect would.
        /// </summary>
        protected void StartAddIn()
        {
            Config.LicenceKey = "";
            // VSTO makes one ThisAddIn per process (Globals refuses a second): this Outlook's is made afresh.
            void ResetGlobals() => new[] { "_ThisAddIn", "_factory" }.ToList().ForEach(f => typeof(Globals).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null));
            // Cleared before construction so this ThisAddIn can register, and cleared again
            // afterwards so no registration outlives it and a later StartAddIn in the same process
            // can build another.
            ResetGlobals();
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), null) { Application = outlook };
            ResetGlobals();
            // Start-up runs with whatever Config holds at this moment, so flags a test sets before
            // calling StartAddIn take effect here.
            addIn.OnStartup();
            // Tests drive jobs through this ribbon object's callbacks, as a user's click would.
            ribbon = (Ribbon)addIn.GetRibbonExtensibility();
            crm.Configure();
        }

        /// <summary>
        /// Runs a ribbon callback on this thread as Outlook's UI thread does, pumping messages until
        /// done; a MessageBox would stop the job, so none may open and the job must end in time.
        /// </summary>
        protected static void Click(Action callback, Func<bool> done)
        {
            // Titles of any modal forms that opened; each is closed at once so the pump can go on,
            // and Assert.Empty then lists them on failure.
            var modals = new List<string>();
            FormDriver.OnUiThread(() => FormDriver.WhileModal(() => { callback(); FormDriver.Until(done); }, f => { modals.Add(f.Text); f.Close(); }));
            Assert.Empty(modals);
            // Checked again after the pump returns, which catches a pump that stopped before the
            // job finished.
            Assert.True(done(), "the job did not end");
        }

        /// <summary>The ribbon's sync button; the job ends when its wait form closes.</summary>
        protected void ManualSync() => Click(() => ribbon.btnbtnCalsafenSeznamUdalosti_Click(null),
            () => !System.Windows.Forms.Application.OpenForms.OfType<WaitForm>().Any());

        /// <summary>Runs a job; a MessageBox it opened would block it, so it must end in time.</summary>
        protected static void Run(Func<Task> job) =>
            Assert.True(Task.Run(job).Wait(TimeSpan.FromSeconds(60)), "the job did not end (a MessageBox?)");

        /// <summary>What the sync timer runs: the check, which after a full read today only merges changes, then the sync.</summary>
        protected static void AutoSync() => Run(async () =>
        {
            // The check must report success before the sync runs, as a failed read would leave the
            // sync with incomplete lists.
            Assert.True(await SyncAktivitaHelper.getInstance().CheckCalsafenObjects());
            await OutlookHelper.OutlookInstance.SyncAll();
        });

        /// <summary>A CRM activity of the owner, created half an hour ago, on day 9:00-10:00 from today; more sets other keys.</summary>
        protected long AddActivity(string entity, string title, int day, JObject more = null)
        {
            // For example, day 2 gives a slot from 09:00 to 10:00 two days from today, in the
            // "yyyy-MM-dd HH:mm" form the store takes.
            var a = new JObject
            {
                ["title"] = title, ["owner"] = Config.CalsaFenOwnerId, ["priority"] = "DEFAULT",
                ["scheduledFrom"] = DateTime.Today.AddDays(day).AddHours(9).ToString("yyyy-MM-dd HH:mm"),
                ["scheduledTill"] = DateTime.Today.AddDays(day).AddHours(10).ToString("yyyy-MM-dd HH:mm"),
                ["rowInfo.createdAt"] = DateTime.Now.AddMinutes(-30).ToString("yyyy-MM-dd HH:mm"),
            };
            // Tasks also get a resolver and a deadline equal to the end of the slot.
            if (entity == "task") { a["resolver"] = Config.CalsaFenOwnerId; a["deadline"] = a["scheduledTill"]; }
            // Merged after the defaults, so keys in more replace them; rules tests use this to
            // move scheduledFrom, scheduledTill or rowInfo.createdAt.
            a.Merge(more);
            // Returns the id the store assigned, which the Linked lookups and store reads then
            // use.
            return crm.Store.Add(entity, a);
        }

        /// <summary>
        /// Reads the folder afresh on each call, so it reflects the sync's latest writes.
        /// </summary>
        protected IEnumerable<T> Items<T>(OlDefaultFolders folder) => outlook.GetNamespace("MAPI").GetDefaultFolder(folder).Items.Cast<T>();

        /// <summary>
        /// Null when no item carries the id and an exception when two do, so every lookup also
        /// checks that no duplicate was made; items without the property are skipped through ?.
        /// </summary>
        protected T Linked<T>(OlDefaultFolders folder, long id) where T : OutlookItem =>
            Items<T>(folder).SingleOrDefault(i => i.UserProperties.Find("CalsafenId")?.Value == id);
    }

    public class SyncJobTests : SyncTestBase
    {
        public SyncJobTests(CrmFixture crm) : base(crm) { }

        [Fact]
        public void ManualSyncBringsCrmActivitiesToOutlookAndOutlookChangesBack()
        {
            // One activity per case and type, on days 1 to 6; the phone call names CRM person 2,
            // whose name the sync puts in front of the subject.
            long kept = AddActivity("event", "Kept", 1), changedHere = AddActivity("meeting", "Outlook edits", 2),
                changedThere = AddActivity("event", "CRM edits", 3), deleted = AddActivity("event", "Deleted", 4),
                task = AddActivity("task", "Task", 5), call = AddActivity("phonecall", "Call", 6, new JObject { ["person"] = 2 });

            ManualSync();

            Assert.Equal("Kept", Linked<AppointmentItem>(Calendar, kept).Subject);
            Assert.Equal("{volat: Petr Svoboda} Call", Linked<AppointmentItem>(Calendar, call).Subject);
            Assert.Equal("Task", Linked<TaskItem>(Tasks, task).Subject);
            Assert.Contains("CalsaFen", Linked<TaskItem>(Tasks, task).Categories);
            // The sync moved LastSyncTime forward from the two hours ago set in the constructor.
            Assert.True(Config.LastSyncTime > DateTime.Now.AddMinutes(-2));
            // The new time is also saved to the config file, written to the second.
            Assert.Contains($"<LastSyncTime>{Config.LastSyncTime:yyyy-MM-dd HH:mm:ss}<", File.ReadAllText(TestEnvironment.ConfigFile));

            // The next three steps make one change of each kind on each side between the two
            // syncs.
            var a = Linked<AppointmentItem>(Calendar, changedHere);
            a.Subject = "Edited in Outlook"; a.Save();
            crm.Store.Update("event", changedThere, new JObject { ["title"] = "Edited in CRM" });
            Linked<AppointmentItem>(Calendar, deleted).Delete();

            ManualSync();

            Assert.Equal("Edited in Outlook", (string)crm.Store.Get("meeting", changedHere)["title"]);
            Assert.Equal("Edited in CRM", Linked<AppointmentItem>(Calendar, changedThere).Subject);
            // Deleting in Outlook cancels the CRM activity instead of removing the record, while
            // the untouched activity stays scheduled.
            Assert.Equal("CANCELLED", (string)crm.Store.Get("event", deleted)["status"]);
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("event", kept)["status"]);
            // Each Outlook deletion is also logged as a line starting with the kind and the id in
            // a .del file in the log folder.
            Assert.Contains(Directory.GetFiles(Log.GetLog().GetLogDir(), "*.del").SelectMany(File.ReadAllLines), l => l.StartsWith($"DELETED_OUTLOOK; {deleted};"));
        }

        [Fact]
        public void AutoSyncTimerRunsTheCheckAndTheSync()
        {
            Config.AutoSyncAktivity = true;
            // Dropping the singleton makes getInstance build a new one, so the restarted add-in
            // creates its timer with auto sync now on.
            typeof(SyncAktivitaHelper).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StartAddIn();
            long id = AddActivity("event", "Timer", 1);
            // The start-up's timer, fired now instead of after SyncRefreshMinutes.
            var timer = (System.Threading.Timer)typeof(SyncAktivitaHelper).GetField("_checkCalsafenTimer",
                BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SyncAktivitaHelper.getInstance());
            void Tick(Func<bool> done)
            {
                // Due at once and never again, so each Tick causes exactly one run.
                timer.Change(0, Timeout.Infinite);
                var syncWorking = typeof(OutlookHelper).GetField("_syncWorking", BindingFlags.NonPublic | BindingFlags.Instance);
                // Waits both for the expected item and for the sync flag to drop, so the next step
                // never overlaps a running sync.
                Assert.True(SpinWait.SpinUntil(() => done() && !(bool)syncWorking.GetValue(OutlookHelper.OutlookInstance), TimeSpan.FromSeconds(30)), "the timer's sync did not happen");
            }
            Tick(() => Linked<AppointmentItem>(Calendar, id) != null);
            crm.Store.Update("event", id, new JObject { ["title"] = "Timer changed" });
            // The second tick must carry the CRM change to the item the first tick linked.
            Tick(() => Linked<AppointmentItem>(Calendar, id).Subject == "Timer changed");
        }

        [Fact]
        public void ContactsImportCreatesThenUpdates()
        {
            Config.ImportContacts = true;
            MAPIFolder contacts = outlook.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            // Searches every subfolder of the contacts folder, since the import writes into a
            // subfolder.
            ContactItem Contact(long id) => contacts.Folders.Cast<MAPIFolder>().SelectMany(f => f.Items.Cast<ContactItem>()).SingleOrDefault(c => c.UserProperties.Find("CalsafenId").Value == id);
            // Person 2 is a record the fixture seeds.
            ContactItem Petr() => Contact(2);
            // A person without contact info (the CRM allows one), read first by last name.
            long bare = crm.Store.Add("person", new JObject { ["firstName"] = "Adam", ["lastName"] = "Adámek" });
            // The import is finished once person 2's contact exists.
            Click(() => ribbon.btnCalsafenContacts_Click(null), () => Petr() != null);
            Assert.Equal("Svoboda", Petr().LastName);
            Assert.Equal("Adámek", Contact(bare).LastName);
            // Counted before the second import, so the later equality shows updates do not add
            // contacts.
            int count = contacts.Folders["CalsaFen CRM"].Items.Count;
            crm.Store.Update("person", 2, new JObject { ["lastName"] = "Svobodný", ["primaryRelationship"] = new JObject { ["company"] = new JObject { ["id"] = 13, ["name"] = "Beta spol. s r.o." } } });
            Click(() => ribbon.btnCalsafenContacts_Click(null), () => Petr().LastName == "Svobodný");
            Assert.Equal(count, contacts.Folders["CalsaFen CRM"].Items.Count);
            Assert.Equal("Beta spol. s r.o.", Petr().CompanyName);
            // A field the update did not touch keeps the value from the first import.
            Assert.Equal("petr.svoboda@example.com", Petr().Email1Address);
        }

        [Fact]
        public void MailToACrmPersonGetsTheAssistantsBlindCopy()
        {
            Config.UseCalsafenAsistentku = true;
            // Restarted so start-up sees the assistant flag on.
            StartAddIn();
            // Loads the CRM people first, since matching a recipient needs that list.
            Run(async () => Assert.True(await CalsafenOsobaHelper.GetCalsafenOsobaCollection()));
            MailItem Send(string to)
            {
                MailItem m = outlook.CreateItem(OlItemType.olMailItem);
                m.Recipients.Add(to);
                m.Send();
                return m;
            }
            var crmMail = Send("petr.svoboda@example.com");
            var other = Send("someone@example.org");
            // The mail to a CRM person gains an extra recipient of type 3 with the assistant's
            // address.
            Assert.Contains(crmMail.Recipients.Cast<Recipient>(), r => r.Address == "demo@asistentka.calsafen.cz" && r.Type == 3);
            // Mail to an address outside the CRM keeps its single recipient.
            Assert.Equal(1, other.Recipients.Count);
        }

        [Fact]
        public void CompanyNamesAreWrittenToLinkedItems()
        {
            long id = AddActivity("event", "With company", 1, new JObject { ["company"] = 12 });
            ManualSync();
            // On only around this call, so the baseline stays off for later steps.
            Config.SaveTextFieldsToOutlook = true;
            Run(async () => Assert.True(await OutlookHelper.OutlookInstance.UpdateTextFieldsInOutlook()));
            Config.SaveTextFieldsToOutlook = false;
            // Company 12 is one the fixture seeds; the name is resolved from that id.
            Assert.Equal("Alfa a.s.", Linked<AppointmentItem>(Calendar, id).UserProperties.Find("CalsafenCompanyName").Value);
        }

        [Fact]
        public void OutlookChangesOfCompanyAndBusinessCaseReachTheCrm()
        {
            // One activity of each type, all linked to company 12 and business case 21.
            var ids = new[] { "event", "meeting", "phonecall", "task" }.ToDictionary(e => e, e => AddActivity(e, "Alfa's", 1, new JObject { ["company"] = 12, ["businessCase"] = 21 }));
            ManualSync();
            // The items' links changed in Outlook (the forms store them on the item before their CRM update).
            foreach (var a in ids)
            {
                OutlookItem item = a.Key == "task" ? (OutlookItem)Linked<TaskItem>(Tasks, a.Value) : Linked<AppointmentItem>(Calendar, a.Value);
                // Changes only the stored link properties, as the forms do, without touching any
                // other field.
                item.UserProperties.Find("CalsafenCompany").Value = 13;
                item.UserProperties.Find("CalsafenBusinessCase").Value = 22;
                item.Save();
            }
            ManualSync();
            // Each record must now point at company 13 and business case 22.
            Assert.All(ids, a => Assert.Equal((13L, 22L), ((long)crm.Store.Get(a.Key, a.Value)["company"]["id"], (long)crm.Store.Get(a.Key, a.Value)["businessCase"]["id"])));
        }

        [Fact]
        public void AFailedReadOfOneActivityTypeFailsTheCheckAndIsReadAgain()
        {
            // The day's first timer run reads every type anew; the CRM fails the events' read.
            DateTime lastRead = Config.LastFullReadFromCalsafen = DateTime.Now.AddDays(-1);
            // The CRM fails only the event read; the other types still answer.
            crm.Server.Unavailable = "event";
            try
            {
                Run(async () => Assert.False(await SyncAktivitaHelper.getInstance().CheckCalsafenObjects()));
            }
            finally
            {
                // Reset in finally so a failed assertion does not leave later tests with a failing
                // CRM.
                crm.Server.Unavailable = null;
            }
            // The full-read time stays yesterday, so the next timer run reads every type again.
            Assert.Equal(lastRead, Config.LastFullReadFromCalsafen);
        }

        [Fact]
        public void ATimerRunStartedWhileOneIsGoingDoesNothing()
        {
            Config.AutoSyncAktivity = true;
            long id = AddActivity("event", "Timer once", 1);
            // The run outlasts the refresh period: the timer fires again while it waits for the CRM.
            MethodInfo tick = typeof(SyncAktivitaHelper).GetMethod("CheckCalsafenTimerCallback", BindingFlags.NonPublic | BindingFlags.Instance);
            // Two calls back to back, the second while the first is still waiting for the CRM.
            tick.Invoke(SyncAktivitaHelper.getInstance(), new object[] { null });
            tick.Invoke(SyncAktivitaHelper.getInstance(), new object[] { null });
            var syncWorking = typeof(OutlookHelper).GetField("_syncWorking", BindingFlags.NonPublic | BindingFlags.Instance);
            // Counted, not enumerated, while the sync adds to the calendar on another thread.
            Assert.True(SpinWait.SpinUntil(() => OutlookHelper.CalendarItems.Count > 0 && !(bool)syncWorking.GetValue(OutlookHelper.OutlookInstance), TimeSpan.FromSeconds(30)), "the timer's sync did not happen");
            // Gives a second run, if one had started, time to add its own copy before the counts.
            Thread.Sleep(1000);
            // Exactly one linked item and one entry in the activity list show that the second call
            // did nothing.
            Assert.Single(Items<AppointmentItem>(Calendar), i => i.UserProperties.Find("CalsafenId")?.Value == id);
            Assert.Single(SyncAktivitaHelper.CalsafenAktivitaSeznam, a => a.calsafen_id == id);
        }
    }
}
