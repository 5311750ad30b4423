/*
 * Holds a name, numeric id and status; ToString returns Name, so a list control shows only the
 * name while Id and Status stay available.
 */
namespace OutlookAddInCalsafen.Classes
{
    class FirmaItem
    {
        public string Name;
        public long Id;
        public string Status;

        public FirmaItem(string name, long id, string status)
        {
            Name = name;
            Id = id;
            Status = status;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
