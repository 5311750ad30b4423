/*
 * Keeps the add-in's Calsafen settings in one shared object that is built on first access. The
 * constructor fixes the per-user file location, moves the file a registry entry points to, and
 * creates an empty file if none exists. LoadConfig then fills the properties from the XML and uses
 * defaults for missing elements. SaveConfig writes all properties back in the same layout, and can
 * be made to run only after a successful connect. CalsafenConnect checks that a licence key and
 * login data are present, matches the key against one derived from the login and confirms it
 * remotely, then looks up the owner matching the login and raises OnConnectCalsafen on success.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace OutlookAddInCalsafen.Classes
{
    internal class OutlookAddInCalsafenConfig
    {

        #region Class variables

        /// <summary>
        /// Holds the single lazily created instance. ConfigInstance fills it on first access, and
        /// CheckLicence, LoadOwnerId and CalsafenConnect read settings through it rather than
        /// through this.
        /// </summary>
        static OutlookAddInCalsafenConfig _configInstance = null;
        /// <summary>
        /// Set once by the private constructor to the per-user application data path. LoadConfig
        /// reads from this path and SaveConfig overwrites it.
        /// </summary>
        private string configPath = "";
        /// <summary>
        /// Static, so the result of the last CalsafenConnect call is shared. It stays false until a
        /// connect succeeds, and every failing branch of CalsafenConnect sets it back to false.
        /// </summary>
        static bool _validCalsafenConnect = false;
        static bool _validLicence = false;

        const string CONFIG_FILENAME = "OutlookAddInCalsafen.cfg";

        const string REGISTRY_KEY_FIRMA = "BRAVITRO";
        internal const string REGISTRY_KEY_APP = "BRAVITRO.OutlookAddInCalsafen";
        const string REGISTRY_KEY_SECTION_SYSTEM = "System";
        /// <summary>
        /// Resolves to Software\BRAVITRO\BRAVITRO.OutlookAddInCalsafen\System under
        /// HKEY_CURRENT_USER, and the registry helpers below only touch the ConfigFile value there.
        /// The same System constant also names the XML section that SaveConfig writes.
        /// </summary>
        const string CONFIG_FILE_REGISTRY_KEY = @"Software\" + REGISTRY_KEY_FIRMA + @"\" + REGISTRY_KEY_APP + @"\" + REGISTRY_KEY_SECTION_SYSTEM;

        #endregion Class variables

        #region Events

        /// <summary>
        /// CalsafenConnect raises this only after a successful connect, and always passes true.
        /// Failures raise nothing, so subscribers never receive a false notification.
        /// </summary>
        public event EventHandler<bool> OnConnectCalsafen;

        #endregion Events

        #region Class properties

        public static OutlookAddInCalsafenConfig ConfigInstance
        {
            get
            {
                // The constructor fixes configPath and prepares the file before LoadConfig runs,
                // so the settings always come from the file the constructor chose or created.
                if (_configInstance == null)
                {
                    _configInstance = new OutlookAddInCalsafenConfig();
                    _configInstance.LoadConfig();
                }
                return _configInstance;
            }
        }

        /// <summary>
        /// Calsafen API - URL instance
        /// </summary>
        private string _calsaFenInstance;
        public string CalsaFenInstance { get => _calsaFenInstance; set => _calsaFenInstance = value; }

        /// <summary>
        /// Calsafen API - URL
        /// </summary>
        private string _calsaFenApiUrl;
        public string CalsaFenApiUrl { get => _calsaFenApiUrl; set => _calsaFenApiUrl = value; }

        /// <summary>
        /// Calsafen API - login
        /// </summary>
        private string _calsaFenLogin;
        public string CalsaFenLogin { get => _calsaFenLogin; set => _calsaFenLogin = value; }

        /// <summary>
        /// Calsafen API - password
        /// </summary>
        private string _calsaFenPwd;
        public string CalsaFenPwd { get => _calsaFenPwd; set => _calsaFenPwd = value; }

        /// <summary>
        /// Calsafen API - Owner ID
        /// </summary>
        private long _calsaFenOwnerId;
        /// <summary>
        /// LoadOwnerId fills the owner id, name and company id during a connect. Neither LoadConfig
        /// nor SaveConfig touches them, so they live only in memory and stay at 0 or null until a
        /// connect succeeds.
        /// </summary>
        public long CalsaFenOwnerId { get => _calsaFenOwnerId; set => _calsaFenOwnerId = value; }

        /// <summary>
        /// Calsafen API - Owner name
        /// </summary>
        private string _calsaFenOwnerName;
        public string CalsaFenOwnerName { get => _calsaFenOwnerName; set => _calsaFenOwnerName = value; }

        /// <summary>
        /// Calsafen API - Owner company ID
        /// </summary>
        private long _calsaFenOwnerCompanyId;
        public long CalsaFenOwnerCompanyId { get => _calsaFenOwnerCompanyId; set => _calsaFenOwnerCompanyId = value; }

        /// <summary>
        /// Licence key
        /// </summary>
        private string _licenceKey;
        public string LicenceKey { get => _licenceKey; set => _licenceKey = value; }

        /// <summary>
        /// Calsafen API is Valid
        /// </summary>
        public bool ValidCalsafenConnect
        {
            get => _validCalsafenConnect;
            set => _validCalsafenConnect = value;
        }

        /// <summary>
        /// Licence is Valid
        /// </summary>
        public bool ValidLicence => _validLicence;

        /// <summary>
        /// LastSyncTime
        /// </summary>
        private DateTime _lastSyncTime;
        public DateTime LastSyncTime { get => _lastSyncTime; set => _lastSyncTime = value; }

        /// <summary>
        /// LastFullReadFromCalsafen
        /// </summary>
        private DateTime _lastFullReadFromCalsafen;
        public DateTime LastFullReadFromCalsafen { get => _lastFullReadFromCalsafen; set => _lastFullReadFromCalsafen = value; }

        /// <summary>
        /// LastSyncFinished
        /// </summary>
        private bool _lastSyncFinished;
        public bool LastSyncFinished { get => _lastSyncFinished; set => _lastSyncFinished = value; }

        /// <summary>
        /// SyncRefreshMinutes
        /// </summary>
        private int _syncRefreshMinutes;
        public int SyncRefreshMinutes { get => _syncRefreshMinutes; set => _syncRefreshMinutes = value; }

        /// <summary>
        /// AutoSyncCiselniky
        /// </summary>
        private bool _autosyncCiselniky;
        public bool AutoSyncCiselniky { get => _autosyncCiselniky; set => _autosyncCiselniky = value; }

        /// <summary>
        /// AutoSyncAktivity
        /// </summary>
        private bool _autosyncAktivity;
        public bool AutoSyncAktivity { get => _autosyncAktivity; set => _autosyncAktivity = value; }

        /// <summary>
        /// ImportContacts
        /// </summary>
        private bool _importContacts;
        public bool ImportContacts { get => _importContacts; set => _importContacts = value; }

        /// <summary>
        /// ImportOwnContactsOnly
        /// </summary>
        private bool _importOwnContactsOnly;
        public bool ImportOwnContactsOnly { get => _importOwnContactsOnly; set => _importOwnContactsOnly = value; }

        /// <summary>
        /// UseCalsafenAsistentku
        /// </summary>
        private bool _useCalsafenAsistentku;
        public bool UseCalsafenAsistentku { get => _useCalsafenAsistentku; set => _useCalsafenAsistentku = value; }

        /// <summary>
        /// SaveTextFieldsToOutlook
        /// </summary>
        private bool _saveTextFieldsToOutlook;
        public bool SaveTextFieldsToOutlook { get => _saveTextFieldsToOutlook; set => _saveTextFieldsToOutlook = value; }

        /// <summary>
        /// Standard log level
        /// </summary>
        private int _logLevel;
        public int LogLevel { get => _logLevel; set => _logLevel = value; }

        /// <summary>
        /// Days to log hold
        /// </summary>
        private int _logDaysToHold;
        public int LogDaysToHold { get => _logDaysToHold; set => _logDaysToHold = value; }

        /// <summary>
        /// Language
        /// </summary>
        string _language;
        public string Language { get => _language; set => _language = value; }

        /// <summary>
        /// SyncDaysBefore
        /// </summary>
        int _syncDaysBefore;
        public int SyncDaysBefore { get => _syncDaysBefore; set => _syncDaysBefore = value; }

        /// <summary>
        /// SyncDaysAfter
        /// </summary>
        int _syncDaysAfter;
        public int SyncDaysAfter { get => _syncDaysAfter; set => _syncDaysAfter = value; }

        /// <summary>
        /// Default activity item type
        /// </summary>
        string _defaultActivityItemType;
        public string DefaultActivityItemType { get => _defaultActivityItemType; set => _defaultActivityItemType = value; }

        #endregion Class properties

        #region Class public methods

        /// <summary>
        /// Load config from XML file
        /// </summary>
        internal void LoadConfig()
        {
            XmlDocument xmlConfig = new XmlDocument();

            // Every setting is read inside one try block. A missing file, malformed XML,
            // non-numeric integer text or a date outside the yyyy-MM-dd HH:mm:ss pattern throws
            // here. Each setting after the failing one then keeps its previous value, and the user
            // sees an error box.
            try
            {
                xmlConfig.Load(configPath);

                XmlNode xmlNode;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LogLevel");
                // A missing element falls back to INFO. Text that is present but not numeric
                // throws from Convert.ToInt32.
                LogLevel = (xmlNode == null) ? (int)LogLevels.INFO : Convert.ToInt32(xmlNode.InnerText);
                Log.GetLog().Info($"Startuji inicializaci");

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LogDaysToHold");
                // Clamped to at least 10: a missing element, 3 or 0 all become 10, while 30 stays
                // 30.
                LogDaysToHold = (xmlNode == null || Convert.ToInt32(xmlNode.InnerText) < 10) ? 10 : Convert.ToInt32(xmlNode.InnerText);

                // When an element is absent under the OutlookAddInCalsafen root, these four
                // lookups retry a document whose root element is Calsafen. If the element is
                // absent in both places, the API URL takes the built-in default and the other
                // three become empty strings.
                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/Calsafen/CalsafenApiUrl");
                // bypass for windows service bug
                if (xmlNode == null)
                    xmlNode = xmlConfig.SelectSingleNode(@"Calsafen/CalsafenApiUrl");
                CalsaFenApiUrl = (xmlNode != null) ? xmlNode.InnerText : "https://app.calsafen.cz/api/v2/";

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/Calsafen/CalsafenInstance");
                // bypass for windows service bug
                if (xmlNode == null)
                    xmlNode = xmlConfig.SelectSingleNode(@"Calsafen/CalsafenInstance");
                CalsaFenInstance = (xmlNode != null) ? xmlNode.InnerText : "";

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/Calsafen/CalsafenLogin");
                // bypass for windows service bug
                if (xmlNode == null)
                    xmlNode = xmlConfig.SelectSingleNode(@"Calsafen/CalsafenLogin");
                CalsaFenLogin = (xmlNode != null) ? xmlNode.InnerText : "";

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/Calsafen/CalsafenPassword");
                // bypass for windows service bug
                if (xmlNode == null)
                    xmlNode = xmlConfig.SelectSingleNode(@"Calsafen/CalsafenPassword");
                CalsaFenPwd = (xmlNode != null) ? xmlNode.InnerText : "";

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LicenceKey");
                LicenceKey = (xmlNode != null) ? xmlNode.InnerText : "";

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LastSyncFinished");
                // Only the text TRUE counts as true, in any letter case and with surrounding
                // spaces allowed, which matches the True and False that bool.ToString writes in
                // SaveConfig. Any other text, or a missing element, gives false, and the flags
                // below follow the same rule.
                LastSyncFinished = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/SyncRefreshMinutes");
                SyncRefreshMinutes = (xmlNode == null) ? 20 : Convert.ToInt32(xmlNode.InnerText);

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/AutoSyncCiselniky");
                AutoSyncCiselniky = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/AutoSyncAktivity");
                AutoSyncAktivity = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/ImportContacts");
                ImportContacts = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/ImportOwnContactsOnly");
                // Unlike the other flags, this one defaults to true when the element is missing.
                // Only text that is present and not TRUE makes it false.
                ImportOwnContactsOnly = ((xmlNode == null) || (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/UseCalsafenAsistentku");
                UseCalsafenAsistentku = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/SaveTextFieldsToOutlook");
                SaveTextFieldsToOutlook = ((xmlNode != null) && (xmlNode.InnerText.Trim().ToUpper() == "TRUE")) ? true : false;

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/Language");
                // Only cs-CZ or en is ever stored. With no element the current culture decides, so
                // cs-CZ stays cs-CZ and de-DE becomes en. A stored value other than exactly cs-CZ
                // after trimming also becomes en.
                Language = ((xmlNode == null)) ? (System.Globalization.CultureInfo.CurrentCulture.Name.Equals("cs-CZ")? "cs-CZ" : "en") : ((xmlNode.InnerText.Trim() == "cs-CZ") ? "cs-CZ" : "en");

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/SyncDaysBefore");
                SyncDaysBefore = (xmlNode == null) ? 20 : Convert.ToInt32(xmlNode.InnerText);

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/SyncDaysAfter");
                SyncDaysAfter = (xmlNode == null) ? 180 : Convert.ToInt32(xmlNode.InnerText);

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/DefaultActivityItemType");
                DefaultActivityItemType = (xmlNode == null) ? "UNKNOWN" : xmlNode.InnerText.Trim();

                // SyncDaysBefore must already be loaded at this point, because a missing
                // LastSyncTime is derived from it: with SyncDaysBefore at 20, syncing starts 20
                // days before now. A stored 0001-01-01 00:00:00 parses to DateTime.MinValue and
                // gets the same replacement below.
                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LastSyncTime");
                // Last sync with defalt days before
                LastSyncTime = (xmlNode == null) ? DateTime.Now.AddDays(-1 * SyncDaysBefore) : DateTime.ParseExact(xmlNode.InnerText, "yyyy-MM-dd HH:mm:ss", null);
                if (LastSyncTime == DateTime.MinValue)
                    LastSyncTime = DateTime.Now.AddDays(-1 * SyncDaysBefore);

                xmlNode = xmlConfig.SelectSingleNode(@"OutlookAddInCalsafen/System/LastFullReadFromCalsafen");
                // A missing value is taken as the current time, not as a date in the past.
                LastFullReadFromCalsafen = (xmlNode == null) ? DateTime.Now : DateTime.ParseExact(xmlNode.InnerText, "yyyy-MM-dd HH:mm:ss", null);

                // Only the URL, instance and login are written to the log; the password is not
                // included.
                Log.GetLog().Info($"URL: {CalsaFenApiUrl}, Instance: {CalsaFenInstance}, Login: {CalsaFenLogin}");

                Log.GetLog().Info($"Konfigurace načtena");

                // Sets the UI culture of the calling thread only, to cs-CZ or en. Localized
                // resources looked up later on this thread therefore use the configured language.
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Language);
            }
            catch (Exception ex)
            {
                string msg = $"Chyba při čtení konfigurace";
                Log.GetLog().Warning(msg);
                Log.GetLog().Error(ex);
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the whole document from the in-memory properties and overwrites configPath, so
        /// any element not written here is dropped from the file. With tryLoadOwnerId set, it first
        /// runs CalsafenConnect and returns false without saving if that fails. Otherwise it
        /// returns true once the file is written, and false on any exception.
        /// </summary>
        internal async Task<bool> SaveConfig(bool tryLoadOwnerId)
        {
            Log.GetLog().Info($"Start");

            try
            {
                // CalsafenConnect is called with isInit false here, so every failure shows its
                // message box to the user before this method returns.
                if (tryLoadOwnerId && !(await CalsafenConnect(false)))
                {
                    return false;
                }

                XmlDocument xmlConfig = new XmlDocument();
                XmlNode xmlNodeOutlookAddInCalsafen = xmlConfig.CreateNode(XmlNodeType.Element, "OutlookAddInCalsafen", null);
                xmlConfig.AppendChild(xmlNodeOutlookAddInCalsafen);

                XmlNode xmlNodeCalsafen = xmlConfig.CreateNode(XmlNodeType.Element, "Calsafen", null);
                XmlNode xmlNodeItem = xmlConfig.CreateNode(XmlNodeType.Element, "CalsafenApiUrl", null);
                xmlNodeItem.InnerText = this.CalsaFenApiUrl;
                xmlNodeCalsafen.AppendChild(xmlNodeItem);
                xmlNodeItem = xmlConfig.CreateNode(XmlNodeType.Element, "CalsafenInstance", null);
                xmlNodeItem.InnerText = this.CalsaFenInstance;
                xmlNodeCalsafen.AppendChild(xmlNodeItem);
                xmlNodeItem = xmlConfig.CreateNode(XmlNodeType.Element, "CalsafenLogin", null);
                xmlNodeItem.InnerText = this.CalsaFenLogin;
                xmlNodeCalsafen.AppendChild(xmlNodeItem);
                xmlNodeItem = xmlConfig.CreateNode(XmlNodeType.Element, "CalsafenPassword", null);
                xmlNodeItem.InnerText = this.CalsaFenPwd;
                xmlNodeCalsafen.AppendChild(xmlNodeItem);

                xmlNodeOutlookAddInCalsafen.AppendChild(xmlNodeCalsafen);

                // Uses the same element names and nesting that LoadConfig looks up, so a saved
                // file reads back into the same values.
                XmlNode xmlNodeSystem = xmlConfig.CreateNode(XmlNodeType.Element, REGISTRY_KEY_SECTION_SYSTEM, null);

                XmlNode xmlNodeSystemLicenceKey = xmlConfig.CreateNode(XmlNodeType.Element, "LicenceKey", null);
                xmlNodeSystemLicenceKey.InnerText = this.LicenceKey;
                xmlNodeSystem.AppendChild(xmlNodeSystemLicenceKey);

                XmlNode xmlNodeLastSyncTime = xmlConfig.CreateNode(XmlNodeType.Element, "LastSyncTime", null);
                // Uses the same pattern as ParseExact in LoadConfig. Fractions of a second are
                // dropped, so a reload returns the time cut to whole seconds.
                xmlNodeLastSyncTime.InnerText = LastSyncTime.ToString("yyyy-MM-dd HH:mm:ss");
                xmlNodeSystem.AppendChild(xmlNodeLastSyncTime);

                XmlNode xmlNodeLastFullReadFromCalsafen = xmlConfig.CreateNode(XmlNodeType.Element, "LastFullReadFromCalsafen", null);
                xmlNodeLastFullReadFromCalsafen.InnerText = LastFullReadFromCalsafen.ToString("yyyy-MM-dd HH:mm:ss");
                xmlNodeSystem.AppendChild(xmlNodeLastFullReadFromCalsafen);

                XmlNode xmlNodeLastSyncFinished = xmlConfig.CreateNode(XmlNodeType.Element, "LastSyncFinished", null);
                xmlNodeLastSyncFinished.InnerText = LastSyncFinished.ToString();
                xmlNodeSystem.AppendChild(xmlNodeLastSyncFinished);

                XmlNode xmlNodeSyncRefreshMinutes = xmlConfig.CreateNode(XmlNodeType.Element, "SyncRefreshMinutes", null);
                // Non-positive values are replaced by fixed ones when written, so a
                // SyncRefreshMinutes of 0 is saved as 20. LogLevel, LogDaysToHold, SyncDaysBefore
                // and SyncDaysAfter below follow the same rule, using 3, 10, 20 and 180.
                xmlNodeSyncRefreshMinutes.InnerText = (SyncRefreshMinutes > 0) ? SyncRefreshMinutes.ToString() : "20";
                xmlNodeSystem.AppendChild(xmlNodeSyncRefreshMinutes);

                XmlNode xmlNodeAutoSyncCiselniky = xmlConfig.CreateNode(XmlNodeType.Element, "AutoSyncCiselniky", null);
                xmlNodeAutoSyncCiselniky.InnerText = AutoSyncCiselniky.ToString();
                xmlNodeSystem.AppendChild(xmlNodeAutoSyncCiselniky);

                XmlNode xmlNodeAutoSyncAktivity = xmlConfig.CreateNode(XmlNodeType.Element, "AutoSyncAktivity", null);
                xmlNodeAutoSyncAktivity.InnerText = AutoSyncAktivity.ToString();
                xmlNodeSystem.AppendChild(xmlNodeAutoSyncAktivity);

                XmlNode xmlNodeImportContacts = xmlConfig.CreateNode(XmlNodeType.Element, "ImportContacts", null);
                xmlNodeImportContacts.InnerText = ImportContacts.ToString();
                xmlNodeSystem.AppendChild(xmlNodeImportContacts);

                XmlNode xmlNodeImportOwnContactsOnly = xmlConfig.CreateNode(XmlNodeType.Element, "ImportOwnContactsOnly", null);
                xmlNodeImportOwnContactsOnly.InnerText = ImportOwnContactsOnly.ToString();
                xmlNodeSystem.AppendChild(xmlNodeImportOwnContactsOnly);
                
                XmlNode xmlNodeUseCalsafenAsistentku = xmlConfig.CreateNode(XmlNodeType.Element, "UseCalsafenAsistentku", null);
                xmlNodeUseCalsafenAsistentku.InnerText = UseCalsafenAsistentku.ToString();
                xmlNodeSystem.AppendChild(xmlNodeUseCalsafenAsistentku);

                XmlNode xmlNodeSaveTextFieldsToOutlook = xmlConfig.CreateNode(XmlNodeType.Element, "SaveTextFieldsToOutlook", null);
                xmlNodeSaveTextFieldsToOutlook.InnerText = SaveTextFieldsToOutlook.ToString();
                xmlNodeSystem.AppendChild(xmlNodeSaveTextFieldsToOutlook);

                XmlNode xmlNodeSystemLogLevel = xmlConfig.CreateNode(XmlNodeType.Element, "LogLevel", null);
                xmlNodeSystemLogLevel.InnerText = (LogLevel > 0) ? LogLevel.ToString() : "3";
                xmlNodeSystem.AppendChild(xmlNodeSystemLogLevel);

                XmlNode xmlNodeDaysToHold = xmlConfig.CreateNode(XmlNodeType.Element, "LogDaysToHold", null);
                xmlNodeDaysToHold.InnerText = (LogDaysToHold > 0) ? LogDaysToHold.ToString() : "10";
                xmlNodeSystem.AppendChild(xmlNodeDaysToHold);

                XmlNode xmlNodeLanguage = xmlConfig.CreateNode(XmlNodeType.Element, "Language", null);
                xmlNodeLanguage.InnerText = Language;
                xmlNodeSystem.AppendChild(xmlNodeLanguage);

                XmlNode xmlNodeSyncDaysBefore = xmlConfig.CreateNode(XmlNodeType.Element, "SyncDaysBefore", null);
                xmlNodeSyncDaysBefore.InnerText = (SyncDaysBefore > 0) ? SyncDaysBefore.ToString() : "20";
                xmlNodeSystem.AppendChild(xmlNodeSyncDaysBefore);

                XmlNode xmlNodeSyncDaysAfter = xmlConfig.CreateNode(XmlNodeType.Element, "SyncDaysAfter", null);
                xmlNodeSyncDaysAfter.InnerText = (SyncDaysAfter > 0) ? SyncDaysAfter.ToString() : "180";
                xmlNodeSystem.AppendChild(xmlNodeSyncDaysAfter);

                XmlNode xmlNodeDefaultActivityItemType = xmlConfig.CreateNode(XmlNodeType.Element, "DefaultActivityItemType", null);
                xmlNodeDefaultActivityItemType.InnerText = this.DefaultActivityItemType;
                xmlNodeSystem.AppendChild(xmlNodeDefaultActivityItemType);

                xmlNodeOutlookAddInCalsafen.AppendChild(xmlNodeSystem);

                // Overwrites the file. An exception here is caught below and reported only in the
                // log, without a message box.
                xmlConfig.Save(configPath);

                Log.GetLog().Info($"Konfigurace uložena");

                return true;
            }
            catch (Exception ex)
            {
                Log.GetLog().Warning("Chyba při ukládání konfigurace");
                Log.GetLog().Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Create connect to Calsafen API
        /// </summary>
        /// <param name="isInit">True = pokud je voláno jako první metoda, pak nezobrazujeme hlášku o chybějícím licenčním klíči</param>
        /// <returns></returns>
        internal async Task<bool> CalsafenConnect(bool isInit = false)
        {
            Log.GetLog().Info($"Start");

            bool isConfigData = false, isLicence = false;

            // Only null counts as missing data here. The empty strings that LoadConfig stores for
            // absent elements pass this check.
            if ((CalsaFenApiUrl != null) && (CalsaFenInstance != null) && (CalsaFenLogin != null) && (CalsaFenPwd != null))
            {
                isConfigData = true;
            }
            // Read through the singleton, which is this same object because the constructor is
            // private.
            if (!string.IsNullOrEmpty(ConfigInstance.LicenceKey))
            {
                isLicence = true;
            }

            // The checks run in this order. With no licence key, the missing-key message is shown
            // unless isInit is set. With a key but null login data, the missing-data message is
            // shown. Otherwise the licence is checked, and only if it passes is the owner looked
            // up.
            if (isLicence)
            {
                if (isConfigData)
                {
                    int statusLicence = await CheckLicence();
                    // Zero (valid) and negative results (communication errors, or -100 on an
                    // exception) both go on to the owner lookup, so an unreachable licence service
                    // does not block connecting. Only positive codes stop here, such as 2 for a
                    // key that does not match the login.
                    if (statusLicence <= 0)
                    {
                        // The connect succeeds only when LoadOwnerId finds a person whose email
                        // matches the login.
                        _validCalsafenConnect = await LoadOwnerId();
                    }
                    else
                    {
                        _validCalsafenConnect = false;
                        var msg = OutlookAddInCalsafen.Properties.Strings.msgErrorValidateLicenceKey;
                        Log.GetLog().Warning(msg);
                        MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    _validCalsafenConnect = false;
                    string msg = OutlookAddInCalsafen.Properties.Strings.msgNotAllDataForSingnigToCalsafen;
                    Log.GetLog().Warning(msg);
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                _validCalsafenConnect = false;
                string msg = OutlookAddInCalsafen.Properties.Strings.msgLicenceKeyNotEntered;
                Log.GetLog().Warning(msg);
                if (!isInit)
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The null check skips raising the event when it has no subscribers.
            if (OnConnectCalsafen != null && _validCalsafenConnect)
            {
                OnConnectCalsafen(this, _validCalsafenConnect);
            }

            return _validCalsafenConnect;
        }

        #endregion Class public methods

        #region Class private methods

        /// <summary>
        /// Validation licence key
        /// </summary>
        /// <returns>  0 if OK
        /// &lt; 0 Error of communication (-100 exception)
        ///    2 licence key does not belong to login
        /// Další - chybový kód validace licence</returns>
        private async Task<int> CheckLicence()
        {
            // Every path below overwrites this starting value: 2 on a key mismatch, the remote
            // result on a match, or -100 on an exception.
            int iret = 1;
            Log.GetLog().Info($"Start");

            // CalsafenConnect calls this only after checking that the login is not null; a null
            // login would make ToLower throw.
            string CalsafenLogin = ConfigInstance.CalsaFenLogin.ToLower();
            // The expected key is derived from the lowercased login plus a fixed suffix, so the
            // same login in any letter case yields the same key.
            byte[] hashDataBytes = System.Text.Encoding.ASCII.GetBytes(CalsafenLogin.ToLower() + "LICENCE_SALT_PLACEHOLDER");
            using (var provider = new System.Security.Cryptography.SHA1CryptoServiceProvider())
            {
                var hash = provider.ComputeHash(hashDataBytes);
                // The 20-byte SHA-1 hash becomes 40 lowercase hex characters, which are cut to the
                // 19 characters at index 10 through 28.
                var secondHalfOfHashString = string.Join("", hash.Select(b => b.ToString("x2"))).Substring(10, 19);

                StringBuilder newHash = new StringBuilder(secondHalfOfHashString);
                // The characters at index 4, 9 and 14 are replaced with dashes, giving the
                // XXXX-XXXX-XXXX-XXXX layout. For example, the slice 0123456789abcdef012 becomes
                // 0123-5678-abcd-f012.
                newHash.Remove(4, 1);
                newHash.Insert(4, "-");
                newHash.Remove(9, 1);
                newHash.Insert(9, "-");
                newHash.Remove(14, 1);
                newHash.Insert(14, "-");

                string hashToCompare = newHash.ToString();

                // This is an ordinal, case-sensitive comparison against lowercase hex, so a key
                // entered in uppercase does not match.
                if (hashToCompare.Equals(ConfigInstance.LicenceKey))
                {
                    try
                    {
                        // Only a key that matches locally is sent for the remote check, and its
                        // result code is returned unchanged.
                        iret = await BravitroHttpClient.BravitroRequest($"{{ \"lickey\":\"{hashToCompare}\"}}");

                        if (iret == 0)
                        {
                            Log.GetLog().Info($"validace licence OK");
                        }
                        else if (iret < 0)
                        {
                            Log.GetLog().Warning($"validace licence ERROR");
                            // nebudeme vyhazovat hlášku, chyba ještě nemusí znamenat chybu licence
                        }
                        else
                        {
                            Log.GetLog().Warning($"validace licence NO LICENCE");
                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = "Chyba při validaci licenčního klíče";
                        Log.GetLog().Warning(msg);
                        Log.GetLog().Error(ex);
                        iret = -100;
                    }
                }
                else
                {
                    // On a mismatch it returns 2 without any network call.
                    var msg = "validace licence NO LICENCE";
                    Log.GetLog().Warning(msg);
                    iret = 2;
                }
            }

            return iret;
        }

        /// <summary>
        /// Account(Owner) ID map
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadOwnerId()
        {
            Log.GetLog().Info($"Start");

            // CalsafenConnect guards against a null login before calling this; a null login would
            // make ToLower throw.
            string CalsafenLogin = ConfigInstance.CalsaFenLogin.ToLower();

            // only active and activated users
            CalsafenResponseResult resultApi = await CalsafenHttpClient.CalsafenRequest("person", "GET",
                "contactInfo.email[LIKE_NOCASE]=" + CalsafenLogin + "&userAccount-id[NE]=", null);

            // Any status other than 200 OK ends the lookup with false, and the owner fields keep
            // their previous values.
            string strApi;
            if (resultApi.HttpStatus == HttpStatusCode.OK)
                strApi = resultApi.Response;
            else
            {
                Log.GetLog().Warning($"Chyba získání při Calsafen Owner Id - HTTP status: {resultApi.HttpStatus}");
                return false;
            }

            var jsonResult = new CalsafenOsobaJson();
            jsonResult = CalsafenHttpClient.DeserializeJSON<CalsafenOsobaJson>(strApi);

            // The server filter is a case-insensitive LIKE, so it may return several people. The
            // loop keeps the first person whose email equals the login exactly, ignoring case.
            foreach (CalsafenOsoba item in jsonResult.data)
            {
                if (item.contactInfo.email.ToLower().Equals(CalsafenLogin.ToLower()))
                {
                    _calsaFenOwnerId = item.id;
                    _calsaFenOwnerName = item.firstName + " " + item.lastName;
                    // The company id is read first from the primary relationship's company. If
                    // that path throws, for example on a null link in the JSON, the company
                    // address id is tried, and -1 is stored when both fail. Each failure is logged
                    // as an error.
                    long cmpId;
                    try { cmpId = item.primaryRelationship.company.id; }
                    catch (Exception ex1)
                    {
                        try { cmpId = item.companyAddress.address.id; }
                        catch (Exception ex2) { cmpId = -1; Log.GetLog().Error(ex2); }
                        Log.GetLog().Error(ex1);
                    }

                    _calsaFenOwnerCompanyId = cmpId;

                    Log.GetLog().Info($"Získáno Calsafen CRM Owner Id = {this._calsaFenOwnerId} a Company ID = {this._calsaFenOwnerCompanyId}");
                    return true;
                }
            }

            // No person in the result matched exactly, so the owner fields keep whatever they held
            // before.
            Log.GetLog().Warning($"Nezískáno Calsafen CRM Owner Id");

            return false;
        }

        /// <summary>
        /// Returns the path stored under ConfigFile. It returns null when the key or value is
        /// absent, when the value is not a string, or when reading throws; in the last case it also
        /// shows an error box.
        /// </summary>
        internal string ReadConfigFilePathRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CONFIG_FILE_REGISTRY_KEY))
                {
                    if (key != null)
                    {
                        Object o = key.GetValue("ConfigFile");
                        if (o != null)
                            return o as String;
                    }
                }

                return null;

            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                MessageBox.Show("Calsafen CRM AddIn:\r\nChyba při čtení cesty konfigurace z registru", "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }
        }

        /// <summary>
        /// CreateSubKey opens the key, or creates it together with its parents, before the path is
        /// stored.
        /// </summary>
        internal void WriteConfigFilePathRegistry(string configFilePath)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CONFIG_FILE_REGISTRY_KEY))
                key.SetValue("ConfigFile", configFilePath);
        }

        /// <summary>
        /// Opens or creates the key and removes ConfigFile. The false argument turns a missing
        /// value into a no-op instead of an exception.
        /// </summary>
        internal void DeleteConfigFilePathRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CONFIG_FILE_REGISTRY_KEY))
                key.DeleteValue("ConfigFile", false);
        }

        /// <summary>
        /// OutlookAddInCalsafenConfig Constructor
        /// </summary>
        private OutlookAddInCalsafenConfig()
        {
            // The file lives at a fixed per-user location,
            // %APPDATA%\BRAVITRO.OutlookAddInCalsafen\config\OutlookAddInCalsafen.cfg. TrimEnd
            // avoids a doubled separator if the folder path ends with one.
            configPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd(Path.DirectorySeparatorChar)
                + Path.DirectorySeparatorChar + REGISTRY_KEY_APP
                + Path.DirectorySeparatorChar + "config"
                + Path.DirectorySeparatorChar + CONFIG_FILENAME;

            // Creates the config folder and its parents, and does nothing if the folder already
            // exists.
            new System.IO.FileInfo(configPath).Directory.Create();

            string oldConfigFilePath = ReadConfigFilePathRegistry();

            // A registry path that differs from the fixed location is migrated. The old file is
            // copied only if no file exists at the fixed location yet. Then the registry value and
            // the old file are removed, so when the fixed file already exists the old one is
            // deleted without being copied.
            if (oldConfigFilePath != null && !configPath.Equals(oldConfigFilePath))
            {
                FileInfo srcFileInfo = new FileInfo(oldConfigFilePath);
                // Any failure, such as a missing source or denied access, shows an error box. If
                // the copy fails, the registry value is kept, because it is removed only after the
                // copy.
                try
                {
                    if (File.Exists(configPath))
                    {
                        DeleteConfigFilePathRegistry();
                    }
                    else
                    {
                        srcFileInfo.CopyTo(configPath);
                        DeleteConfigFilePathRegistry();
                    }

                    srcFileInfo.Delete();
                }
                catch (Exception ex)
                {
                    string msg = "Chyba při inicializaci konfigurace: " + ex.Message;
                    MessageBox.Show("Calsafen CRM AddIn:\r\nCalsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // The new file gets only an empty root element, so the LoadConfig that follows finds
            // no settings and applies every default.
            if (!File.Exists(configPath))
            {
                // create config file
                XmlDocument xmlConfig = new XmlDocument();
                XmlNode xmlRootNode = xmlConfig.CreateNode(XmlNodeType.Element, "OutlookAddInCalsafen", null);
                xmlConfig.AppendChild(xmlRootNode);
                try
                {
                    xmlConfig.Save(configPath);
                }
                catch (Exception ex)
                {
                    // Unlike the migration error above, this failure is logged before the message
                    // box is shown.
                    Log.GetLog().Error(ex);
                    string msg = "Chyba při inicializaci konfigurace: " + ex.Message;
                    MessageBox.Show("Calsafen CRM AddIn:\r\nCalsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion Class private methods
    }
}
