/*
 * Defines an activity participant record, plus helpers that pick one value out of a participant
 * array by role. They scan in array order and stop at the first entry that fits.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenParticipant
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }
        /// <summary>
        /// owner and name carry no DataMember attribute, unlike the other four members.
        /// </summary>
        public bool owner { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string role { get; set; }
        public string name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? person { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? company { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? lead { get; set; }
    }

    public class CalsafenParticipantHelper
    {
        public enum ParticipantTypes
        {
            OWNER, PERSON, COMPANY, LEAD, UNKNOWN = 100
        };

        /// <summary>
        /// For OWNER, returns person of the first participant with owner set. For PERSON, COMPANY
        /// and LEAD, returns the matching field of the first non-owner participant, even when that
        /// field is null. Example: for [owner, {person null, company 5}], PERSON gives null and
        /// does not look further. UNKNOWN returns null on the first item, an empty array gives
        /// null, and a null array throws.
        /// </summary>
        public static long? GetFirstParticipantItemId(CalsafenParticipant[] participants, ParticipantTypes type)
        {
            Log.GetLog().Info("Start");
            foreach (CalsafenParticipant p in participants)
            {
                switch (type)
                {
                    case ParticipantTypes.OWNER:
                        if (p.owner)
                        {
                            return p.person;
                        }
                        break;
                    case ParticipantTypes.PERSON:
                        if (!p.owner)
                        {
                            return p.person;
                        }
                        break;
                    case ParticipantTypes.COMPANY:
                        if (!p.owner)
                        {
                            return p.company;
                        }
                        break;
                    case ParticipantTypes.LEAD:
                        if (!p.owner)
                        {
                            return p.lead;
                        }
                        break;
                    default:
                        return null;

                }
            }
            return null;
        }

        /// <summary>
        /// Returns the name of the first participant whose owner flag is set, or null when there is
        /// none.
        /// </summary>
        public static string GetOwnerName(CalsafenAktivitaUdalostGetOne_Participant[] participants)
        {
            Log.GetLog().Info("Start");
            foreach (CalsafenAktivitaUdalostGetOne_Participant p in participants)
            {
                if (p.owner)
                {
                    return p.name;
                }
            }
            return null;
        }

    }
}
