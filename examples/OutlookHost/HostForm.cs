// The stand-in's one window (not Outlook): ribbon tab, item lists with their context menus, and the
// few things a user does in Outlook here: add an appointment or a task, send a mail.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;
using static OutlookHost.Program;

namespace OutlookHost
{
    internal class HostForm : Form
    {
        private sealed class Row
        {
            public object Item;
            public string Text;
            public override string ToString() => Text;
        }

        private readonly ListBox _calendar = new ListBox(), _tasks = new ListBox(), _contacts = new ListBox();
        private readonly Label _status = new Label { AutoSize = true };

        public HostForm()
        {
            Text = "Outlook (stand-in)";
            Size = new Size(1200, 720);

            var ribbonTabs = new TabControl { Dock = DockStyle.Top, Height = 120 };
            foreach (XElement tab in CustomUI.Descendants(Ui + "tab"))
            {
                var page = new TabPage((string)tab.Attribute("label"));
                var groups = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (XElement group in tab.Elements(Ui + "group"))
                {
                    var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
                    var box = new GroupBox { Text = (string)group.Attribute("label"), Size = new Size(590, 86) };
                    foreach (XElement b in group.Elements(Ui + "button"))
                    {
                        var control = new RibbonControl { Context = OutlookApp.ActiveExplorer() };
                        var button = new Button { Text = (string)b.Attribute("label"), Size = new Size(110, 58), TextImageRelation = TextImageRelation.ImageAboveText };
                        button.Image = Call((string)b.Attribute("getImage"), control) as Image;
                        string onAction = (string)b.Attribute("onAction");
                        button.Click += (s, e) => Call(onAction, control);
                        buttons.Controls.Add(button);
                    }
                    box.Controls.Add(buttons);
                    groups.Controls.Add(box);
                }
                page.Controls.Add(groups);
                ribbonTabs.TabPages.Add(page);
            }

            var lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            for (int i = 0; i < 3; i++)
                lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            lists.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            AddList(lists, 0, "Calendar", _calendar, "ContextMenuCalendarItem");
            AddList(lists, 1, "Tasks", _tasks, "ContextMenuTaskItem");
            AddList(lists, 2, "Contacts", _contacts, null);

            var subject = new TextBox { Width = 200 };
            var start = Picker("dd.MM.yyyy HH:mm", DateTime.Today.AddHours(DateTime.Now.Hour + 1));
            var end = Picker("dd.MM.yyyy HH:mm", start.Value.AddHours(1));
            var addAppointment = new Button { Text = "Add appointment", AutoSize = true };
            addAppointment.Click += (s, e) =>
            {
                var item = (Outlook.AppointmentItem)OutlookApp.CreateItem(Outlook.OlItemType.olAppointmentItem);
                item.Subject = subject.Text;
                item.Start = start.Value;
                item.End = end.Value;
                item.Save();
            };
            var taskSubject = new TextBox { Width = 200 };
            var taskStart = Picker("dd.MM.yyyy", DateTime.Today);
            var taskDue = Picker("dd.MM.yyyy", DateTime.Today.AddDays(7));
            var addTask = new Button { Text = "Add task", AutoSize = true };
            addTask.Click += (s, e) =>
            {
                var item = (Outlook.TaskItem)OutlookApp.CreateItem(Outlook.OlItemType.olTaskItem);
                item.Subject = taskSubject.Text;
                item.StartDate = taskStart.Value.Date;
                item.DueDate = taskDue.Value.Date;
                item.Save();
            };
            var to = new TextBox { Width = 200 };
            var mailSubject = new TextBox { Width = 200 };
            var send = new Button { Text = "Send mail", AutoSize = true };
            send.Click += (s, e) =>
            {
                var mail = (Outlook.MailItem)OutlookApp.CreateItem(Outlook.OlItemType.olMailItem);
                mail.Subject = mailSubject.Text;
                mail.Recipients.Add(to.Text);
                mail.Send();
                _status.Text = (mail.Sent ? "Sent to: " : "Not sent: ") + string.Join("; ",
                    mail.Recipients.Cast<Outlook.Recipient>().Select(r => (r.Type == 3 ? "BCC " : "") + r.Address));
            };

            var forms = new TableLayoutPanel { Dock = DockStyle.Bottom, ColumnCount = 5, AutoSize = true };
            forms.Controls.AddRange(new Control[]
            {
                Caption("Appointment: subject, start, end"), subject, start, end, addAppointment,
                Caption("Task: subject, start, due"), taskSubject, taskStart, taskDue, addTask,
                Caption("Mail: to, subject"), to, mailSubject, send, _status,
            });

            Controls.Add(lists);
            Controls.Add(forms);
            Controls.Add(ribbonTabs);

            var refresh = new Timer { Interval = 1000, Enabled = true };
            refresh.Tick += (s, e) => RefreshLists();
            RefreshLists();
        }

