/*
 * Holds a code, a name, a status, its own Id and a FirmaId. ToString gives "Name - [Code]", for
 * example "Alpha - [X1]" for name Alpha and code X1.
 */
namespace OutlookAddInCalsafen.Classes
{
    public class ObchPripItem
    {
        public string Code;
        public string Name;
        public string Status;
        public long Id;
        public long FirmaId;

        public ObchPripItem(string code, string name, long id, long firma_id, string status)
        {
            Code = code;
            Name = name;
            Id = id;
            FirmaId = firma_id;
            Status = status;
        }

        public override string ToString()
        {
            return Name + " - [" + Code + "]";
        }
    }
}
