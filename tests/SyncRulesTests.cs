/*
 * Covers the sync's rules for edge cases, using the base class's start-up, seeding helpers and
 * triggers. Each test builds a state that a naive sync would mishandle, such as cancelled,
 * foreign, orphaned, recurring, out-of-window or unreadable items, and checks what each side holds
 * after one or more sync runs. The assertions show both what is written and what is left
 * untouched, mostly by checking that CRM statuses stay SCHEDULED.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class SyncRulesTests : SyncTestBase
    {
        public SyncRulesTests(CrmFixture crm) : base(crm) { }

        [Fact]
        public void CancelledInCrmIsUnlinkedInOutlook()
        {
            long ev = AddActivity("event", "Cancel me", 1), task = AddActivity("task", "Cancel task", 1);
            ManualSync();
            var a = Linked<AppointmentItem>(Calendar, ev);
            var t = Linked<TaskItem>(Tasks, task);
            crm.Store.Update("event", ev, new JObject { ["status"] = "CANCELLED" });
            crm.Store.Update("task", task, new JObject { ["status"] = "CANCELLED" });
            ManualSync();
            // A CRM cancellation keeps the Outlook item but marks its subject with a prefix and
            // removes its link.
            Assert.Equal("[Odpojen z CalsaFen] Cancel me", a.Subject);
            Assert.Null(a.UserProperties.Find("CalsafenId"));
            Assert.Equal("[Odpojen z CalsaFen] Cancel task", t.Subject);
            // The unlinked item does not push anything back, so the CRM status stays cancelled.
            Assert.Equal("CANCELLED", (string)crm.Store.Get("event", ev)["status"]);
        }

        [Fact]
        public void OtherOwnersActivitiesComeButOutlookEditsAndDeletesStayLocal()
        {
            long me = Config.CalsaFenOwnerId;
            // Person 2 owns both activities and the add-in's owner is only a participant.
            var parts = new JObject { ["participants"] = new JArray(new JObject { ["owner"] = true, ["person"] = 2 }, new JObject { ["owner"] = false, ["person"] = me }), ["owner"] = 2 };
            // The second activity gets its own copy of the participant list.
            long edited = AddActivity("event", "Theirs", 1, parts), deleted = AddActivity("event", "Theirs too", 2, (JObject)parts.DeepClone());
            ManualSync();
            var a = Linked<AppointmentItem>(Calendar, edited);
            a.Subject = "Mine now"; a.Save();
            Linked<AppointmentItem>(Calendar, deleted).Delete();
            ManualSync();
            // Outlook edits and deletes of someone else's activity never reach the CRM.
            Assert.Equal("Theirs", (string)crm.Store.Get("event", edited)["title"]);
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("event", deleted)["status"]);
        }

        [Fact]
        public void ItemLinkedInOutlookWithoutCrmRecordIsCreatedThereAndLinkedToIt()
        {
            // A linked copy, say, whose CRM activity is not in the list: created in the CRM as new.
            T New<T>(OlItemType type, string subject) where T : OutlookItem
            {
                // Dynamic lets one body set properties on either item type.
                dynamic item = outlook.CreateItem(type);
                item.Subject = subject;
                // Tasks get dates inside the sync window.
                if (item is TaskItem) { item.StartDate = DateTime.Today.AddDays(1); item.DueDate = DateTime.Today.AddDays(2); }
                item.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo).Value = true;
                // A link to an id that has no record in the CRM store.
                item.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger).Value = 900001;
                item.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger).Value = item is TaskItem ? 3 : 1;
                item.Save();
                return item;
            }
            var ai = New<AppointmentItem>(OlItemType.olAppointmentItem, "Made in Outlook");
            var ti = New<TaskItem>(OlItemType.olTaskItem, "Made in Outlook");
            ManualSync();
            // Two further runs through the timer's path must not create the activities again.
            AutoSync();
            AutoSync();
            foreach (var (entity, item) in new (string, OutlookItem)[] { ("event", ai), ("task", ti) })
            {
                // Single shows each item was created in the CRM only once.
                var created = Assert.Single(crm.Store.All(entity), e => (string)e["title"] == "Made in Outlook");
                Assert.Equal("SCHEDULED", (string)created["status"]);
                // The Outlook item now points at the id the CRM assigned.
                Assert.Equal((long)created["id"], (long)item.UserProperties.Find("CalsafenId").Value);
            }
            // Matched by the end of the subject, and found only once in the calendar.
            Assert.Single(Items<AppointmentItem>(Calendar), i => i.Subject.EndsWith("Made in Outlook"));
        }

        [Fact]
        public void RecurringAndOutOfWindowItemsAreLeftAlone()
        {
            // The next window will start in this minute: LastSyncTime (now) minus SyncDaysBefore.
            DateTime edge = DateTime.ParseExact(DateTime.Now.AddDays(-Config.SyncDaysBefore).ToString("yyyy-MM-dd HH:mm"), "yyyy-MM-dd HH:mm", null);
            // A one-hour activity ending at till.
            JObject Till(DateTime till) => new JObject { ["scheduledFrom"] = till.AddHours(-1).ToString("yyyy-MM-dd HH:mm"), ["scheduledTill"] = till.ToString("yyyy-MM-dd HH:mm") };
            // One activity ends exactly as the window starts and one ends a day earlier.
            long atEdge = AddActivity("event", "Ends as the window starts", 0, Till(edge)), before = AddActivity("event", "Before the window", 0, Till(edge.AddDays(-1)));
            long series = AddActivity("event", "Becomes recurring", 1), task = AddActivity("task", "Becomes recurring", 1);
            ManualSync();
            // The one ending before the window is not brought to Outlook.
            Assert.Null(Linked<AppointmentItem>(Calendar, before));
            Linked<AppointmentItem>(Calendar, series).IsRecurring = true;
            Linked<TaskItem>(Tasks, task).IsRecurring = true;
            ManualSync();
            // None of these may be cancelled, though one is outside Outlook's window and two
            // became recurring there.
            Assert.All(new[] { ("event", atEdge), ("event", before), ("event", series), ("task", task) }, a => Assert.Equal("SCHEDULED", (string)crm.Store.Get(a.Item1, a.Item2)["status"]));
            // The recurring item keeps its link.
            Assert.NotNull(Linked<AppointmentItem>(Calendar, series).UserProperties.Find("CalsafenId"));
        }

        [Fact]
        public void TaskChangesAndDeletesGoBothWays()
        {
            // One task for each change: an Outlook edit, a CRM edit and an Outlook deletion.
            long here = AddActivity("task", "Edit in Outlook", 1), there = AddActivity("task", "Edit in CRM", 2), gone = AddActivity("task", "Delete in Outlook", 3);
            ManualSync();
            var t = Linked<TaskItem>(Tasks, here);
            t.Subject = "Edited in Outlook"; t.Save();
            crm.Store.Update("task", there, new JObject { ["title"] = "Edited in CRM" });
            Linked<TaskItem>(Tasks, gone).Delete();
            ManualSync();
            Assert.Equal("Edited in Outlook", (string)crm.Store.Get("task", here)["title"]);
            Assert.Equal("Edited in CRM", Linked<TaskItem>(Tasks, there).Subject);
            // As with calendar items, a task deleted in Outlook is cancelled in the CRM, not
            // removed.
            Assert.Equal("CANCELLED", (string)crm.Store.Get("task", gone)["status"]);
        }

        [Fact]
        public void ActivityCreatedInCrmRightAfterASyncComesToOutlook()
        {
            ManualSync();
            // Stamped with the current minute, the same minute as the sync just done.
            long id = AddActivity("event", "Just after", 1, new JObject { ["rowInfo.createdAt"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
            ManualSync();
            // The new activity must still be picked up rather than lost to the minute rounding.
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("event", id)["status"]);
            Assert.NotNull(Linked<AppointmentItem>(Calendar, id));
        }

        [Fact]
        public void AFailedOutlookReadCancelsNothingInTheCrm()
        {
            long ev = AddActivity("event", "Kept", 1), task = AddActivity("task", "Kept task", 1);
            ManualSync();
            // Outlook's folders cannot be read (its store offline, say): each read throws.
            OutlookHelper.CalendarItems = OutlookHelper.TaskItems = null;
            Run(async () =>
            {
                Assert.False(await OutlookHelper.OutlookInstance.SyncAppointments(Config.LastSyncTime));
                Assert.False(await OutlookHelper.OutlookInstance.SyncTasks(Config.LastSyncTime));
            });
            // A failed read must not be taken as every item having been deleted in Outlook.
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("event", ev)["status"]);
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("task", task)["status"]);
        }

        [Fact]
        public void CrmActivityEndingBeforeOutlooksWindowIsNotCancelled()
        {
            // A last sync with seconds, as a first start's: the CRM's query, to the minute, lists an
            // activity that ends in the minute Outlook's window starts, 30 s before it.
            Config.LastSyncTime = DateTime.Today.AddDays(-1).AddSeconds(30);
            // That is 21 days ago at 00:00:00, in the same minute as the window start but before
            // it.
            DateTime till = Config.LastSyncTime.AddDays(-Config.SyncDaysBefore).AddSeconds(-30);
            long id = AddActivity("event", "Ends before Outlook's window", 0, new JObject { ["scheduledFrom"] = till.AddHours(-1).ToString("yyyy-MM-dd HH:mm"),
                ["scheduledTill"] = till.ToString("yyyy-MM-dd HH:mm"), ["rowInfo.createdAt"] = till.ToString("yyyy-MM-dd HH:mm") });
            ManualSync();
            // The activity is outside Outlook's window, so its absence there does not cancel it.
            Assert.Equal("SCHEDULED", (string)crm.Store.Get("event", id)["status"]);
        }
    }
}
