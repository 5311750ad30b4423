/*
 * Opens each localized form in Czech and in English and compares the texts of all its controls,
 * which must differ between the two. OpenAndRead sets both the config language and the thread's UI
 * culture, then builds the form through reflection with 0 for every constructor argument. The
 * finally block restores Czech and an invalid connection in the shared config.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class FormResourceTests
    {
        /// <summary>
        /// The sync form is not in this list; the test builds it separately, after marking the
        /// connection valid, and checks only its icon.
        /// </summary>
        private static readonly Type[] LocalizedForms =
        {
            typeof(CalsafenActivityForm), typeof(CalsafenEventForm), typeof(CalsafenMeetingForm), typeof(CalsafenPhonecallForm),
            typeof(CalsafenTaskForm), typeof(CalsafenFinishActForm), typeof(CalsafenFirmyForm), typeof(CalsafenObchPripadyForm),
            typeof(CalsafenOsobyForm), typeof(WaitForm),
        };

        /// <summary>
        /// Walks the controls depth first, the control's own text and then each child's, joined by
        /// '|'. A changed caption anywhere in the tree therefore changes the string.
        /// </summary>
        private static string Texts(Control control)
        {
            return control.Text + "|" + string.Join("|", control.Controls.Cast<Control>().Select(Texts));
        }

        private static string OpenAndRead(Type formType, string language)
        {
            OutlookAddInCalsafenConfig.ConfigInstance.Language = language;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            // The first constructor, public or not, gets a boxed long 0 for each parameter, so
            // this works only where every parameter accepts a long.
            object[] args = formType.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First().GetParameters().Select(p => (object)0L).ToArray();
            using (Form form = (Form)Activator.CreateInstance(formType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, args, null))
            {
                Assert.False(string.IsNullOrEmpty(form.Text), formType.Name);
                // Every top-level control must have a width and height above zero, so a form whose
                // layout came back empty fails even when its texts are present.
                Assert.True(form.Controls.Count > 0 && form.Controls.Cast<Control>().All(c => c.Width > 0 && c.Height > 0), formType.Name);
                return Texts(form);
            }
        }

        [Fact]
        public void EveryFormOpensWithItsTextsInCzechAndEnglish()
        {
            try
            {
                foreach (Type formType in LocalizedForms)
                    Assert.NotEqual(OpenAndRead(formType, "cs-CZ"), OpenAndRead(formType, "en"));
                OutlookAddInCalsafenConfig.ConfigInstance.ValidCalsafenConnect = true;
                using (var syncForm = new CalsafenSyncForm())
                    Assert.NotNull(syncForm.Icon);
            }
            finally
            {
                OutlookAddInCalsafenConfig.ConfigInstance.Language = "cs-CZ";
                OutlookAddInCalsafenConfig.ConfigInstance.ValidCalsafenConnect = false;
            }
        }
    }
}
