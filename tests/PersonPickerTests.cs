/*
 * Drives the CRM picker forms through their controls, with their static lists filled in memory,
 * and reads back the id each form returns. The person picker keeps a pinned person above the
 * search matches. The company and business-case pickers show a first page plus a row that loads
 * the rest. Each test clears the shared static lists in finally blocks so that other tests don't
 * see these entries.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class PersonPickerTests
    {
        /// <summary>
        /// A null company leaves primaryRelationship null, so the row shows empty parentheses.
        /// </summary>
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
            // The id passed to the constructor is the pinned person, and GetSelectedId returns it
            // before any search.
            using (var form = new CalsafenOsobyForm(12))
            try
            {
                form.Show();
                var lb = (ListBox)form.Controls["lbOsoby"];
                Assert.Equal(12, form.GetSelectedId());

                // The mixed case checks that matching ignores case, so "nOV" hits both Novák and
                // Nováková.
                form.Controls["tbSearch"].Text = "nOV";
                // The search runs 300 ms after the last keystroke, through Invoke onto this thread.
                var until = DateTime.Now.AddSeconds(5);
                while (form.Controls["lPocet"].Text != "2" && DateTime.Now < until) Application.DoEvents();

                // The pinned Svoboda stays first, followed by the matches, each shown as last
                // name, two spaces, first name and company.
                Assert.Equal(new[] { "Svoboda  Petr (Beta)", "Novák  Jan (Acme)", "Nováková  Eva ()" },
                    lb.Items.Cast<object>().Select(lb.GetItemText));
                // The count shows 2 for three rows, so the pinned row is not counted.
                Assert.Equal("2", form.Controls["lPocet"].Text);
                // Row 2 is Nováková, so OK must yield id 13.
                lb.SelectedIndex = 2;
                ((Button)form.Controls["btnOk"]).PerformClick();
                Assert.Equal(13, form.GetSelectedId());
            }
            finally { CalsafenOsobaHelper.CalsafenOsobaSeznam.Clear(); }
        }

        [Fact]
        public void TheCompanyAndBusinessCasePickersListTheirNextPage()
        {
            // Other tests' CRM reads may have filled the lists.
            CalsafenFirmaHelper.CalsafenFirmaSeznam.Clear();
            CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Clear();
            // The three-digit names sort in the same order as the ids.
            for (int i = 1; i <= 150; i++)
            {
                CalsafenFirmaHelper.CalsafenFirmaSeznam.Add(new CalsafenFirma { id = i, name = $"Firma {i:000}", state = "B_ACTUAL" });
                CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Add(new CalsafenObchodniPripad { id = i, code = $"OP-{i}", name = $"Případ {i:000}", status = "B_ACTIVE", company = new CalsafenObchodniPripad_Company { id = 1 } });
            }
            try
            {
                foreach (Form form in new Form[] { new CalsafenFirmyForm(-1), new CalsafenObchPripadyForm(-1) })
                using (form)
                {
                    form.Show();
                    ListBox lb = form.Controls.OfType<ListBox>().Single();
                    // The first page holds 100 entries, plus one extra row for loading the next
                    // page.
                    Assert.Equal(101, lb.Items.Count);
                    // The last row is the "next page" row; a click on it lists the rest.
                    lb.SelectedIndex = 100;
                    // ListBox has no public click method, so the protected OnClick is called
                    // through reflection.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lb, new object[] { EventArgs.Empty });
                    // The next-page row is gone and all 150 entries are listed.
                    Assert.Equal(150, lb.Items.Count);
                    lb.SelectedIndex = 149;
                    ((Button)form.AcceptButton).PerformClick();
                    // The two forms are only known here as Form, so dynamic reaches GetSelectedId,
                    // which returns a long.
                    Assert.Equal(150L, ((dynamic)form).GetSelectedId());
                }
            }
            finally
            {
                CalsafenFirmaHelper.CalsafenFirmaSeznam.Clear();
                CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Clear();
            }
        }
    }
}
