// A stand-in for Outlook, not Outlook: it does Outlook's part and no more. It creates the in-memory
// Outlook (stubs/Outlook), loads the add-in as the VSTO runtime would, and shows the calendar, tasks
// and contacts with the add-in's ribbon tab and item context menus, read from its ribbon XML.
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal class RibbonUI : IRibbonUI
    {
    }

    internal class RibbonControl : IRibbonControl
    {
        public dynamic Context { get; set; }
    }

    internal static class Program
    {
        internal static readonly XNamespace Ui = "http://schemas.microsoft.com/office/2009/07/customui";
        internal static Outlook.Application OutlookApp;
        internal static IRibbonExtensibility Ribbon;
        internal static XElement CustomUI;

        [STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Outlook calls the add-in on its UI thread, whose messages Application.Run pumps.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            OutlookApp = new Outlook.Application();
            var addIn = new OutlookAddInCalsafen.ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), null) { Application = OutlookApp };
            addIn.OnStartup();
            Ribbon = addIn.GetRibbonExtensibility();
            CustomUI = XElement.Parse(Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            Call((string)CustomUI.Attribute("onLoad"), new RibbonUI());
            System.Windows.Forms.Application.Run(new HostForm());
            addIn.OnShutdown();
        }

        /// <summary>Calls a ribbon callback by its name; as Office does, a failing callback is only reported.</summary>
        internal static object Call(string callback, object argument)
        {
            try
            {
                return Ribbon.GetType().GetMethod(callback).Invoke(Ribbon, new[] { argument });
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(callback + ": " + (ex.InnerException ?? ex));
                return null;
            }
        }
    }
}
