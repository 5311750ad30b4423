using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddInCalsafen
{
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // Without the folders and their items a sync sees no Outlook items and cancels the
            // CRM activities, so they are set before anything else.
            OutlookHelper.Application = this.Application;
            OutlookHelper.Explorer = this.Application.ActiveExplorer();
            OutlookHelper.CalendarFolder = OutlookHelper.OutlookInstance.GetCalendarFolder();
            OutlookHelper.CalendarItems = OutlookHelper.CalendarFolder.Items;
            OutlookHelper.TaskFolder = OutlookHelper.OutlookInstance.GetTaskFolder();
            OutlookHelper.TaskItems = OutlookHelper.TaskFolder.Items;

            if (OutlookAddInCalsafenConfig.ConfigInstance.UseCalsafenAsistentku)
            {
                this.Application.ItemSend += new Outlook.ApplicationEvents_11_ItemSendEventHandler(OutlookHelper.OutlookInstance.Item_Send);
            }

            // isInit: a missing licence key is only logged at start-up.
            OutlookAddInCalsafenConfig.ConfigInstance.CalsafenConnect(true);
            Log.GetLog().ClearOldLogs(OutlookAddInCalsafenConfig.ConfigInstance.LogDaysToHold);
            // Creates the instance and its timer, which runs the automatic sync.
            SyncAktivitaHelper.getInstance();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Log.GetLog().Dispose();
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new Ribbon();
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
