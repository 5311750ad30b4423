/*
 * Maps the reply to an insert: a success flag and a data object holding one long id.
 */
namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenAktivitaUdalostInsertResponse
    {
        public bool success {get; set;}
        public CalsafenAktivitaUdalostInsertResponseData data { get; set; }
    }

    public class CalsafenAktivitaUdalostInsertResponseData
    {
        public long id { get; set; }
    }



}
