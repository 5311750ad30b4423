/*
 * Pairs an enum value with display text; ToString returns Value, so a list control showing the
 * item displays the text, not the enum name.
 */
using OutlookAddInCalsafen.Helpers;

namespace OutlookAddInCalsafen.Classes
{
    public class ActivityTypeItem
    {
        public CalsafenAktivitaTypes Name;
        public string Value;

        public ActivityTypeItem(CalsafenAktivitaTypes name, string value)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
