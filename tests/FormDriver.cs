using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Tests
{
    /// <summary>Drives the add-in's forms on the test thread under Mono.</summary>
    internal static class FormDriver
    {
        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>Runs action; every modal window it opens (MessageBox, file dialog) goes to handle from a timer on this thread.</summary>
        public static void WhileModal(Action action, Action<Form> handle)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) handle(f); };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Runs job as Outlook runs the add-in: on its UI thread, where the forms' awaits resume. Mono resumes them on
        /// the thread of one static control, made with the first control of the test run (xunit may run later tests
        /// on other threads), so for the job that control is made on this thread.
        /// </summary>
        public static void OnUiThread(Action job)
        {
            FieldInfo invoker = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            object before = invoker.GetValue(null);
            var control = new Control();
            control.CreateControl();
            invoker.SetValue(null, control);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                job();
            }
            finally
            {
                invoker.SetValue(null, before);
            }
        }

        /// <summary>Mono's MessageBox form keeps its text in msgbox_text; null for other forms.</summary>
        public static string MessageText(Form f) =>
            (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);

        /// <summary>Pumps this thread's messages (the add-in's awaits resume here) until done or 10 s.</summary>
        public static bool Until(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < until) Application.DoEvents();
            return done();
        }
    }

    /// <summary>
    /// The UI thread's context as OnUiThread sets it, made current by its constructor, that keeps what the add-in's async
    /// void handlers throw: .NET raises that on the UI thread (Outlook reports the add-in's error), Mono drops it. Make it
    /// after the forms the handlers use: Mono makes its own context current when it makes a form.
    /// </summary>
    internal sealed class ThrownKeeper : SynchronizationContext
    {
        public readonly List<Exception> Thrown = new List<Exception>();
        private readonly SynchronizationContext ui = Current;

        public ThrownKeeper() => SetSynchronizationContext(this);

        public override void Post(SendOrPostCallback d, object state) => ui.Post(s => { try { d(s); } catch (Exception e) { Thrown.Add(e); } }, state);

        public override void Send(SendOrPostCallback d, object state) => ui.Send(d, state);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Pumps until what was posted before has run.</summary>
        public void Drain()
        {
            bool done = false;
            Post(s => done = true, null);
            FormDriver.Until(() => done);
        }
    }
}
