/*
 * Runs the add-in's CRM helpers against the in-process server of CrmFixture, which the class
 * shares. The constructor calls Configure again because tests change the config, such as the
 * password, and the fixture outlives each test. Each test adds records straight into the server's
 * store, calls a helper's load, and compares the helper's static list with the store. The tests
 * cover the sync window and owner filter, paging beyond 1000 records, a wrong password, merging
 * changes and reading a phone call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class CrmServerTests : IClassFixture<CrmFixture>
    {
        private readonly CrmFixture crm;
        private static OutlookAddInCalsafenConfig Config => OutlookAddInCalsafenConfig.ConfigInstance;

        public CrmServerTests(CrmFixture crm)
        {
            this.crm = crm;
            crm.Configure();
        }

        /// <summary>
        /// Adds one CRM activity for owner, scheduled from 9:00 to 10:00 on the day that many days
        /// from today, in the store's 'yyyy-MM-dd HH:mm' text; tasks also get the owner as
        /// resolver.
        /// </summary>
        private long AddActivity(string entity, long owner, int day)
        {
            var activity = new Dictionary<string, object>
            {
                ["title"] = entity, ["owner"] = owner,
                ["scheduledFrom"] = DateTime.Today.AddDays(day).AddHours(9).ToString("yyyy-MM-dd HH:mm"),
                ["scheduledTill"] = DateTime.Today.AddDays(day).AddHours(10).ToString("yyyy-MM-dd HH:mm"),
            };
            if (entity == "task") activity["resolver"] = owner;
            return crm.Add(entity, activity);
        }

        [Fact]
        public async Task SyncLoadsTheOwnersActivitiesInsideTheWindowOnly()
        {
            // The window runs from 3 days before the last sync time, set to now, to 10 days after.
            // Day -1 is inside, days -5 and +12 are outside, and the fourth record is inside but
            // belongs to another owner.
            Config.LastSyncTime = DateTime.Now;
            Config.SyncDaysBefore = 3;
            Config.SyncDaysAfter = 10;
            long me = Config.CalsaFenOwnerId, other = me + 1;
            var inside = new Dictionary<long, CalsafenAktivitaTypes>();
            var outside = new List<long>();
            foreach (var (entity, type) in new[] { ("event", CalsafenAktivitaTypes.EVENT), ("meeting", CalsafenAktivitaTypes.MEETING),
                ("phonecall", CalsafenAktivitaTypes.PHONECALL), ("task", CalsafenAktivitaTypes.TASK) })
            {
                // Keys are the created ids and values are the activity types expected for them.
                inside[AddActivity(entity, me, -1)] = type;
                outside.Add(AddActivity(entity, me, -5));
                outside.Add(AddActivity(entity, me, 12));
                outside.Add(AddActivity(entity, other, 1));
            }

            Assert.True(await SyncAktivitaHelper.GetCalsafenAktivitaCollection());

            var loaded = SyncAktivitaHelper.CalsafenAktivitaSeznam;
            foreach (var a in inside)
                Assert.Equal(a.Value, Assert.Single(loaded, x => x.calsafen_id == a.Key).calsafenAktivitaType);
            Assert.DoesNotContain(loaded, x => outside.Contains(x.calsafen_id));
        }

        [Fact]
        public async Task CompaniesAndBusinessCasesAreReadPageByPageBeyond1000()
        {
            // 1500 records of each kind is more than one page of 1000, so the loads must go on to
            // a second page.
            for (int i = 0; i < 1500; i++)
            {
                crm.Add("company", new { name = $"Firma {i:0000}", state = "B_ACTUAL" });
                crm.Add("businessCase", new { code = $"OP-{i}", name = $"Případ {i:0000}", status = "B_ACTIVE", company = Config.CalsaFenOwnerCompanyId, totalAmount = 12345678.90m });
            }

            Assert.True(await CalsafenFirmaHelper.GetCalsafenFirmaCollection());
            Assert.True(await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection());

            // Ids are compared sorted, which catches both missing records and duplicates.
            Assert.Equal(crm.Store.All("company").Select(c => (long)c["id"]).OrderBy(id => id),
                CalsafenFirmaHelper.CalsafenFirmaSeznam.Select(c => (long)c.id).OrderBy(id => id));
            Assert.Equal(crm.Store.All("businessCase").Select(c => (long)c["id"]).OrderBy(id => id),
                CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Select(c => c.id).OrderBy(id => id));
            // The amounts keep their cents.
            Assert.Equal(1500, CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Count(c => Convert.ToDecimal(c.totalAmount) == 12345678.90m));
        }

        [Fact]
        public async Task AWrongPasswordMakesTheLoadsFail()
        {
            // A password the server refuses; the constructor's Configure restores the right one
            // for the next test.
            Config.CalsaFenPwd = crm.Password + "x";

            Assert.False(await CalsafenFirmaHelper.GetCalsafenFirmaCollection());
            Assert.False(await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection());
            Assert.False(await SyncAktivitaHelper.GetCalsafenAktivitaCollection());
            // A failed activity load must leave the list empty, not holding the rows of an earlier
            // test.
            Assert.Empty(SyncAktivitaHelper.CalsafenAktivitaSeznam);
        }

        [Fact]
        public async Task BusinessCasesChangedSinceTheLastSyncAreMergedPageByPage()
        {
            // The last sync time is taken before the 1500 records are added, so all of them count
            // as changed since then.
            Config.LastSyncTime = DateTime.Now;
            Assert.True(await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection());
            for (int i = 0; i < 1500; i++)
                crm.Add("businessCase", new { code = $"ZM-{i}", name = $"Změna {i:0000}", status = "B_ACTIVE" });

            // ZkontrolujZmeny must merge the changed records, page by page, into the list already
            // loaded, so the list's ids then equal the store's.
            Assert.True(await CalsafenObchodniPripadHelper.ZkontrolujZmeny());

            Assert.Equal(crm.Store.All("businessCase").Select(c => (long)c["id"]).OrderBy(id => id),
                CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Select(c => c.id).OrderBy(id => id));
        }

        [Fact]
        public async Task APhoneCallIsReadWithItsParticipantsAndSecurityLevel()
        {
            // person = 2 adds a second participant after the owner; the security level is an
            // object with an id and a name.
            long id = crm.Add("phonecall", new { title = "Hovor", owner = Config.CalsaFenOwnerId, person = 2, securityLevel = new { id = 1, name = "Veřejné" } });

            CalsafenAktivitaTelefonatGetOne call = await CalsafenAktivitaTelefonatHelper.LoadTelefonat(id);

            // The owner is expected first and person 2 second.
            Assert.Equal(new long?[] { Config.CalsaFenOwnerId, 2 }, call.participants.Select(p => p.person));
            Assert.Equal("Veřejné", call.securityLevel.name);
        }

        [Fact]
        public void RepliesWithLineBreaksAndTabsAreReadAsSent()
        {
            // The reply has CRLF, LF and tabs between tokens, and a raw newline and tab inside a
            // string value. The description must come back with them unchanged.
            var reply = CalsafenHttpClient.DeserializeJSON<CalsafenObchodniPripadJson>(
                "{\r\n\t\"success\": true,\n\t\"totalCount\": 1,\n\t\"data\": [ { \"id\": 21, \"description\": \"Ceny\n\ttermíny\" } ]\n}");

            Assert.True(reply.success);
            Assert.Equal("Ceny\n\ttermíny", Assert.Single(reply.data).description);
        }
    }
}
