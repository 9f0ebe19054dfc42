// Stand-in for the VSTO ribbon designer runtime (Microsoft.Office.Tools.Ribbon), which only an
// Office installation provides. Office raises a ribbon's Load and a button's Click; the host that
// stands in for Office does it through RaiseLoad and PerformClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    /// <summary>Creates the ribbon parts and keeps the ribbons made with it, which the host shows.</summary>
    public class RibbonFactory
    {
        public RibbonFactory()
        {
            Ribbons = new List<RibbonBase>();
        }

        public IList<RibbonBase> Ribbons { get; private set; }

        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTab();
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroup();
        }

        public RibbonButton CreateRibbonButton()
        {
            return new RibbonButton();
        }
    }

    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            this.factory = factory;
        }

        protected T GetRibbon<T>() where T : RibbonBase
        {
            return factory.Ribbons.OfType<T>().LastOrDefault();
        }
    }

    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; }

        /// <summary>
        /// SuspendLayout, ResumeLayout and PerformLayout have empty bodies in this stub, so calls
        /// that batch the designer's property changes do nothing; in VSTO, SuspendLayout
        /// temporarily suspends the control's layout logic until ResumeLayout or PerformLayout
        /// applies the pending layout.
        /// </summary>
        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public class RibbonBase : RibbonComponent
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new List<RibbonTab>();
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; private set; }
        public IList<RibbonTab> Tabs { get; private set; }
        public string RibbonType { get; set; }

        public event RibbonUIEventHandler Load;

        public void RaiseLoad()
        {
            if (Load != null) Load(this, new RibbonUIEventArgs());
        }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new List<RibbonGroup>();
        }

        public IList<RibbonGroup> Groups { get; private set; }
        public string Label { get; set; }
    }

    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new List<RibbonControl>();
            Visible = true;
        }

        public IList<RibbonControl> Items { get; private set; }
        public bool Visible { get; set; }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        protected RibbonControl()
        {
            Visible = true;
            Enabled = true;
        }

        public bool Visible { get; set; }
        public bool Enabled { get; set; }
    }

    public class RibbonButton : RibbonControl
    {
        // Office keeps a button's click handler in its control properties.
        private readonly RibbonButtonProperties properties = new RibbonButtonProperties();

        public RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public string Label { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public bool ShowImage { get; set; }

        public event RibbonControlEventHandler Click
        {
            add { properties.Add(value); }
            remove { properties.Remove(value); }
        }

        public void PerformClick()
        {
            properties.Invoke(this);
        }
    }

    internal class RibbonButtonProperties
    {
        private RibbonControlEventHandler controlAction;

        internal void Add(RibbonControlEventHandler handler)
        {
            controlAction += handler;
        }

        internal void Remove(RibbonControlEventHandler handler)
        {
            controlAction -= handler;
        }

        internal void Invoke(RibbonButton button)
        {
            if (controlAction != null) controlAction(button, new RibbonControlEventArgs());
        }
    }
}
