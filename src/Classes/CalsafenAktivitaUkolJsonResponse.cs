/*
 * Data contracts for the Calsafen task JSON. CalsafenAktivitaUkolInsert holds the writable task
 * fields. The other classes are filled from reply text: CalsafenAktivitaUkolInsertResponse, the
 * list envelope CalsafenAktivitaUkolGetJson with its CalsafenAktivitaUkolGet items, and the
 * single-task envelope CalsafenAktivitaUkolGetOneJson with CalsafenAktivitaUkolGetOne. Classes
 * marked DataContract map only members that carry DataMember, and EmitDefaultValue = false keeps
 * zero ids, null strings and false flags out of written JSON. Classes without the attribute map
 * every public read/write property to a JSON key of exactly the same spelling, and each nested
 * object has its own small class.
 */
using System.Runtime.Serialization.Json;
using System.Net.Http;

namespace OutlookAddInCalsafen.Classes
{
	//
	// Insert ukolu
	//
	[System.Runtime.Serialization.DataContractAttribute()]
	public class CalsafenAktivitaUkolInsert
	{
		// id pokud je zapsaný insert, je chyba:  "code": "DUPLICATE_ID",
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long id { set; get; }

		/// <summary>
		/// When title and the id-valued fields below are null or zero, they are left out of the
		/// written JSON. An insert with only title set therefore sends just that key.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string title { set; get; }

		/// <summary>
		/// priority, deadline and the schedule fields are plain strings, so no value or date format
		/// is checked on this side before sending.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string priority { set; get; }

		/// <summary>
		/// category is written as a bare id here, while both read models get it back as a nested
		/// object.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long category { set; get; }

		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long person { set; get; }

		/// <summary>
		/// Unlike the members around it, company has no EmitDefaultValue = false, so a null value
		/// is written as an explicit JSON null rather than dropped.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute]
		public long? company { get; set; }
		/// <summary>
		/// Returns false only when company holds zero. For 0 the first test fails and HasValue is
		/// true, so both halves are false. For null, the lifted != gives true. Any other id passes
		/// the first test. So 0 gives false, null gives true and 42 gives true.
		/// </summary>
		public bool ShouldSerializecompany()
		{
			return company != 0 || !company.HasValue;
		}

		[System.Runtime.Serialization.DataMemberAttribute]
		public long? businessCase { get; set; }
		/// <summary>
		/// Same rule as ShouldSerializecompany: false only for a businessCase of 0, true for null
		/// or any other id.
		/// </summary>
		public bool ShouldSerializebusinessCase()
		{
			return businessCase != 0 || !businessCase.HasValue;
		}

		/// <summary>
		/// vlastník úkolu
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long owner { set; get; }

		/// <summary>
		/// resitel úkolu
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long resolver { set; get; }

		/// <summary>
		/// do kdy má být úkol splněn
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string deadline { set; get; }

		/// <summary>
		/// začátek plňení
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledFrom { set; get; }

		/// <summary>
		///  konec plnění
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledTill { set; get; }

		/// <summary>
		/// HTML obsah úkolu (ve formátu body elementu HTML) 
		/// zápisem a čtením akceptuje i textový formát, v případě zadání ve formátui textu, Calsafen Vám namísto textu vrátí template (\"<div>\"+text+\"</div>).
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string description { set; get; }

		/// <summary>
		/// řešení úkolu
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string solution { set; get; }

		/// <summary>
		/// Status úkolu "nový", "přijatý", "zasáhlý", "neakceptovaný", "pozastavený", "dokončený", "zrušený", "v etapě", "projektový", "smazaný"
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string status { set; get; }

		/// <summary>
		/// přepíná úkol do stavu dokončka
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object completed { set; get; }

		/// <summary>
		/// pole tagů max. šířka 30 znaků
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string[] tags { set; get; }

	}

	/// <summary>
	/// Reply to an insert. Without DataContract, success and data map to JSON keys of exactly these
	/// names.
	/// </summary>
	public class CalsafenAktivitaUkolInsertResponse
	{
		/// <summary>
		/// A missing data object leaves data null, so it has to be checked before its id is read.
		/// </summary>
		public bool success { get; set; }
		public CalsafenAktivitaUkolInsertResponse_Data data { get; set; }
	}

	public class CalsafenAktivitaUkolInsertResponse_Data
	{
		/// <summary>
		/// Read as int, narrower than the long ids elsewhere in this file, so the value must stay
		/// within int range.
		/// </summary>
		public int id { get; set; }
	}

