/*
 * Maps a list reply of CalsafenObchodniPripad items, each holding nested company, owner, currency,
 * phase, category and classification objects made of an id with name or value text. No class here
 * has DataContract or DataMember attributes, so keys match property names directly. The rowInfo
 * members therefore expect undotted keys such as rowInfocreatedAt.
 */
namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenObchodniPripadJson
    {
        public bool success { get; set; }
        /// <summary>
        /// totalCount is kept as sent and not compared with the length of data.
        /// </summary>
        public int totalCount { get; set; }
        public CalsafenObchodniPripad[] data { get; set; }
    }

    public class CalsafenObchodniPripad
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public CalsafenObchodniPripad_Company company { get; set; }
        public object person { get; set; }
        public CalsafenObchodniPripad_Owner owner { get; set; }
        public CalsafenObchodniPripad_Currency currency { get; set; }
        /// <summary>
        /// validFrom, validTill and scheduledEnd stay text; nothing here parses them.
        /// </summary>
        public string validFrom { get; set; }
        public string validTill { get; set; }
        public string scheduledEnd { get; set; }
        /// <summary>
        /// decimal keeps every digit and the cents of the amount.
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// Nullable, because the service can send null here. The non-nullable amount above would
        /// fail on null.
        /// </summary>
        public float? tradingProfit { get; set; }
        public float? estimatedValue { get; set; }
        public string status { get; set; }
        /// <summary>
        /// probability and exchangeRate are plain float: a missing key leaves 0, and float keeps
        /// about seven significant digits, so 25.123456789 is held as roughly 25.12346.
        /// </summary>
        public float probability { get; set; }
        public float exchangeRate { get; set; }
        public CalsafenObchodniPripad_Businesscasephase businessCasePhase { get; set; }
        public CalsafenObchodniPripad_Category category { get; set; }
        public object project { get; set; }
        public object source { get; set; }
        public CalsafenObchodniPripad_Businesscaseclassification1 businessCaseClassification1 { get; set; }
        public object businessCaseClassification2 { get; set; }
        public object businessCaseClassification3 { get; set; }
        public object losingReason { get; set; }
        public object losingCategory { get; set; }
        public object customFields { get; set; }
        public string rowInfocreatedAt { get; set; }
        public string rowInfocreatedBy { get; set; }
        public string rowInfoupdatedAt { get; set; }
        public string rowInfoupdatedBy { get; set; }
        public object rowInforowAccess { get; set; }
        public object rowInforowState { get; set; }
        public CalsafenObchodniPripad_Securitylevel securityLevel { get; set; }
        public string description { get; set; }
        /// <summary>
        /// string[] here, where the list item of CalsafenAktivitaUdalostGet keeps tags as object;
        /// null when the key is missing.
        /// </summary>
        public string[] tags { get; set; }
        /// <summary>
        /// _version is read as a plain int; a missing key leaves 0.
        /// </summary>
        public int _version { get; set; }
    }
    /// <summary>
    /// Small id-and-name class. owner below gives fullName, and currency, phase, category and
    /// classification give value text.
    /// </summary>
    public class CalsafenObchodniPripad_Company
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class CalsafenObchodniPripad_Owner
    {
        public long id { get; set; }
        public string fullName { get; set; }
    }

    public class CalsafenObchodniPripad_Currency
    {
        public long id { get; set; }
        public string value { get; set; }
    }

    public class CalsafenObchodniPripad_Businesscasephase
    {
        public long id { get; set; }
        public string value { get; set; }
    }

    public class CalsafenObchodniPripad_Category
    {
        public long id { get; set; }
        public string value { get; set; }
    }

    public class CalsafenObchodniPripad_Businesscaseclassification1
    {
        public long id { get; set; }
        public string value { get; set; }
    }
}
