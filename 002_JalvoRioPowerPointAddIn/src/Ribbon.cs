/*
 * Defines a PowerPoint ribbon tab whose buttons forward to the ribbon object held by
 * Globals.ThisAddIn.Adapter. Each handler skips the call when Adapter is null and traces
 * exceptions rather than letting them escape into the host. InitializeComponent builds three
 * groups, including a hidden update group, plus a row of hidden spare buttons split across the
 * first two groups. SetupProxyEvents later wraps whatever click handlers have been put on those
 * spare buttons. The update button records a registry flag, shuts the adapter down and hands off
 * to the auto-updater.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using AutoUpdaterDotNET;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Win32;

namespace JalvoRio.PowerPointAddIn
{
    public partial class Ribbon : RibbonBase
    {
        private IContainer components = null;

        internal RibbonTab peTab;
        internal RibbonGroup group1;
        internal RibbonGroup group2;
        internal RibbonGroup groupUpdate;
        internal RibbonButton mypolls;
        internal RibbonButton logout;
        internal RibbonButton login;
        internal RibbonButton settingsButton;
        internal RibbonButton aboutButton;
        internal RibbonButton buttonUpdate;
        /// <summary>
        /// Hidden spare buttons: even indices go into group1 and odd into group2, so with four
        /// buttons 0 and 2 land in group1 and 1 and 3 in group2.
        /// </summary>
        internal RibbonButton[] extraButtons;

        public Ribbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reaches into each spare button's private "properties" object and its "controlAction"
        /// field to fetch the click delegate already attached. It then swaps that delegate for a
        /// wrapper that invokes it and traces any exception. Handlers must already be attached when
        /// this runs.
        /// </summary>
        public void SetupProxyEvents()
        {
            if (Globals.ThisAddIn.Adapter != null)
            {
                foreach (RibbonButton button in Globals.Ribbons.Ribbon.extraButtons)
                {
                    foreach (EventInfo eventInfo in typeof(RibbonButton).GetEvents())
                    {
                        object properties = button.GetType().GetField("properties", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button);
                        FieldInfo controlActionField = properties.GetType().GetField("controlAction", BindingFlags.Instance | BindingFlags.NonPublic);
                        object clickHandler = controlActionField.GetValue(properties);
                        // Buttons with no attached handler are left as they are.
                        if (clickHandler != null)
                        {
                            button.Click -= (RibbonControlEventHandler)clickHandler;
                            button.Click += (object o, RibbonControlEventArgs args) =>
                            {
                                try
                                {
                                    ((MulticastDelegate)clickHandler).DynamicInvoke(new object[] { o, null });
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError(ex.Message);
                                }
                            };
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two steps have separate try blocks, so a failing login-state notification still lets
        /// the label adjustment run.
        /// </summary>
        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.FireLoginStateChanged(this);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
            try
            {
                // Only version string "15.0" gets an upper-cased tab label; every other version
                // keeps the label set in InitializeComponent.
                if (Globals.ThisAddIn.Application.Version == "15.0")
                {
                    peTab.Label = peTab.Label.ToUpper();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void mypolls_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.AdapteeRibbon.Polls();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void pasteurl_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.AdapteeRibbon.Paste();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void logout_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.AdapteeRibbon.Logout();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void login_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.AdapteeRibbon.Login();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void settingsButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                SettingsForm settingsForm = new SettingsForm();
                settingsForm.ShowDialog();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        private void aboutButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    // Passes the inverse of show_autoupdate, so with its default of True the
                    // adaptee receives false.
                    Globals.ThisAddIn.Adapter.AdapteeRibbon.About(!Properties.Settings.Default.show_autoupdate);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        /// <summary>
        /// The AutoUpdate value decides which dialogs appear. If the value is missing, it reads as
        /// -1, is then set to 1, and both dialogs show. An existing value shows only the download
        /// dialog. If the key itself is missing, autoUpdate stays 0, which also shows only the
        /// download dialog.
        /// </summary>
        private void buttonUpdate_Click(object sender, RibbonControlEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\JalvoRio", true);
            Trace.TraceInformation("Updating BririRia");
            int autoUpdate = 0;
            if (key != null)
            {
                autoUpdate = (int)key.GetValue("AutoUpdate", -1);
                if (autoUpdate == -1)
                {
                    key.SetValue("AutoUpdate", 1);
                }
                key.Close();
            }
            // Disabling and relabelling the button comes before shutdown, so it cannot be pressed
            // again while updating.
            buttonUpdate.Enabled = false;
            buttonUpdate.Label = "Updating";
            if (Globals.ThisAddIn.Adapter != null)
            {
                Globals.ThisAddIn.Adapter.Shutdown();
            }
            if (autoUpdate == -1)
            {
                AutoUpdater.Instance().ShowAutoUpdateDialog();
                AutoUpdater.Instance().ShowDownloadDialog();
                return;
            }
            AutoUpdater.Instance().ShowDownloadDialog();
        }

        /// <summary>
        /// Layout is suspended on the tab and every group while they are filled, then resumed at
        /// the end. The update group and the logout button start hidden, and the Load handler is
        /// hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Ribbon));
            this.peTab = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.groupUpdate = this.Factory.CreateRibbonGroup();
            this.mypolls = this.Factory.CreateRibbonButton();
            this.logout = this.Factory.CreateRibbonButton();
            this.login = this.Factory.CreateRibbonButton();
            this.settingsButton = this.Factory.CreateRibbonButton();
            this.aboutButton = this.Factory.CreateRibbonButton();
            this.buttonUpdate = this.Factory.CreateRibbonButton();
            this.peTab.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.groupUpdate.SuspendLayout();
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
            this.group1.Items.Add(this.mypolls);
            this.group1.Name = "group1";
            // 
            // group2
            // 
            this.group2.Items.Add(this.logout);
            this.group2.Items.Add(this.login);
            this.group2.Items.Add(this.settingsButton);
            this.group2.Items.Add(this.aboutButton);
            this.group2.Name = "group2";
            // 
            // groupUpdate
            // 
            this.groupUpdate.Items.Add(this.buttonUpdate);
            this.groupUpdate.Name = "groupUpdate";
            this.groupUpdate.Visible = false;
            // 
            // mypolls
            // 
            this.mypolls.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.mypolls.Image = (Image)resources.GetObject("mypolls.Image");
            this.mypolls.Label = "Insert Poll Slide";
            this.mypolls.Name = "mypolls";
            this.mypolls.ScreenTip = "Insert a poll";
            this.mypolls.ShowImage = true;
            this.mypolls.SuperTip = "Insert a poll from your My Polls list";
            this.mypolls.Click += new RibbonControlEventHandler(this.mypolls_Click);
            // 
            // logout
            // 
            this.logout.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.logout.Image = (Image)resources.GetObject("logout.Image");
            this.logout.Label = "Log& Out";
            this.logout.Name = "logout";
            this.logout.ScreenTip = "Log out of JalvoRio";
            this.logout.ShowImage = true;
            this.logout.Visible = false;
            this.logout.Click += new RibbonControlEventHandler(this.logout_Click);
            // 
            // login
            // 
            this.login.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.login.Image = (Image)resources.GetObject("login.Image");
            this.login.Label = "Log In";
            this.login.Name = "login";
            this.login.ScreenTip = "Log into JalvoRio";
            this.login.ShowImage = true;
            this.login.Click += new RibbonControlEventHandler(this.login_Click);
            // 
            // settingsButton
            // 
            this.settingsButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.settingsButton.Image = Properties.Resources.gear;
            this.settingsButton.Label = "Network Settings";
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.ScreenTip = "Configure proxy settings";
            this.settingsButton.ShowImage = true;
            this.settingsButton.Click += new RibbonControlEventHandler(this.settingsButton_Click);
            // 
            // aboutButton
            // 
            this.aboutButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.aboutButton.Image = Properties.Resources.about;
            this.aboutButton.Label = "About";
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.ScreenTip = "About BririRia Presenter";
            this.aboutButton.ShowImage = true;
            this.aboutButton.Click += new RibbonControlEventHandler(this.aboutButton_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.buttonUpdate.Image = Properties.Resources.update;
            this.buttonUpdate.Label = "Update";
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.ScreenTip = "An update is available. Click to install.";
            this.buttonUpdate.ShowImage = true;
            this.buttonUpdate.Click += new RibbonControlEventHandler(this.buttonUpdate_Click);
            // 
            // extraButtons
            // 
            this.extraButtons = new RibbonButton[EXTRABUTTON];
            for (int i = 0; i < EXTRABUTTON; i++)
            {
                this.extraButtons[i] = this.Factory.CreateRibbonButton();
                this.extraButtons[i].Visible = false;
                if (i % 2 == 0)
                {
                    this.group1.Items.Add(this.extraButtons[i]);
                }
                else
                {
                    this.group2.Items.Add(this.extraButtons[i]);
                }
            }
            // 
            // Ribbon
            // 
            this.Name = "Ribbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.peTab);
            this.Load += new RibbonUIEventHandler(this.Ribbon1_Load);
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
}
