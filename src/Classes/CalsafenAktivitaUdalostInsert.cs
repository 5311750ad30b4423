/*
 * Extends the generic event-insert payload with optional company, business case and person ids.
 * Each id is paired with a ShouldSerialize method through the naming convention.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenAktivitaUdalostInsert : CalsafenAktivitaUdalostInsertGeneric
    {
        [DataMember]
        public long? company { get; set; }
        public bool ShouldSerializecompany()
        {
            // Returns false only for 0, while null and any other id give true. Examples: company 0
            // gives false, 42 gives true and null gives true.
            return company != 0 || company == null;
        }

        [DataMember]
        public long? businessCase { get; set; }
        public bool ShouldSerializebusinessCase()
        {
            return businessCase != 0 || businessCase == null;
        }

        [DataMember]
        public long? person { get; set; }
        public bool ShouldSerializeperson()
        {
            return person != 0 || person == null;
        }

    }
}
