using Microsoft.Office.Tools.Ribbon;
using System.Diagnostics;

namespace JalvoRio.PowerPointAddIn
{
    partial class Ribbon : RibbonBase
    {
    public Ribbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ObjectModelDesignGenerator2011", "11.0.0.0")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon));
            this.peTab = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.groupUpdate = this.Factory.CreateRibbonGroup();
            this.buttonUpdate = this.Factory.CreateRibbonButton();
            this.settingsButton = this.Factory.CreateRibbonButton();
            this.peTab.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.groupUpdate.SuspendLayout();
            this.aboutButton = this.Factory.CreateRibbonButton();
            // 
            // peTab
            // 
            this.peTab.Groups.Add(this.group1);
            this.peTab.Groups.Add(this.group2);
            this.peTab.Groups.Add(this.groupUpdate);
            this.peTab.Label = "JalvoRio";
            this.peTab.Name = "peTab";
            // 
            // group1
            // 
            this.group1.Name = "group1";
            this.group2.Name = "group2";
            // 
            // groupUpdate
            // 
            this.groupUpdate.Items.Add(this.buttonUpdate);
            this.groupUpdate.Name = "groupUpdate";
            this.groupUpdate.Visible = false; //Only show this group iff the user can restart the add-in
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.buttonUpdate.Image = global::JalvoRio.PowerPointAddIn.Properties.Resources.update;
            this.buttonUpdate.Label = "Update";
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.ScreenTip = "An update is available. Click to install.";
            this.buttonUpdate.ShowImage = true;
            this.buttonUpdate.Click += new RibbonControlEventHandler(this.buttonUpdate_Click);
            // 
            // settingsButton
            // 
            this.settingsButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.settingsButton.Image = global::JalvoRio.PowerPointAddIn.Properties.Resources.gear;
            this.settingsButton.Label = "Network settings";
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.ScreenTip = "Configure proxy settings";
            this.settingsButton.ShowImage = true;
            this.settingsButton.SuperTip = "Settings";
            this.settingsButton.Click += new RibbonControlEventHandler(this.Settings);
            this.settingsButton.Visible = true;
            this.settingsButton.Enabled = true;
           this.settingsButton.PerformLayout();

           extraButtons = new RibbonButton[EXTRABUTTON];
           for (int i = 0; i < EXTRABUTTON; i++)
           {
                extraButtons[i] = this.Factory.CreateRibbonButton();
                extraButtons[i].Visible = false;

                if (i < 10)
                {
                    group1.Items.Add(extraButtons[i]);
                }
                else
                {
                    group2.Items.Add(extraButtons[i]);
                }
           }

           group2.Items.Insert(2, this.settingsButton);
            this.Name = "Ribbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.peTab);
            this.Load += Ribbon1_Load;
            this.peTab.ResumeLayout(false);
            this.peTab.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.groupUpdate.ResumeLayout(false);
            this.groupUpdate.PerformLayout();
        }

    }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
    internal sealed class ThisRibbonCollection : RibbonCollectionBase
    {
        internal Ribbon Ribbon
        {
            get { return this.GetRibbon<Ribbon>(); }
        }

        internal ThisRibbonCollection(RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
