/*
 * Enumerations naming activity kinds on each side of a sync and the sync state of an item.
 */
namespace OutlookAddInCalsafen.Helpers
{

    /// <summary>
    /// Typ aktivity ( Calsafen )
    /// </summary>
    public enum CalsafenAktivitaTypes
    {
        /// <summary>
        /// Being 0, UNKNOWN is what an unset value of each enum here reads as.
        /// </summary>
        UNKNOWN,
        EVENT,
        MEETING,
        TASK,
        PHONECALL,
        EMAIL,
        LETTER
    }
    /// <summary>
    /// Typ aktivity ( Outlook )
    /// </summary>
    public enum OutlookAktivitaTypes
    {
        UNKNOWN,
        APPOINTMENT,
        MEETING,
        TASK,
        MAIL
    }

    /// <summary>
    /// Stav synchronizace
    /// </summary>
    public enum SyncStatusTypes
    {
        UNKNOWN,
        NEW_OUTLOOK,
        NEW_CALSAFEN,
        CHANGED_OUTLOOK,
        CHANGED_CALSAFEN,
        DELETED_OUTLOOK,
        DELETED_CALSAFEN,
        /// <summary>
        /// CONFLICTED and PASSED are pinned at 99 and 100, apart from the 0 to 6 above.
        /// </summary>
        CONFLICTED = 99,
        PASSED = 100
    }

}