        private static Label Caption(string text) => new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };

        private static DateTimePicker Picker(string format, DateTime value) =>
            new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format, Width = 140, Value = value };

        private void AddList(TableLayoutPanel lists, int column, string caption, ListBox list, string contextMenuId)
        {
            list.Dock = DockStyle.Fill;
            list.IntegralHeight = false;
            list.MouseDown += (s, e) =>
            {
                int index = list.IndexFromPoint(e.Location);
                if (index < 0)
                    return;
                list.SelectedIndex = index;
                // The selection in the explorer is what the add-in reads.
                OutlookApp.ActiveExplorer().Selection = new Outlook.Selection(((Row)list.Items[index]).Item);
                XElement menu = CustomUI.Descendants(Ui + "contextMenu").FirstOrDefault(m => (string)m.Attribute("idMso") == contextMenuId);
                if (e.Button == MouseButtons.Right && menu != null)
                    ContextMenuOf(menu).Show(list, e.Location);
            };
            lists.Controls.Add(new Label { Text = caption, AutoSize = true }, column, 0);
            lists.Controls.Add(list, column, 1);
        }

        private ContextMenuStrip ContextMenuOf(XElement menu)
        {
            var strip = new ContextMenuStrip();
            foreach (XElement element in menu.Elements())
            {
                if (element.Name == Ui + "menuSeparator")
                {
                    strip.Items.Add(new ToolStripSeparator());
                    continue;
                }
                var control = new RibbonControl { Context = OutlookApp.ActiveExplorer().Selection };
                var item = new ToolStripMenuItem((string)element.Attribute("label"), Call((string)element.Attribute("getImage"), control) as Image);
                string getEnabled = (string)element.Attribute("getEnabled"), onAction = (string)element.Attribute("onAction");
                item.Enabled = getEnabled == null || Call(getEnabled, control) as bool? == true;
                item.Click += (s, e) => Call(onAction, control);
                strip.Items.Add(item);
            }
            return strip;
        }

        private void RefreshLists()
        {
            Outlook.NameSpace mapi = OutlookApp.GetNamespace("MAPI");
            Outlook.MAPIFolder contacts = mapi.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Show(_calendar, mapi.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items.Cast<Outlook.AppointmentItem>()
                .OrderBy(a => a.Start).Select(a => new Row { Item = a, Text = $"{a.Start:dd.MM.yyyy HH:mm}-{a.End:HH:mm}  {a.Subject}  {a.Categories}" }));
            Show(_tasks, mapi.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks).Items.Cast<Outlook.TaskItem>()
                .Select(t => new Row { Item = t, Text = $"{t.StartDate:dd.MM.yyyy}-{t.DueDate:dd.MM.yyyy}  {t.Subject}  {t.Categories}" }));
            Show(_contacts, contacts.Items.Cast<object>().Concat(contacts.Folders.Cast<Outlook.MAPIFolder>().SelectMany(f => f.Items.Cast<object>()))
                .Cast<Outlook.ContactItem>().Select(c => new Row { Item = c, Text = $"{c.FirstName} {c.LastName} <{c.Email1Address}> {c.CompanyName}" }));
        }

        private static void Show(ListBox list, IEnumerable<Row> rows)
        {
            List<Row> now = rows.ToList();
            if (now.Select(r => r.Text).SequenceEqual(list.Items.Cast<Row>().Select(r => r.Text)))
                return;
            object selected = (list.SelectedItem as Row)?.Item;
            list.Items.Clear();
            list.Items.AddRange(now.ToArray());
            list.SelectedItem = now.FirstOrDefault(r => r.Item == selected);
        }
    }
}
