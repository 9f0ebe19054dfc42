/*
 * Two ribbon click handlers. One reads the add-in's Adapter field and only traces the message of
 * any exception this raises. The other opens the settings form.
 */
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
        /// <summary>
        /// Launches the settings form
        /// </summary> 
        public void Settings(object sender, RibbonControlEventArgs e)
        {
            SettingsForm settings = new SettingsForm();
            // ShowDialog is modal, so this handler returns only after the settings form closes.
            settings.ShowDialog();
        }

    }
}
