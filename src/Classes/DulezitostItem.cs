/*
 * Pairs a key with display text; ToString returns Value, so a list control shows Value while Name
 * stays available in code.
 */
namespace OutlookAddInCalsafen.Classes
{
    class DulezitostItem
    {
        public string Name;
        public string Value;

        public DulezitostItem(string name, string value)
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
