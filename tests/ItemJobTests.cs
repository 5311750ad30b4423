/*
 * Exercises the ribbon's item menus end to end. A test selects an Outlook item and calls a ribbon
 * handler with a control whose Context is that selection. It waits in Opened for the form the
 * handler shows, presses its buttons, and then reads the CRM record in the fixture's store and the
 * item's user properties. Run wraps each job in OnUiThread and WhileModal, so the forms' awaits
 * resume on the test thread and each modal window goes to a handler. The constructor rebinds
 * OutlookHelper to a fresh Outlook and empties the cached CRM lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Properties;
using Xunit;
using static OutlookAddInCalsafen.Tests.FormDriver;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace OutlookAddInCalsafen.Tests
{
    /// <summary>The item jobs (link, finish, cancel, restore) from the ribbon's item menus through the add-in's forms.</summary>
    public class ItemJobTests : IClassFixture<CrmFixture>, IDisposable
    {
        /// <summary>
        /// Only Context is given; the handlers under test read the selection from it.
        /// </summary>
        private class ItemMenu : IRibbonControl
        {
            public dynamic Context { get; set; }
        }

        private readonly CrmFixture crm;
        /// <summary>
        /// A new Outlook per test, because xunit creates a new instance of the class for each test.
        /// </summary>
        private readonly Application outlook = new Application();
        private readonly Ribbon ribbon = new Ribbon();
        /// <summary>
        /// Texts of the message boxes the Run handler closed. Success paths expect it empty, and
        /// failure paths compare it with the expected messages in order.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        public ItemJobTests(CrmFixture crm)
        {
            this.crm = crm;
            crm.Configure();
            // Czech texts, EVENT as the default type, and a window from 3 days before now to 10
            // days after, so records dated today lie inside it.
            Config.Language = "cs-CZ";
            Config.DefaultActivityItemType = "EVENT";
            Config.LastSyncTime = DateTime.Now;
            Config.SyncDaysBefore = 3;
            Config.SyncDaysAfter = 10;
            // As the add-in's start-up sets them, on a fresh Outlook; the CRM's lists are read anew.
            OutlookHelper.Application = outlook;
            OutlookHelper.Explorer = outlook.ActiveExplorer();
            OutlookHelper.CalendarFolder = OutlookHelper.OutlookInstance.GetCalendarFolder();
            OutlookHelper.CalendarItems = OutlookHelper.CalendarFolder.Items;
            OutlookHelper.TaskFolder = OutlookHelper.OutlookInstance.GetTaskFolder();
            OutlookHelper.TaskItems = OutlookHelper.TaskFolder.Items;
            // The company, business-case and person lists are static, so clearing them makes the
            // forms read them from the CRM again.
            CalsafenFirmaHelper.CalsafenFirmaSeznam.Clear();
            CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Clear();
            CalsafenOsobaHelper.CalsafenOsobaSeznam.Clear();
        }

        /// <summary>A failed test leaves no form open for the next one (the forms are single instances).</summary>
        public void Dispose()
        {
            // ToList copies OpenForms first, because closing a form removes it from the collection
            // being enumerated.
            foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList()) f.Close();
        }

        /// <summary>Selects the item in the explorer; the item menu's control carries the selection.</summary>
        private ItemMenu On(object item)
        {
            // The ribbon handlers see whatever selection is set here through the control's
            // Context.
            outlook.ActiveExplorer().Selection = new Selection(item);
            return new ItemMenu { Context = outlook.ActiveExplorer().Selection };
        }

        private AppointmentItem NewAppointment(string subject)
        {
            AppointmentItem a = outlook.CreateItem(OlItemType.olAppointmentItem);
            a.Subject = subject;
            a.Save();
            return a;
        }

        private TaskItem NewTask(string subject, DateTime due)
        {
            TaskItem t = outlook.CreateItem(OlItemType.olTaskItem);
            t.Subject = subject;
            // A start date of today, so that only the due date differs between the tests that use
            // it.
            t.StartDate = DateTime.Today;
            t.DueDate = due;
            t.Save();
            return t;
        }

        /// <summary>A CRM activity and its Outlook item, linked as the add-in's forms link them.</summary>
        private (dynamic item, long id) Linked(string entity, long owner = 0)
        {
            // An owner of 0 means the configured user; tests pass 2 for another person's activity.
            owner = owner == 0 ? Config.CalsaFenOwnerId : owner;
            // The CRM record is scheduled today from 9:00 to 10:00, with company 12 and the owner
            // also as resolver, so the same dictionary serves tasks.
            long id = crm.Add(entity, new Dictionary<string, object> { ["title"] = entity, ["owner"] = owner, ["resolver"] = owner, ["company"] = 12,
                ["scheduledFrom"] = DateTime.Today.AddHours(9).ToString("yyyy-MM-dd HH:mm"), ["scheduledTill"] = DateTime.Today.AddHours(10).ToString("yyyy-MM-dd HH:mm") });
            dynamic item = outlook.CreateItem(entity == "task" ? OlItemType.olTaskItem : OlItemType.olAppointmentItem);
            item.Subject = entity;
            // The item gets the user properties of a linked item: the link flag, the CRM id,
            // company, type number and owner, plus the CalsaFen category.
            item.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true).Value = true;
            item.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true).Value = id;
            item.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true).Value = 12;
            // The type number is the entity's position in this array: event 1, meeting 2, task 3,
            // phonecall 4. The assertions below expect a meeting as 2 and a task as 3.
            item.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true).Value = Array.IndexOf(new[] { "", "event", "meeting", "task", "phonecall" }, entity);
            item.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true).Value = owner;
            item.Categories = "CalsaFen";
            item.Save();
            return (item, id);
        }

        /// <summary>
        /// Reads the record straight from the fixture's store, without going through the add-in.
        /// </summary>
        private JObject Crm(string entity, long id) => crm.Store.Get(entity, id);

        /// <summary>Runs a job; pickers choose the entry containing one of choices and press OK, message boxes are noted and closed.</summary>
        private void Run(System.Action job, params string[] choices) => Run(job, f =>
        {
            // A modal form with a ListBox is treated as a picker; any other modal form is treated
            // as a message box.
            ListBox list = f.Controls.OfType<ListBox>().FirstOrDefault();
            if (list == null)
            {
                messages.Add(MessageText(f));
                f.Close();
                return;
            }
            // Selects the first entry whose displayed text contains any of the choices. With no
            // match FindIndex gives -1, which leaves nothing selected when OK is pressed.
            list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(i => choices.Any(list.GetItemText(i).Contains));
            ((Button)f.AcceptButton).PerformClick();
        });

        /// <summary>
        /// OnUiThread goes outside and WhileModal inside, so the answering timer is made on the
        /// same thread the forms' awaits resume on.
        /// </summary>
        private void Run(System.Action job, Action<Form> handle) => OnUiThread(() => WhileModal(job, handle));

        /// <summary>The form the ribbon opened, once its Shown handler has filled it (ready).</summary>
        private T Opened<T>(Func<T, bool> ready) where T : Form
        {
            T form = null;
            // Pumps messages until a form of type T is open and ready says its Shown handler has
            // filled it. On a timeout, the failure lists the open forms and the recorded messages.
            Assert.True(Until(() => (form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault()) != null && ready(form)),
                typeof(T).Name + " open: " + string.Join(",", System.Windows.Forms.Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)) + " messages: " + string.Join("|", messages));
            return form;
        }

        [Theory]
        [InlineData(CalsafenAktivitaTypes.EVENT, "event")]
        [InlineData(CalsafenAktivitaTypes.MEETING, "meeting")]
        [InlineData(CalsafenAktivitaTypes.PHONECALL, "phonecall")]
        public void LinkAnAppointmentThenSendChangesFromItsForm(CalsafenAktivitaTypes type, string entity)
        {
            AppointmentItem a = NewAppointment("Schůzka " + entity);
            long id = 0;
            Run(() =>
            {
                // An unlinked appointment opens the generic activity form, which is ready once its
                // subject box shows the item's subject.
                ribbon.btnCalsafenUdalost_Click(On(a));
                var form = Opened<CalsafenActivityForm>(f => Find<TextBox>(f, "tbSubject").Text == a.Subject);
                ComboBox types = Find<ComboBox>(form, "cbTypy");
                // Replaces the preselected default with the type under test.
                types.SelectedItem = types.Items.Cast<ActivityTypeItem>().Single(t => t.Name == type);
                // The company and business-case pickers are answered with the two choices passed
                // to Run. The record is then expected to carry company 13 and business case 22.
                Find<Button>(form, "btnFirmy").PerformClick();
                Find<Button>(form, "btnObchPripady").PerformClick();
                Find<Button>(form, "btnOk").PerformClick();
                // OK sends asynchronously. A CalsafenId on the item shows that the create came
                // back and was written to the item.
                Assert.True(Until(() => a.UserProperties.Find("CalsafenId") != null));
                id = a.UserProperties.Find("CalsafenId").Value;
            }, "Beta spol.", "Servisní smlouva");
            JObject created = Crm(entity, id);
            Assert.Equal((a.Subject, 13L, 22L, Config.CalsaFenOwnerId), ((string)created["title"], (long)created["company"]["id"], (long)created["businessCase"]["id"], (long)created["owner"]["id"]));
            // The item's type property holds the enum's number, and the owner id is stored as an
            // int.
            Assert.Equal(((int)type, (int)Config.CalsaFenOwnerId, "CalsaFen"), (a.UserProperties.Find("CalsafenType").Value, a.UserProperties.Find("CalsafenOwnerId").Value, a.Categories));

            // Now linked: the item menu opens the form of its type, which shows the CRM record and sends changes.
            a.Subject = "Schůzka změněna";
            a.Save();
            Run(() =>
            {
                ribbon.btnCalsafenUdalost_Click(On(a));
                // Now linked, each type opens its own form, which is ready once the CRM status
                // SCHEDULED has been read into it.
                Form form = type == CalsafenAktivitaTypes.EVENT ? Opened<CalsafenEventForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED")
                    : type == CalsafenAktivitaTypes.MEETING ? (Form)Opened<CalsafenMeetingForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED")
                    : Opened<CalsafenPhonecallForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED");
                if (type == CalsafenAktivitaTypes.EVENT)
                {
                    // The persons are read before their picker opens.
                    Find<Button>(form, "btnOsoby").PerformClick();
                    Assert.True(Until(() => Find<TextBox>(form, "tbOsoba").Text != ""));
                }
                Find<Button>(form, "btnOk").PerformClick();
                // A CRM title equal to the changed subject shows that the update was sent.
                Assert.True(Until(() => (string)Crm(entity, id)["title"] == a.Subject));
            }, "Svoboda");
            if (type == CalsafenAktivitaTypes.EVENT)
                Assert.Equal(2L, (long)Crm(entity, id)["person"]["id"]);
            // The business case chosen when linking must survive the update.
            Assert.Equal(22L, (long)Crm(entity, id)["businessCase"]["id"]);
            Assert.Empty(messages);
        }

        [Fact]
        public void WithoutBusinessCaseAndCompanyNothingIsCreated()
        {
            AppointmentItem a = NewAppointment("Bez vazby");
            // Counts the store's events first, to show that the failed OK created none.
            int before = crm.Store.All("event").Count;
            Run(() =>
            {
                ribbon.btnCalsafenUdalost_Click(On(a));
                var form = Opened<CalsafenActivityForm>(f => Find<TextBox>(f, "tbSubject").Text == a.Subject);
                Find<Button>(form, "btnOk").PerformClick();
                // Waits for the mandatory-fields message, then closes the form that the failure
                // leaves open.
                Until(() => messages.Count > 0);
                form.Close();
            });
            Assert.Equal(new[] { "Calsafen CRM AddIn:\r\n" + Strings.msgNotAllMandatoryFieldsEntered }, messages);
            Assert.Equal(before, crm.Store.All("event").Count);
            // The item gets no Calsafen property, so it stays unlinked.
            Assert.Null(a.UserProperties.Find("Calsafen"));
        }

        [Fact]
        public void LinkATaskWithItsCompanyAndDueDateThenUpdateIt()
        {
            // Due in 4 days; that date, in the store's text format, is expected as the task's
            // deadline.
            TaskItem t = NewTask("Připravit smlouvu", DateTime.Today.AddDays(4));
            long id = 0;
            Run(() =>
            {
                ribbon.btnCalsafenUkol_Click(On(t));
                // A new task shows status NEW; once linked, it shows the CRM's SCHEDULED.
                var form = Opened<CalsafenTaskForm>(f => Find<TextBox>(f, "tbStatus").Text == "NEW");
                Find<Button>(form, "btnFirmy").PerformClick();
                Find<Button>(form, "btnOk").PerformClick();
                Assert.True(Until(() => t.UserProperties.Find("CalsafenId") != null));
                id = t.UserProperties.Find("CalsafenId").Value;
            }, "Beta spol.");
            JObject task = Crm("task", id);
            string due = t.DueDate.ToString("yyyy-MM-dd HH:mm");
            // The configured user is expected as the task's resolver, and company 13 as the one
            // picked.
            Assert.Equal((t.Subject, 13L, due, Config.CalsaFenOwnerId), ((string)task["title"], (long)task["company"]["id"], (string)task["deadline"], (long)task["resolver"]["id"]));
            Assert.Equal((3, "CalsaFen"), (t.UserProperties.Find("CalsafenType").Value, t.Categories));

            Run(() =>
            {
                ribbon.btnCalsafenUkol_Click(On(t));
                var form = Opened<CalsafenTaskForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED");
                Find<Button>(form, "btnFirmy").PerformClick();
                Find<Button>(form, "btnOk").PerformClick();
                // The second pick is expected to reach the CRM as company 12.
                Assert.True(Until(() => (long)Crm("task", id)["company"]["id"] == 12));
            }, "Alfa");
            Assert.Empty(messages);
        }

        [Fact]
        public void ATaskWithoutDueDateOrCompanyIsNotSent()
        {
            // NoDate as the due date means the first OK must fail for the missing deadline, even
            // though a company was chosen.
            TaskItem t = NewTask("Bez termínu", OutlookItem.NoDate);
            int before = crm.Store.All("task").Count;
            Run(() =>
            {
                ribbon.btnCalsafenUkol_Click(On(t));
                var form = Opened<CalsafenTaskForm>(f => Find<TextBox>(f, "tbStatus").Text == "NEW");
                Find<Button>(form, "btnFirmy").PerformClick();
                Find<Button>(form, "btnOk").PerformClick();
                // Then a due date is given but the company is cleared. The second OK must fail
                // too, which gives two messages and no task.
                t.DueDate = DateTime.Today.AddDays(1);
                Find<Button>(form, "btnCleanFirma").PerformClick();
                Find<Button>(form, "btnOk").PerformClick();
                Until(() => messages.Count == 2);
                form.Close();
            }, "Beta spol.");
            Assert.Equal(Enumerable.Repeat("Calsafen CRM AddIn:\r\n" + Strings.msgNotAllMandatoryFieldsEntered, 2), messages);
            Assert.Equal(before, crm.Store.All("task").Count);
            Assert.Null(t.UserProperties.Find("Calsafen"));
        }

        [Theory]
        [InlineData("meeting")]
        [InlineData("task")]
        public void FinishSendsTheResultAndCompletesTheActivity(string entity)
        {
            // A linked activity owned by the configured user, for whom finishing is allowed.
            var (item, id) = Linked(entity);
            ItemMenu menu = On(item);
            Run(() =>
            {
                if (entity == "task") ribbon.btnCalsafenUkolFinish_Click(menu);
                else ribbon.btnCalsafenUdalostFinish_Click(menu);
                var form = Opened<CalsafenFinishActForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED");
                Find<TextBox>(form, "tbVysledek").Text = "Dohodnuto";
                Find<Button>(form, "btnOk").PerformClick();
                // The store's status COMPLETED shows that the finish was sent; the solution text
                // and the completion stamp are checked afterwards.
                Assert.True(Until(() => (string)Crm(entity, id)["status"] == "COMPLETED"));
            });
            Assert.Equal("Dohodnuto", (string)Crm(entity, id)["solution"]);
            Assert.NotNull(Crm(entity, id)["completed"]);
            Assert.Empty(messages);
        }

        [Theory]
        [InlineData("phonecall")]
        [InlineData("task")]
        public void RemoveCancelsTheActivityAndUnlinksTheItem(string entity)
        {
            var (item, id) = Linked(entity);
            ItemMenu menu = On(item);
            Run(() =>
            {
                if (entity == "task") ribbon.btnCalsafenUkolRemove_Click(menu);
                else ribbon.btnCalsafenUdalostRemove_Click(menu);
                // Pumps until the item has lost its CRM id.
                Assert.True(Until(() => item.UserProperties.Find("CalsafenId") == null));
            });
            Assert.Equal("CANCELLED", (string)Crm(entity, id)["status"]);
            // Unlinking must clear the category and every user property, not only CalsafenId.
            Assert.Equal(("", 0), ((string)item.Categories, (int)item.UserProperties.Count));
            Assert.Empty(messages);
        }

        [Fact]
        public void RestoreSendsBackTheStatusBeforeTheSyncCancelled()
        {
            var (_, id) = Linked("event");
            // Marks the record cancelled in the CRM, as a sync would after the Outlook item was
            // deleted.
            crm.Store.Update("event", id, new JObject { ["status"] = "CANCELLED" });
            // Existing .del and .log files are noted, so that only this test's .del file is
            // deleted and the older logs can be checked for open writers.
            string[] dels = Directory.GetFiles(Log.GetLog().GetLogDir(), "*.del"), logs = Directory.GetFiles(Log.GetLog().GetLogDir(), "*.log");
            // Logs the deletion with the earlier status, SCHEDULED, which the restore is expected
            // to send back.
            Log.GetLog().LogDeleted(Config.LastSyncTime, new SyncAktivita { SyncStatus = SyncStatusTypes.DELETED_OUTLOOK, calsafen_id = id, calsafen_status = "SCHEDULED" });
            var shown = new List<string>();
            // After this 10 s limit, or once the status has changed, the handler only closes the
            // restore form.
            DateTime deadline = DateTime.Now.AddSeconds(10);
            try
            {
                // The reactivate handler takes no control. Its restore form and any message boxes
                // reach the handler below on each timer tick.
                Run(() => ribbon.btnCalsafenReactivate_Click(null), f =>
                {
                    // Forms without a grid are message boxes, which are recorded and closed.
                    var grid = f.Controls.OfType<DataGridView>().FirstOrDefault();
                    DataGridViewRow row = grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (long)r.Cells["calsafen_id"].Value == id);
                    if (grid == null)
                    {
                        messages.Add(MessageText(f));
                        f.Close();
                    }
                    else if (DateTime.Now > deadline || (string)Crm("event", id)["status"] != "CANCELLED")
                        f.Close();
                    else if (shown.Count == 0)
                    {
                        // First tick: loads the deleted entries from the log files.
                        shown.Add("loading");
                        Find<Button>(f, "btnNactiData").PerformClick();
                    }
                    else if (row != null && shown.Count == 1)
                    {
                        // Once this id's row is in the grid, its earlier status is recorded, the
                        // row is ticked and sent with OK.
                        shown.Add((string)row.Cells["calsafen_status"].Value);
                        row.Cells["Selected"].Value = true;
                        Find<Button>(f, "btnOk").PerformClick();
                    }
                });
            }
            finally
            {
                // Removes only the .del files this test created.
                foreach (string del in Directory.GetFiles(Log.GetLog().GetLogDir(), "*.del").Except(dels)) File.Delete(del);
            }
            // These two entries show that loading ran once and that the grid offered the earlier
            // status.
            Assert.Equal(new[] { "loading", "SCHEDULED" }, shown);
            Assert.Equal("SCHEDULED", (string)Crm("event", id)["status"]);
            Assert.Empty(messages);
            // Reading the .del files starts a new log file; no writer is left open on the earlier ones.
            foreach (string log in logs) File.Open(log, FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
        }

        [Fact]
        public void FinishAndRemoveAreOfferedOnlyOnTheOwnersLinkedItems()
        {
            // Four cases for the appointment menu: own and linked, linked but owned by person 2,
            // unlinked, and own but recurring. Only the first may enable finish and remove.
            ItemMenu own = On(Linked("event").item), others = On(Linked("event", 2).item), plain = On(NewAppointment("plain"));
            var (recurringItem, _) = Linked("event");
            recurringItem.IsRecurring = true;
            ItemMenu recurring = On(recurringItem);
            foreach (Func<IRibbonControl, bool> enabled in new Func<IRibbonControl, bool>[] { ribbon.btnCalsafenUdalostFinish_GetEnabled, ribbon.btnCalsafenUdalostRemove_GetEnabled })
                Assert.Equal(new[] { true, false, false, false }, new[] { own, others, plain, recurring }.Select(enabled));

            var (othersTask, othersTaskId) = Linked("task", 2);
            ItemMenu ownTask = On(Linked("task").item), othersTaskMenu = On(othersTask), plainTask = On(NewTask("plain", DateTime.Today));
            // The same check for tasks: own, owned by person 2, and unlinked.
            foreach (Func<IRibbonControl, bool> enabled in new Func<IRibbonControl, bool>[] { ribbon.btnCalsafenUkolFinish_GetEnabled, ribbon.btnCalsafenUkolRemove_GetEnabled })
                Assert.Equal(new[] { true, false, false }, new[] { ownTask, othersTaskMenu, plainTask }.Select(enabled));

            // The finish form lets only the owner send; the task menu's handlers check the owner again; an unlinked appointment shows the message.
            Run(() =>
            {
                ribbon.btnCalsafenUdalostFinish_Click(others);
                // On another person's activity the finish form opens, but its OK button stays
                // disabled.
                Assert.False(Find<Button>(Opened<CalsafenFinishActForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED"), "btnOk").Enabled);
                // The task handlers give the no-fields message for another person's task, and the
                // appointment handlers give theirs for the unlinked item, which is why four
                // messages come in this order.
                ribbon.btnCalsafenUkolRemove_Click(othersTaskMenu);
                ribbon.btnCalsafenUkolFinish_Click(othersTaskMenu);
                ribbon.btnCalsafenUdalostRemove_Click(plain);
                ribbon.btnCalsafenUdalostFinish_Click(plain);
            });
            Assert.Equal(new[] { Strings.msgTaskHasNoCalsafenFields, Strings.msgTaskHasNoCalsafenFields, Strings.msgEventHasNoCalsafenFields, Strings.msgEventHasNoCalsafenFields }
                .Select(m => "Calsafen CRM AddIn:\r\n" + m), messages);
            // The other person's task must not have been cancelled.
            Assert.Equal("SCHEDULED", (string)Crm("task", othersTaskId)["status"]);
        }

        [Fact]
        public void AnAppointmentIsOfferedTheConfiguredTypeAndAnOutlookMeetingOpensTheMeetingForm()
        {
            // A PHONECALL default must be preselected in the generic form.
            Config.DefaultActivityItemType = "PHONECALL";
            AppointmentItem meeting = NewAppointment("Porada");
            // olMeeting makes the appointment an Outlook meeting, and although it is unlinked, the
            // handler opens the meeting form for it.
            meeting.MeetingStatus = OlMeetingStatus.olMeeting;
            Run(() =>
            {
                ribbon.btnCalsafenUdalost_Click(On(NewAppointment("Hovor")));
                var form = Opened<CalsafenActivityForm>(f => Find<TextBox>(f, "tbSubject").Text == "Hovor");
                Assert.Equal(CalsafenAktivitaTypes.PHONECALL, ((ActivityTypeItem)Find<ComboBox>(form, "cbTypy").SelectedItem).Name);
                form.Close();
                ribbon.btnCalsafenUdalost_Click(On(meeting));
                var meetingForm = Opened<CalsafenMeetingForm>(f => Find<TextBox>(f, "tbSubject").Text == "Porada");
                Find<Button>(meetingForm, "btnFirmy").PerformClick();
                Find<Button>(meetingForm, "btnOk").PerformClick();
                Assert.True(Until(() => meeting.UserProperties.Find("CalsafenId") != null));
            }, "Alfa");
            Assert.Equal(12L, (long)Crm("meeting", meeting.UserProperties.Find("CalsafenId").Value)["company"]["id"]);
            // Linked as a meeting, type 2, with the configured user as its owner.
            Assert.Equal((2, (int)Config.CalsaFenOwnerId), (meeting.UserProperties.Find("CalsafenType").Value, meeting.UserProperties.Find("CalsafenOwnerId").Value));
            Assert.Empty(messages);
        }

        /// <summary>The form the ribbon opened for an item of this entity ("activity": an unlinked appointment), once ready.</summary>
        private Form FormOf(string entity, Func<Form, bool> ready) =>
            entity == "event" ? Opened<CalsafenEventForm>(ready) : entity == "meeting" ? Opened<CalsafenMeetingForm>(ready)
            : entity == "phonecall" ? Opened<CalsafenPhonecallForm>(ready) : entity == "task" ? Opened<CalsafenTaskForm>(ready) : (Form)Opened<CalsafenActivityForm>(ready);

        /// <summary>
        /// Tasks go through the task button and all other items through the appointment button.
        /// </summary>
        private void Open(string entity, object item)
        {
            if (entity == "task") ribbon.btnCalsafenUkol_Click(On(item));
            else ribbon.btnCalsafenUdalost_Click(On(item));
        }

        [Theory]
        [InlineData("activity")]
        [InlineData("phonecall")]
        [InlineData("task")]
        public void ChoosingACompanyDropsABusinessCaseTheCrmNoLongerLists(string entity)
        {
            // 'activity' stands for an unlinked appointment; the other entities get a linked item.
            dynamic item = entity == "activity" ? NewAppointment(entity) : Linked(entity).item;
            // Business case 99, which is not expected among the company's cases once that company
            // is picked.
            item.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true).Value = 99;
            item.Save();
            Run(() =>
            {
                Open(entity, item);
                Form form = FormOf(entity, f => Find<TextBox>(f, "tbSubject").Text == entity);
                Find<Button>(form, "btnFirmy").PerformClick();
                // After the company is picked, the business-case box is empty and the company box
                // shows the chosen company.
                Assert.Equal(("", true), (Find<TextBox>(form, "tbObchPripad").Text, Find<TextBox>(form, "tbFirma").Text.StartsWith("Beta")));
                form.Close();
            }, "Beta spol.");
            Assert.Empty(messages);
        }

        [Theory]
        [InlineData("event", nameof(Strings.msgErrorWhileEventTranfer))]
        [InlineData("meeting", nameof(Strings.msgErrorWhileMeetingTranfer))]
        [InlineData("phonecall", nameof(Strings.msgErrorWhilePhoneCallTranfer))]
        public void AnUpdateTheCrmRefusesIsReported(string entity, string message)
        {
            var (item, _) = Linked(entity);
            Run(() =>
            {
                Open(entity, item);
                Form form = FormOf(entity, f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED");
                // The password is changed after the form has read the record, so the update's call
                // fails and the type's transfer error is expected.
                Config.CalsaFenPwd = "jiné heslo";
                Find<Button>(form, "btnOk").PerformClick();
                Until(() => messages.Count > 0);
            });
            Assert.Equal(new[] { "Calsafen CRM AddIn:\r\n" + Strings.ResourceManager.GetString(message) }, messages);
        }

        [Theory]
        [InlineData("event", nameof(Strings.msgErrorWhileEventTranfer))]
        [InlineData("meeting", nameof(Strings.msgErrorWhileMeetingTranfer))]
        [InlineData("phonecall", nameof(Strings.msgErrorWhilePhoneCallTranfer))]
        [InlineData("task", nameof(Strings.msgErrorWhileTaskTranfer))]
        public void ALinkedItemWhoseCrmActivityIsGoneIsNotUpdated(string entity, string message)
        {
            var (item, _) = Linked(entity);
            // An id that the store does not hold.
            item.UserProperties.Find("CalsafenId").Value = 999999;
            // The task gets a due date so that the missing record, not the mandatory-field check,
            // is what stops the update.
            if (entity == "task") item.DueDate = DateTime.Today;
            item.Save();
            Run(() =>
            {
                Open(entity, item);
                // The form is ready on its subject, since no CRM status can be read for this id.
                Form form = FormOf(entity, f => Find<TextBox>(f, "tbSubject").Text == entity);
                Find<Button>(form, "btnOk").PerformClick();
                Until(() => messages.Count > 0);
            });
            Assert.Equal(new[] { "Calsafen CRM AddIn:\r\n" + Strings.ResourceManager.GetString(message) }, messages);
        }

        [Fact]
        public void TheLinkButtonsDoNothingWithNothingSelected()
        {
            // The CRM lists are read (here: one entry each), so the handlers go on to the selection.
            CalsafenFirmaHelper.CalsafenFirmaSeznam.Add(new CalsafenFirma { id = 12, name = "Alfa" });
            CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Add(new CalsafenObchodniPripad { id = 22, name = "Servisní smlouva" });
            // An empty selection.
            outlook.ActiveExplorer().Selection = new Selection();
            var none = new ItemMenu { Context = outlook.ActiveExplorer().Selection };
            ThrownKeeper ui = null;
            Run(() =>
            {
                // Made inside the job, after OnUiThread has installed the context that this one
                // wraps. Exceptions from the handlers' async void code are caught here into
                // Thrown.
                ui = new ThrownKeeper();
                ribbon.btnCalsafenUdalost_Click(none);
                ribbon.btnCalsafenUkol_Click(none);
                // Drain runs everything posted so far, so Thrown is complete before the checks.
                ui.Drain();
            });
            Assert.Empty(ui.Thrown);
            // Neither handler may open a form when nothing is selected.
            Assert.Empty(System.Windows.Forms.Application.OpenForms.Cast<Form>());
            Assert.Empty(messages);
        }

        [Theory]
        [InlineData("event", CalsafenAktivitaTypes.PHONECALL)]
        [InlineData("phonecall", CalsafenAktivitaTypes.MEETING)]
        [InlineData("meeting", CalsafenAktivitaTypes.TASK)]
        [InlineData("task", CalsafenAktivitaTypes.EVENT)]
        public void FinishAsAnotherTypeSendsNothing(string entity, CalsafenAktivitaTypes chosen)
        {
            var (item, id) = Linked(entity);
            ItemMenu menu = On(item);
            Run(() =>
            {
                if (entity == "task") ribbon.btnCalsafenUkolFinish_Click(menu);
                else ribbon.btnCalsafenUdalostFinish_Click(menu);
                var form = Opened<CalsafenFinishActForm>(f => Find<TextBox>(f, "tbStatus").Text == "SCHEDULED");
                ComboBox types = Find<ComboBox>(form, "cbTypy");
                // A type other than the record's. The message asserted below is expected, and the
                // status must stay unchanged.
                types.SelectedItem = types.Items.Cast<ActivityTypeItem>().Single(t => t.Name == chosen);
                Find<Button>(form, "btnOk").PerformClick();
                Until(() => messages.Count > 0);
            });
            Assert.Equal(new[] { "Calsafen CRM AddIn:\r\nNeznámý typ události" }, messages);
            Assert.Equal("SCHEDULED", (string)Crm(entity, id)["status"]);
        }

        [Fact]
        public void FinishPressedBeforeTheActivityIsReadSendsNothing()
        {
            var (item, id) = Linked("meeting");
            ThrownKeeper ui = null;
            Run(() =>
            {
                ribbon.btnCalsafenUdalostFinish_Click(On(item));
                // The form the ribbon showed, taken without pumping, so its Shown handler has not read the activity yet.
                var form = CalsafenFinishActForm.GetInstance();
                // Made current after the form, which installs Mono's own context.
                ui = new ThrownKeeper();
                // OK is pressed before the Shown handler has read the activity. The same message
                // as for a wrong type is expected, and nothing may be thrown.
                Find<Button>(form, "btnOk").PerformClick();
                // Pumps until the click's posted work has run.
                ui.Drain();
            });
            Assert.Empty(ui.Thrown);
            Assert.Equal(new[] { "Calsafen CRM AddIn:\r\nNeznámý typ události" }, messages);
            Assert.Equal("SCHEDULED", (string)Crm("meeting", id)["status"]);
        }
    }
}
