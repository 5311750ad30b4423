/*
 * Checks the helper's range queries against a live Outlook profile, whose default Calendar and
 * Tasks folders receive saved items around a fixed window (From to To). The saved items are not
 * deleted afterwards. Each test places items just outside, across and on the edges of the window.
 * It then expects exactly the overlapping ones back, and nothing for the same window shifted 100
 * days later.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class OutlookRangeTests
    {
        private static readonly DateTime From = new DateTime(2026, 3, 5, 8, 0, 0);
        private static readonly DateTime To = new DateTime(2026, 3, 7, 18, 0, 0);

        [Fact]
        public void AppointmentsInRangeAreExactlyThoseInside()
        {
            var app = new Application();
            Items items = app.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
            // The local helper saves each appointment so the folder's Items sees it before the
            // query runs.
            AppointmentItem Add(string subject, DateTime start, DateTime end)
            {
                AppointmentItem a = app.CreateItem(OlItemType.olAppointmentItem);
                a.Subject = subject; a.Start = start; a.End = end; a.Save();
                return a;
            }
            Add("before", From.AddHours(-3), From.AddHours(-1));
            // This item starts before From but ends after it, so partial overlap must count as
            // inside.
            Add("ends inside", From.AddHours(-1), From.AddHours(1));
            Add("inside", From.AddDays(1), From.AddDays(1).AddHours(1));
            // This item starts exactly at To and is expected in the result, so the end bound is
            // inclusive.
            Add("starts at end", To, To.AddHours(1));
            Add("after", To.AddHours(1), To.AddHours(2));
            Add("far", From.AddDays(30), From.AddDays(30).AddHours(1));

            var found = OutlookHelper.OutlookInstance.GetAppointmentsInRange(items, From, To);
            // Assert.Equal compares sequences in order, so the query must also return the hits in
            // this order.
            Assert.Equal(new[] { "ends inside", "inside", "starts at end" }, found.Cast<AppointmentItem>().Select(a => a.Subject));
            // None of the items added here falls 100 days out, since "far" sits only 30 days after
            // From.
            Assert.Empty(OutlookHelper.OutlookInstance.GetAppointmentsInRange(items, From.AddDays(100), To.AddDays(100)));
        }

        [Fact]
        public void TasksInRangeAreExactlyThoseInside()
        {
            var app = new Application();
            Items items = app.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderTasks).Items;
            void Add(string subject, DateTime start, DateTime due)
            {
                TaskItem t = app.CreateItem(OlItemType.olTaskItem);
                t.Subject = subject; t.StartDate = start; t.DueDate = due; t.Save();
            }
            Add("due before", From.AddDays(-5), From.AddHours(-2));
            // A task that starts before the window and is due after it covers it entirely, and
            // must be found.
            Add("spans", From.AddDays(-1), To.AddDays(1));
            Add("after", To.AddHours(2), To.AddDays(2));
            // A task whose start and due dates are both NoDate must be left out.
            Add("no dates", OutlookItem.NoDate, OutlookItem.NoDate);

            var found = OutlookHelper.OutlookInstance.GetTasksInRange(items, From, To);
            Assert.Equal(new[] { "spans" }, found.Cast<TaskItem>().Select(t => t.Subject));
            Assert.Empty(OutlookHelper.OutlookInstance.GetTasksInRange(items, From.AddDays(100), To.AddDays(100)));
        }
    }
}
