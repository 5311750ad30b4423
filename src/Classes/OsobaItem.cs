/*
 * Holds a person's names, company and id; Email is not set by the constructor and stays null until
 * assigned. ToString gives "LastName  FirstName (Company)", with two spaces, such as "A  B (C)".
 */
namespace OutlookAddInCalsafen.Classes
{
    class OsobaItem
    {
        private string _email;
        public string LastName;
        public string FirstName;
        public string Company;
        public long Id;
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public OsobaItem(string lastname, string firstname, long id, string company)
        {
            LastName = lastname;
            FirstName = firstname;
            Id = id;
            Company = company;
        }

        public override string ToString()
        {
            return string.Format("{0}  {1} ({2})", LastName, FirstName, Company);
        }
    }
}
