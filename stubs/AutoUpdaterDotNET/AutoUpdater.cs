// Stand-in for the AutoUpdaterDotNET updater. Its update server can't be had, so this plain
// stand-in only traces what it was asked to do; the host (or a test) announces updates through
// the Raise methods.
using System;
using System.Diagnostics;

namespace AutoUpdaterDotNET
{
    public class AutoUpdater
    {
        private static AutoUpdater instance;

        public static AutoUpdater Instance()
        {
            if (instance == null)
            {
                instance = new AutoUpdater();
            }
            return instance;
        }

        /// <summary>An update was found: the user may install it.</summary>
        public event EventHandler UpdateAvailable;
        /// <summary>An update was downloaded and can be installed.</summary>
        public event EventHandler UpdateReady;
        /// <summary>The installed assemblies were replaced.</summary>
        public event EventHandler AssembliesReplaced;

        public void Start(string appcastUrl)
        {
            Trace.TraceInformation("AutoUpdater: asked to check {0} for updates", appcastUrl);
        }

        public void ShowAutoUpdateDialog()
        {
            Trace.TraceInformation("AutoUpdater: asked to show the auto-update dialog");
        }

        public void ShowDownloadDialog()
        {
            Trace.TraceInformation("AutoUpdater: asked to show the download dialog");
        }

        public static void AutoStartUpdate()
        {
            Trace.TraceInformation("AutoUpdater: asked to start the update");
        }

        public void RaiseUpdateAvailable()
        {
            if (UpdateAvailable != null) UpdateAvailable(this, EventArgs.Empty);
        }

        public void RaiseUpdateReady()
        {
            if (UpdateReady != null) UpdateReady(this, EventArgs.Empty);
        }

        public void RaiseAssembliesReplaced()
        {
            if (AssembliesReplaced != null) AssembliesReplaced(this, EventArgs.Empty);
        }
    }
}
