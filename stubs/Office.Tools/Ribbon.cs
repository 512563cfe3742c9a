// Stand-in for the parts of the VSTO runtime (Microsoft.Office.Tools) that the add-in calls; the
// runtime is not served here. It keeps what the ribbon's designer code sets, lets a host read the
// tabs, groups and buttons, and lets it click a button, which raises Click.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// What Globals.Factory holds: the host hands it to the add-in.
    /// </summary>
    public class Factory
    {
        private readonly Ribbon.RibbonFactory _ribbonFactory = new Ribbon.RibbonFactory();

        public Ribbon.RibbonFactory GetRibbonFactory() => _ribbonFactory;
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control)
        {
            Control = control;
        }

        public RibbonControl Control { get; }
    }

    public enum RibbonControlIdType
    {
        Custom,
        Office
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();

        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();

        public RibbonButton CreateRibbonButton() => new RibbonButton();

        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
    }

    public abstract class RibbonComponent : IDisposable
    {
        public string Name { get; set; }

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Visible { get; set; } = true;
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
        public string Label { get; set; }
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonButton : RibbonControl
    {
        /// <summary>
        /// Takes the add-in's own Microsoft.Office.Core.RibbonControlSize without naming it.
        /// </summary>
        public Enum ControlSize { get; set; }
        public Image Image { get; set; }
        public string Label { get; set; }
        public bool ShowImage { get; set; }

        public event RibbonControlEventHandler Click;

        /// <summary>
        /// What a user's click does: the add-in's handlers run on the caller's thread.
        /// </summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs(this));
    }

    public class RibbonBase : RibbonComponent
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string RibbonType { get; set; }

        public event RibbonUIEventHandler Load;

        /// <summary>
        /// Called by the host once the ribbon is shown.
        /// </summary>
        public void OnLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
    }
}
