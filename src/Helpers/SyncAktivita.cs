using OutlookAddInCalsafen.Classes;

namespace OutlookAddInCalsafen.Helpers
{
    /// <summary>
    /// Pairs one activity as seen in the CRM with its Outlook item; the Calsafen and Outlook flags
    /// tell which side has it.
    /// </summary>
    public class SyncAktivita
    {
        //aktivita v raynetu
        public bool Calsafen { get; set; }        

        //aktivita v outlooku
        public bool Outlook { get; set; }

        //typ aktivity v outlooku
        public OutlookAktivitaTypes outlookAktivitaType { get; set; }

        //typ aktivity v raynetu
        public CalsafenAktivitaTypes calsafenAktivitaType { get; set; }

        //je potreba povedu syncing
        public SyncStatusTypes SyncStatus { get; set; }

        //=====================  CALSAFEN UKOL  ========================

        public string calsafen_status { get; set; }

        /// <summary>
        /// Matched against incoming tasks on update to replace the cached entry.
        /// </summary>
        public long calsafen_id { get; set; }

        public string calsafen_title { get; set; }

        public string calsafen_priority { get; set; }

        /// <summary>
        /// Entries with an owner of 0 or less are filtered out on load.
        /// </summary>
        public long calsafen_owner { get; set; }

        public string calsafen_ownerName { get; set; }

        public long? calsafen_company { get; set; }

        public long? calsafen_businessCase { get; set; }

        public long? calsafen_person { get; set; }

        /// <summary>
        /// Dates are kept as strings on both sides, so comparing them compares text, not times.
        /// </summary>
        public string calsafen_scheduledFrom { get; set; }

        public string calsafen_scheduledTill { get; set; }

        public string calsafen_description { get; set; }

        public string calsafen_rowInfocreatedAt { get; set; }

        public string calsafen_rowInfoupdatedAt { get; set; }

        public bool calsafen_personal { get; set; }

        public string calsafen_deadline { get; set; }

        public long calsafen_resolver { get; set; }

        public string calsafen_solution { get; set; }

        public string calsafen_meetingPlace { get; set; }

        //=====================  OUTLOOK  ========================

        public string outlook_EntryId { get; set; }

        public string outlook_GlobalAppointmentID { get; set; }

        public string outlook_StartDate { get; set; }

        public string outlook_DueDate { get; set; }

        public string outlook_CreationTime { get; set; }

        public string outlook_LastModificationTime { get; set; }

        public string outlook_Categories { get; set; }

        public long outlook_Importance { get; set; }
    }
}
