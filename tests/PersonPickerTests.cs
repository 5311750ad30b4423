using System;
using System.Linq;
using System.Windows.Forms;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class PersonPickerTests
    {
        private static CalsafenOsoba Osoba(long id, string last, string first, string company) => new CalsafenOsoba
        {
            id = id, lastName = last, firstName = first,
            primaryRelationship = company == null ? null : new OsPrimaryrelationship { company = new OsCompany { id = 9, name = company } }
        };

        [Fact]
        public void SearchListsMatchesBelowThePinnedPersonAndReturnsTheChosenId()
        {
            CalsafenOsobaHelper.CalsafenOsobaSeznam.AddRange(new[] {
                Osoba(11, "Novák", "Jan", "Acme"), Osoba(12, "Svoboda", "Petr", "Beta"), Osoba(13, "Nováková", "Eva", null) });
            using (var form = new CalsafenOsobyForm(12))
            try
            {
                form.Show();
                var lb = (ListBox)form.Controls["lbOsoby"];
                Assert.Equal(12, form.GetSelectedId());

                form.Controls["tbSearch"].Text = "nOV";
                // The search runs 300 ms after the last keystroke, through Invoke onto this thread.
                var until = DateTime.Now.AddSeconds(5);
                while (form.Controls["lPocet"].Text != "2" && DateTime.Now < until) Application.DoEvents();

                Assert.Equal(new[] { "Svoboda  Petr (Beta)", "Novák  Jan (Acme)", "Nováková  Eva ()" },
                    lb.Items.Cast<object>().Select(lb.GetItemText));
                Assert.Equal("2", form.Controls["lPocet"].Text);
                lb.SelectedIndex = 2;
                ((Button)form.Controls["btnOk"]).PerformClick();
                Assert.Equal(13, form.GetSelectedId());
            }
            finally { CalsafenOsobaHelper.CalsafenOsobaSeznam.Clear(); }
        }
    }
}
