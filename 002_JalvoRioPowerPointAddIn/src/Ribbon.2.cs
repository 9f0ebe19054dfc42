using System;
using Microsoft.Win32;
using Microsoft.Office.Tools.Ribbon;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using AutoUpdaterDotNET;

namespace JalvoRio.PowerPointAddIn
{
    public partial class Ribbon
    {
        /// <summary>
        /// Rewraps the Click handler of each extra button so that an exception thrown by the loaded
        /// component is traced and never reaches the ribbon. Does nothing while no adapter is
        /// loaded.
        /// </summary>
        public void SetupProxyEvents()
        {
            if (Globals.ThisAddIn.Adapter != null)
            {
                foreach (RibbonButton button in Globals.Ribbons.Ribbon.extraButtons)
                {
                    foreach (EventInfo member in typeof(RibbonButton).GetEvents())
                    {
                        EventInfo info = button.GetType().GetEvent("Click");
                        object properties = button.GetType().GetField("properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
                        // Reads the handler VSTO stores internally for the button, since a
                        // delegate list cannot be read through the public Click event.
                        FieldInfo info1 = properties.GetType().GetField("controlAction", BindingFlags.NonPublic | BindingFlags.Instance);
                        object myClickEvent = (object)info1.GetValue(properties);
                        // A button with no handler assigned has a null action and is left as it
                        // is.
                        if (myClickEvent != null)
                        {
                            // The original handler is removed first so that a click does not run
                            // it both bare and wrapped.
                            button.Click -= (RibbonControlEventHandler)myClickEvent;
                            button.Click += (object o, RibbonControlEventArgs args) =>
                            {
                                try
                                {
                                    ((Delegate)myClickEvent).DynamicInvoke(new object[] { o, null });
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.TraceError(e.Message);
                                }
                            };
                        }
                    }
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Reading the property is enough here; its value is discarded.
                var temp = Globals.ThisAddIn.Adapter; //initialize adapter
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Adapter != null)
                {
                    Globals.ThisAddIn.Adapter.FireLoginStateChanged(this);
                }
            }catch(Exception e1)
            {
                System.Diagnostics.Trace.TraceError(e1.Message);
            }

            try
            {
                // Only when the host reports version "15.0" is the tab label shown in upper case.
                if (Globals.ThisAddIn.Application.Version == "15.0")
                {
                    peTab.Label = peTab.Label.ToUpper();
                }
            }catch(Exception e2)
            {
                System.Diagnostics.Trace.TraceError(e2.Message);
            }
        }

        private void temp_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var temp = Globals.ThisAddIn.Adapter;
            }catch(Exception e1)
            {
                System.Diagnostics.Trace.TraceError(e1.Message);
            }
        }
        private void buttonUpdate_Click(object sender, RibbonControlEventArgs e)
        {
            var updateCheck = Registry.CurrentUser.OpenSubKey(@"Software\JalvoRio", true);
            Trace.TraceInformation("Updating BririRia");
            int updateSetting = 0;
            if (updateCheck != null)
            {
                 // A missing AutoUpdate value reads as -1. In that case it is stored as 1, so
                 // later automatic checks treat updates as allowed.
                 updateSetting = (int)updateCheck.GetValue("AutoUpdate", -1);

                if (updateSetting == -1)
                {
                    //Set the update option if nothing found
                    updateCheck.SetValue("AutoUpdate", 1);
                }
            }
            buttonUpdate.Enabled = false;
            buttonUpdate.Label = "Updating";
            if (Globals.ThisAddIn.Adapter != null)
            {
                // The component is shut down before the updater runs so that its files are no
                // longer in use.
                Globals.ThisAddIn.Adapter.Shutdown();
            }

            // When no setting existed before, the auto-update dialog is shown first and then the
            // download dialog.
            if (updateSetting == -1)
            {
                AutoUpdater.Instance().ShowAutoUpdateDialog();
                AutoUpdater.Instance().ShowDownloadDialog();
            }
            else
            {
                AutoUpdater.Instance().ShowDownloadDialog();
            }
        }

        /// <summary>
        /// Launches the settings form
        /// </summary> 
        public void Settings(object sender, RibbonControlEventArgs e)
        {
            SettingsForm settings = new SettingsForm();
            settings.ShowDialog();
        }

    }
}