	/// <summary>
	/// Envelope of a list reply. totalCount is read on its own, and nothing here ties it to the
	/// length of data.
	/// </summary>
	public class CalsafenAktivitaUkolGetJson
	{
		public bool success { get; set; }
		public int totalCount { get; set; }
		public CalsafenAktivitaUkolGet[] data { get; set; }
	}

	/// <summary>
	/// One task from a list reply. EmitDefaultValue = false only affects writing, so when reading,
	/// a missing key simply leaves the member at its default.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class CalsafenAktivitaUkolGet
	{
		/// <summary>
		/// ID
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long id { get; set; }

		/// <summary>
		/// _version and version are separate keys, and both are read as int.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public int _version { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string _entityName { get; set; }
		/// <summary>
		/// Members typed object impose no fixed shape, so their contents need a type check before
		/// use.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object activity { get; set; }
		/// <summary>
		/// The nested types carry no DataContract, so inside them every public property is matched
		/// by name.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Category category { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Company company { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Person person { get; set; }
		/// <summary>
		/// Read as a string here, while CalsafenAktivitaUkolGetOne reads the same key as object.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string completed { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string deadline { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string description { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object lead { get; set; }
		/// <summary>
		/// A missing personal key reads as false, the same as an explicit false.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public bool personal { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string priority { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object recurrence { get; set; }
		/// <summary>
		/// Schedule and deadline values stay as text in the list model, and converting them to
		/// dates is left to whoever reads them.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledFrom { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledTill { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string solution { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string status { get; set; }
		/// <summary>
		/// Object because the list endpoint's tag shape is not fixed here; CalsafenAktivitaUkolGetOne
		/// reads tags as object[].
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object tags { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string title { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public int version { get; set; }
		/// <summary>
		/// participants is read as an array. A missing key leaves it null rather than empty.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Participant[] participants { get; set; }
		/// <summary>
		/// The Name maps the dotted key rowInfo.createdAt literally onto this property, and the
		/// value is kept as text.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
		public string rowInfocreatedAt { get; set; }
		/// <summary>
		/// rowInfocreatedBy, rowInforowAccess, rowInforowState and rowInfoupdatedBy carry no
		/// DataMember. In this DataContract class the serializer therefore neither reads nor writes
		/// them, and they keep their defaults.
		/// </summary>
		public string rowInfocreatedBy { get; set; }
		public object rowInforowAccess { get; set; }
		public object rowInforowState { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
		public string rowInfoupdatedAt { get; set; }
		public object rowInfoupdatedBy { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Securitylevel securityLevel { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object project { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGet_Businesscase businessCase { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object offer { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object salesOrder { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public bool hasAttachments { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object customFields { get; set; }

	}

	/// <summary>
	/// Category nested in a list item. It is read by plain property names, with no DataMember
	/// attributes involved.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Category
	{
		public long id { get; set; }
		public CalsafenAktivitaUkolGet_Entitypermissions _entityPermissions { get; set; }
		public string _entityName { get; set; }
		public string code01 { get; set; }
		public string color { get; set; }
		public object rowAccess { get; set; }
	}
	/// <summary>
	/// The _entityPermissions object is accepted but nothing in it is kept, because the serializer
	/// skips keys with no matching member. The numbered copies below behave the same way.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Entitypermissions
	{
	}

	/// <summary>
	/// Company embedded in a list item. Its tags is read as one string, unlike the task-level tags.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Company
	{
		public long id { get; set; }
		public int _version { get; set; }
		public string _entityName { get; set; }
		public string name { get; set; }
		public string role { get; set; }
		public string state { get; set; }
		public object logo { get; set; }
		/// <summary>
		/// The two addresses share one field set but use separate classes, so a change to one has
		/// to be mirrored in the other.
		/// </summary>
		public CalsafenAktivitaUkolGet_Primaryaddress primaryAddress { get; set; }
		public CalsafenAktivitaUkolGet_Contactaddress contactAddress { get; set; }
		public object companyClassification1 { get; set; }
		public object companyClassification2 { get; set; }
		public object companyClassification3 { get; set; }
		public string tags { get; set; }
		public CalsafenAktivitaUkolGet_Category1 category { get; set; }
		public string regNumber { get; set; }
		public string rating { get; set; }
	}

	/// <summary>
	/// Address keys are flat names such as addressstreet and contactInfoemail, and each fills only
	/// from a JSON key spelled exactly that way.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Primaryaddress
	{
		public long id { get; set; }
		public int _version { get; set; }
		public string _entityName { get; set; }
		public string addressname { get; set; }
		public string addressstreet { get; set; }
		public string addressprovince { get; set; }
		public string addresszipCode { get; set; }
		public string addresscity { get; set; }
		public string addresscountryCode { get; set; }
		public string addresscountryName { get; set; }
		public object addresslat { get; set; }
		public object addresslng { get; set; }
		public CalsafenAktivitaUkolGet_Territory territory { get; set; }
		public object contactInfotel1 { get; set; }
		public object contactInfotel1Normalized { get; set; }
		public object contactInfotel1Type { get; set; }
		public object contactInfotel2 { get; set; }
		public object contactInfotel2Normalized { get; set; }
		public object contactInfotel2Type { get; set; }
		public object contactInfoemail { get; set; }
		public object contactInfoemail2 { get; set; }
		public object contactInfowww { get; set; }
		public object contactInfofax { get; set; }
		public object contactInfootherContact { get; set; }
		/// <summary>
		/// primary and contactAddress are flags on the address object, and a missing key reads as
		/// false.
		/// </summary>
		public bool primary { get; set; }
		public bool contactAddress { get; set; }
	}

	/// <summary>
	/// Same shape as CalsafenAktivitaUkolGet_Territory1; kept separate so each address type has its
	/// own nested type.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Territory
	{
		public long id { get; set; }
		public CalsafenAktivitaUkolGet_Entitypermissions1 _entityPermissions { get; set; }
		public string _entityName { get; set; }
		public string code01 { get; set; }
		public object strValue01 { get; set; }
		public object rowAccess { get; set; }
	}
	public class CalsafenAktivitaUkolGet_Entitypermissions1
	{
	}
	/// <summary>
	/// Same members as CalsafenAktivitaUkolGet_Primaryaddress, except that territory uses
	/// CalsafenAktivitaUkolGet_Territory1.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Contactaddress
	{
		public long id { get; set; }
		public int _version { get; set; }
		public string _entityName { get; set; }
		public string addressname { get; set; }
		public string addressstreet { get; set; }
		public string addressprovince { get; set; }
		public string addresszipCode { get; set; }
		public string addresscity { get; set; }
		public string addresscountryCode { get; set; }
		public string addresscountryName { get; set; }
		public object addresslat { get; set; }
		public object addresslng { get; set; }
		public CalsafenAktivitaUkolGet_Territory1 territory { get; set; }
		public object contactInfotel1 { get; set; }
		public object contactInfotel1Normalized { get; set; }
		public object contactInfotel1Type { get; set; }
		public object contactInfotel2 { get; set; }
		public object contactInfotel2Normalized { get; set; }
		public object contactInfotel2Type { get; set; }
		public object contactInfoemail { get; set; }
		public object contactInfoemail2 { get; set; }
		public object contactInfowww { get; set; }
		public object contactInfofax { get; set; }
		public object contactInfootherContact { get; set; }
		public bool primary { get; set; }
		public bool contactAddress { get; set; }
	}

	public class CalsafenAktivitaUkolGet_Territory1
	{
		public long id { get; set; }
		public CalsafenAktivitaUkolGet_Entitypermissions2 _entityPermissions { get; set; }
		public string _entityName { get; set; }
		public string code01 { get; set; }
		public object strValue01 { get; set; }
		public object rowAccess { get; set; }
	}
	public class CalsafenAktivitaUkolGet_Entitypermissions2
	{
	}



	/// <summary>
	/// color is object here but string in CalsafenAktivitaUkolGet_Category, so either a null or a
	/// text value can be read.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Category1
	{
		public long id { get; set; }
		public CalsafenAktivitaUkolGet_Entitypermissions3 _entityPermissions { get; set; }
		public string _entityName { get; set; }
		public string code01 { get; set; }
		public object color { get; set; }
		public object rowAccess { get; set; }
	}
	public class CalsafenAktivitaUkolGet_Entitypermissions3
	{
	}

	/// <summary>
	/// contactInfoemail is a string while contactInfotel1 is object, so only the e-mail is
	/// guaranteed to arrive as text.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Person
	{
		public long id { get; set; }
		public int _version { get; set; }
		public string _entityName { get; set; }
		public object gender { get; set; }
		public string fullName { get; set; }
		public string fullNameWithoutTitles { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public object titleBefore { get; set; }
		public object notice { get; set; }
		public object titleAfter { get; set; }
		public object photo { get; set; }
		public object contactInfotel1 { get; set; }
		public string contactInfoemail { get; set; }
		public object privateAddresscountryCode { get; set; }
	}

	/// <summary>
	/// Security level as embedded in a list item. locked reads as false when missing.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Securitylevel
	{
		public long id { get; set; }
		public string _entityName { get; set; }
		public string name { get; set; }
		public bool locked { get; set; }
	}

	public class CalsafenAktivitaUkolGet_Businesscase
	{
		public long id { get; set; }
		public int _version { get; set; }
		public string _entityName { get; set; }
		public string code { get; set; }
		public string name { get; set; }
		public string fullName { get; set; }
	}

	/// <summary>
	/// person, company and lead are nullable, so absent or null keys stay null rather than becoming
	/// 0, and a participant can carry any mix of them. Unlike
	/// CalsafenAktivitaUkolGetOne_Participant, it has no id of its own.
	/// </summary>
	public class CalsafenAktivitaUkolGet_Participant
	{
		public bool owner { get; set; }
		public string role { get; set; }
		public string name { get; set; }
		public long? person { get; set; }
		public long? company { get; set; }
		public long? lead { get; set; }
	}



	//
	// CalsafenAktivitaUkolGetOne
	//
	public class CalsafenAktivitaUkolGetOneJson
	{
		/// <summary>
		/// success is read as a string here, whereas CalsafenAktivitaUkolGetJson and
		/// CalsafenAktivitaUkolInsertResponse read it as bool.
		/// </summary>
		public string success { get; set; }
		public CalsafenAktivitaUkolGetOne data { get; set; }
	}

	/// <summary>
	/// Single-task reply model. Compared with CalsafenAktivitaUkolGet, it adds an owner object and
	/// a typed customFields. It leaves out _version, _entityName, version, recurrence and
	/// hasAttachments, so those keys are ignored when reading.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class CalsafenAktivitaUkolGetOne
	{
		/// <summary>
		/// ID
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public long id { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string title { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Category category { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string priority { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string status { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public bool personal { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Owner owner { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Company company { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Person person { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object lead { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_BusinessCase businessCase { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object offer { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object salesOrder { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object project { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object activity { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledFrom { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string scheduledTill { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string deadline { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object completed { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string description { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string solution { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public object[] tags { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
		public string rowInfocreatedAt { get; set; }
		/// <summary>
		/// As in the list model, rowInfocreatedBy, rowInfoupdatedBy, rowInforowAccess and
		/// rowInforowState lack DataMember and stay at their defaults after reading.
		/// </summary>
		public string rowInfocreatedBy { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
		public string rowInfoupdatedAt { get; set; }
		public string rowInfoupdatedBy { get; set; }
		public object rowInforowAccess { get; set; }
		public object rowInforowState { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Securitylevel securityLevel { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Customfields customFields { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public CalsafenAktivitaUkolGetOne_Participant[] participants { get; set; }
	}

	/// <summary>
	/// Reduced category with id and value, in place of the code01 and color fields of the list
	/// model.
	/// </summary>
	public class CalsafenAktivitaUkolGetOne_Category
	{
		public long id { get; set; }
		public string value { get; set; }
	}

	/// <summary>
	/// Owner is read as id plus fullName, while the insert model writes owner as a bare long id.
	/// </summary>
	public class CalsafenAktivitaUkolGetOne_Owner
	{
		public long id { get; set; }
		public string fullName { get; set; }
	}

	public class CalsafenAktivitaUkolGetOne_Company
	{
		public long id { get; set; }
		public string name { get; set; }
	}

	public class CalsafenAktivitaUkolGetOne_BusinessCase
	{
		public long id { get; set; }
		public string name { get; set; }
	}

	public class CalsafenAktivitaUkolGetOne_Person
	{
		public long id { get; set; }
		public string fullName { get; set; }
	}

	public class CalsafenAktivitaUkolGetOne_Securitylevel
	{
		public long id { get; set; }
		public string name { get; set; }
	}

	/// <summary>
	/// Only the VIP_b91d1 key of customFields is mapped. Other custom-field keys are dropped, and a
	/// missing one reads as false.
	/// </summary>
	public class CalsafenAktivitaUkolGetOne_Customfields
	{
		public bool VIP_b91d1 { get; set; }
	}

	/// <summary>
	/// Same as CalsafenAktivitaUkolGet_Participant, plus the participant's own id.
	/// </summary>
	public class CalsafenAktivitaUkolGetOne_Participant
	{
		public long id { get; set; }
		public bool owner { get; set; }
		public string role { get; set; }
		public string name { get; set; }
		public long? person { get; set; }
		public long? company { get; set; }
		public long? lead { get; set; }
	}



}
