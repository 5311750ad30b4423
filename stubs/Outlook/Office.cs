// Stand-in for the Office and VSTO runtime (not the real Microsoft.Office.Core / Microsoft.Office.Tools):
// the ribbon interfaces and the add-in base class that a host program drives as the VSTO runtime would.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
    }

    public interface IRibbonControl
    {
        /// <summary>What the control acts on: the Selection in an item's context menu.</summary>
        dynamic Context { get; }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public interface IFormRegion
    {
    }

    public class FormRegionCollectionBase : Collection<IFormRegion>
    {
        public FormRegionCollectionBase(IList<IFormRegion> list) : base(list)
        {
        }
    }

    public class Factory
    {
        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return new Microsoft.Office.Tools.Ribbon.RibbonFactory();
        }
    }

    /// <summary>
    /// The base of an Outlook add-in's ThisAddIn. The host program hands in the Application and calls
    /// OnStartup, GetRibbonExtensibility and OnShutdown in the order the VSTO runtime does.
    /// </summary>
    public abstract class OutlookAddInBase
    {
        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider)
        {
            Factory = factory;
        }

        public Factory Factory { get; }

        public Microsoft.Office.Interop.Outlook.Application Application { get; set; }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        protected virtual Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        public IList<IFormRegion> GetFormRegions()
        {
            return new List<IFormRegion>();
        }

        public IList<IFormRegion> GetFormRegions(object window, Type type)
        {
            return (IList<IFormRegion>)Activator.CreateInstance(type, new List<IFormRegion>());
        }

        public void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        public Microsoft.Office.Core.IRibbonExtensibility GetRibbonExtensibility()
        {
            return CreateRibbonExtensibilityObject();
        }

        public void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }
    }
}
