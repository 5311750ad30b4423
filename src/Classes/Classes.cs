namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Úroveň logování
    /// </summary>
    public enum LogLevels
    {
        /// <summary>
        /// Ordered from quietest to most verbose: NONE is 0 and each later level is numerically
        /// higher.
        /// </summary>
        NONE, ERROR, WARNING, INFO, DEBUG
    }
    /// <summary>
    /// Delegát pro seznam synchronizovatelných aktivit ve forma listboxu
    /// </summary>
    /// <param name="originItem">originalni vybrana aktivita</param>
    /// <returns></returns>
    public delegate object createListBoxItemDelegate(object originItem);

}
