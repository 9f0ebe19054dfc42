/*
 * Runs the add-in's lifetime. On startup it finds an install directory from the registry or the
 * command line, loads an AdapterShim into a separate AppDomain, and, if the adapter reports an
 * adaptee, hands it COM pointers to the application, the add-in and every ribbon tab, group and
 * control. PowerPoint events are passed to the adapter as IUnknown pointers that are released
 * after each call. If updates are allowed, updater events set updateReady, show the update group
 * and trigger a rebuild of the adapter. A timer callback polls that state and puts off the update
 * while a slideshow is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using JalvoRio.Interface;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Security.Policy;
using System.Timers;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using AutoUpdaterDotNET;
using System.Windows.Forms;

namespace JalvoRio.PowerPointAddIn
{
    partial class ThisAddIn
    {
        /// <summary>
        /// Created in LoadAdapter; ThisAddIn_Shutdown unloads it after shutting the adapter down,
        /// because unloading ends the proxy held in Adapter.
        /// </summary>
        private AppDomain domain;
        /// <summary>
        /// Written by the slideshow handlers on PowerPoint's thread and read by the timer callback
        /// on a thread-pool thread, hence volatile.
        /// </summary>
        private volatile bool presenting = false;
        /// <summary>
        /// A proxy to an object in the separate domain. It stays null when no install path is
        /// found, and may stay null when loading fails.
        /// </summary>
        internal AdapterShim Adapter;
        /// <summary>
        /// Holding the timer in a field keeps it reachable; an unreferenced System.Threading.Timer
        /// can be collected and stop firing.
        /// </summary>
        private System.Threading.Timer updateTimer;

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // ReloadBinaries posts the restart of the component through this context.
            asyncRestart = SynchronizationContext.Current;
            // The three try blocks are independent, so a failure to load the adapter does not stop
            // event wiring or the updater.
            try
            {
                FindAdapter();
                if (Adapter != null)
                {
                    // Runs only when an adapter proxy exists; CheckAdapterState itself reads
                    // Adapter without a null check.
                    CheckAdapterState();
                }
            }
            catch (Exception err)
            {
                Trace.TraceError("Failed to start the adapter");
                Trace.TraceError(err.Message);
            }

            try
            {
                this.Application.SlideSelectionChanged += Application_SlideSelectionChanged;
                this.Application.PresentationBeforeSave += Application_PresentationBeforeSave;
                this.Application.SlideShowBegin += Application_SlideShowBegin;
                this.Application.SlideShowEnd += Application_SlideShowEnd;
                this.Application.SlideShowNextSlide += Application_SlideShowNextSlide;
                this.Application.PresentationOpen += Application_PresentationOpen;
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }

            try
            {
                if (AllowUpdates())
                {
                    var updater = AutoUpdater.Instance();
                    updater.UpdateReady += UpdateReady;
                    updater.UpdateAvailable += ShowUpdateButton;
                    updater.AssembliesReplaced += ReloadBinaries;
                    updater.Start(global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.appcast_url);
                    // The setting is multiplied by 1000 because the timer takes milliseconds; a
                    // value of 60 gives 60000. The first tick comes one interval after start, then
                    // one every interval.
                    int interval = global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.update_interval * 1000;
                    updateTimer = new System.Threading.Timer(CheckUpdateStatus, null, interval, interval);
                }
            }
            catch (Exception err)
            {
                Trace.TraceError("Failed to start the updater");
                Trace.TraceError(err.Message);
            }
        }

        private void Application_SlideSelectionChanged(PowerPoint.SlideRange SlideRange)
        {
            try
            {
                // GetIUnknownForObject adds a COM reference, and Release balances it once the
                // adapter call returns.
                IntPtr slideRange = Marshal.GetIUnknownForObject(SlideRange);
                Adapter.SlideSelectionChanged(slideRange);
                Marshal.Release(slideRange);
                Trace.TraceInformation("Slide selection changed");
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            try
            {
                // The adapter is shut down before its domain is unloaded, and the trace is flushed
                // and closed last, so the unload message is still written.
                Adapter.Shutdown();
                Trace.TraceInformation("Unloading addin");
                AppDomain.Unload(domain);
                Trace.Flush();
                Trace.Close();
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }
        }

        private void Application_PresentationOpen(PowerPoint.Presentation Pres)
        {
            // Not being used at the moment
        }

        private void Application_PresentationBeforeSave(PowerPoint.Presentation Pres, ref bool Cancel)
        {
            try
            {
                // Cancel is never changed, so the save always goes ahead after the adapter has
                // seen the presentation.
                var pres = Marshal.GetIUnknownForObject(Pres);

                Adapter.Save(pres);
                Marshal.Release(pres);
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }
        }

        private void Application_SlideShowBegin(PowerPoint.SlideShowWindow wn)
        {
            try
            {
                // The flag is set before the adapter call, so the timer sees the slideshow even if
                // Begin throws.
                presenting = true;
                var window = Marshal.GetIUnknownForObject(wn);
                Adapter.Begin(window);
                Marshal.Release(window);
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }

        }

        private void Application_SlideShowEnd(PowerPoint.Presentation pres)
        {
            try
            {
                // Cleared first for the same reason. End receives the presentation pointer, not a
                // window, along with false.
                presenting = false;
                
                var window = Marshal.GetIUnknownForObject(pres);
                Adapter.End(window, false);
                Marshal.Release(window);
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }
        }

        private void Application_SlideShowNextSlide(PowerPoint.SlideShowWindow wn)
        {
            try
            {
                var window = Marshal.GetIUnknownForObject(wn);
                Adapter.Next(window);
                Marshal.Release(window);
            }
            catch (Exception err)
            {
                Trace.TraceError(err.Message);
            }
        }

        /// <summary>
        /// Autoupdate Logic
        /// </summary> 
        private Boolean CanAutoUpdate()
        {
            // Only an AutoUpdate value of exactly 1 under HKCU\Software\JalvoRio allows the
            // update. A missing value reads as -1, and a missing key or a failed read leaves 0, so
            // both give false.
            int updateSetting = 0;
            try
            {
                using (var updateCheck = Registry.CurrentUser.OpenSubKey(@"Software\JalvoRio", true))
                {
                    updateSetting = (int)updateCheck.GetValue("AutoUpdate", -1);
                }
            }catch(Exception e)
            {
                Trace.TraceError("Failed checking autoupdate registry key");
                Trace.TraceError(e.Message);
            }

            return updateSetting == 1;
            
        }
        /// <summary>
        /// nextCheck counts timer ticks modulo max_update_interval. A ready update is acted on only
        /// on a tick where it equals currentCheck.
        /// </summary>
        private int nextCheck = 1; //Set next to 1 so that we do not download an update on initialization
        private int currentCheck = 1;
        /// <summary>
        /// With max 60 and currentCheck 1, ticks match while nextCheck is 1. A presenting match
        /// doubles currentCheck to 2 as nextCheck moves to 2, so the next tick matches again. Then
        /// comes 4, which is two ticks later. Once doubling would reach 60, a match recurs only
        /// after a full cycle of 60 ticks.
        /// </summary>
        private void CheckUpdateStatus(object o)
        {
            int maxUpdateInterval = global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.max_update_interval;
            if (updateReady && CanAutoUpdate() && currentCheck == nextCheck)
            {
                
                // While presenting, currentCheck doubles, for example 1, 2, 4, 8, 16, as long as the
                // doubled value stays below the maximum, so nextCheck still comes round to it. That
                // is how long the update is put off.
                if (presenting)
                {
                    //We do not autoupdate while presenting 
                    if (currentCheck + currentCheck < maxUpdateInterval)
                        currentCheck += currentCheck;
                    Trace.TraceInformation("Trying to update in " + currentCheck + "mins");
                }
                else
                {

                    //Shutdown addin and run update
                    try
                    {
                        // Shows the update group and disables and relabels its button. Any failure
                        // is swallowed so the update still starts.
                        Globals.Ribbons.Ribbon.groupUpdate.Visible = true;
                        // ToArray()[0] throws when no item is named buttonUpdate; the empty catch
                        // absorbs that.
                        var btn = Globals.Ribbons.Ribbon.groupUpdate.Items.Where(x => x.Name == "buttonUpdate").ToArray()[0];
                        btn.Enabled = false;
                        ((RibbonButton)btn).Label = "Updating";
                    }catch(Exception){}

                    Trace.TraceInformation("Starting autoupdate");
                    // The adapter is shut down before AutoStartUpdate is called.
                    if (Adapter != null)
                        Adapter.Shutdown();
                    AutoUpdater.AutoStartUpdate();
                    // Cleared so later ticks do nothing until UpdateReady fires again.
                    updateReady = false;
                }

            }

            // Runs on every tick, matched or not. With max 60, nextCheck goes 1…59, 0, 1, so each
            // currentCheck between 1 and 59 comes round once every 60 ticks.
            nextCheck = (nextCheck + 1) % maxUpdateInterval;
        }

        /// <summary>
        /// Handler for the updater's UpdateAvailable event; only shows the update group.
        /// </summary>
        private void ShowUpdateButton(object o, EventArgs a)
        {
            Globals.Ribbons.Ribbon.groupUpdate.Visible = true;
        }
        /// <summary>
        /// Set by the updater's event and read by the timer thread, hence volatile.
        /// </summary>
        private volatile Boolean updateReady = false;
        private void UpdateReady(object o, EventArgs e)
        {
            Trace.TraceInformation("Ready to update");
                updateReady = true;
        }
        /// <summary>
        /// BririRia Binary loading/unloading and setup
        /// </summary>
        static string debugPathFlag = @"/bririria_path=";

        // This event is called when the add-in assemblies are recomposed.
        // We want to check if the binaries are now found after the recompose.
        private void ReloadBinaries(object o, System.EventArgs a)
        {
            // Handler for AssembliesReplaced. It rebuilds the adaptee inside the adapter's domain,
            // then queues the state check.
            Trace.TraceInformation("Reload assembly directory");

            //Whenever we update assets, this method gets called. So let's setup the binaries again.
            Adapter.RecomposeAdaptee();
            // Post is asynchronous: CheckAdapterState runs later, on the context captured at
            // startup, rather than on the updater's thread.
            asyncRestart.Post((object oArg) => { CheckAdapterState(); }, EventArgs.Empty);
        }

        private SynchronizationContext asyncRestart;
        public void CheckAdapterState() {
            // When no adaptee is present, nothing is set up and the update group keeps its current
            // state.
            if (Adapter.hasAdaptee)
            {
                SetupAdapter();
                //hide update button since the new binaries are in place, and updates are over
                try
                {
                    // Reverses what CheckUpdateStatus does to the group: hides it, re-enables the
                    // button and restores its label. Failures are ignored.
                    Globals.Ribbons.Ribbon.groupUpdate.Visible = false;
                    var btn = Globals.Ribbons.Ribbon.groupUpdate.Items.Where(x => x.Name == "buttonUpdate").ToArray()[0];
                    btn.Enabled = true;
                    ((RibbonButton)btn).Label = "Update";
                }
                catch (Exception) { }
                
            }
        }

        public void FindAdapter()
        {
            // Both hives are read through the 32-bit registry view. Order of lookup: HKCU
            // InstallDir, then a non-empty HKLM InstallDir, then a command-line override.
            var hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
            RegistryKey rk = hkcu.OpenSubKey(@"Software\JalvoRio", false);
            var path = "";
            // A missing InstallDir value makes path null; the IsNullOrEmpty check below treats
            // that like an empty string.
            if (rk != null)
            {
                //Get installation directory of the powerpoint adaptee
                path = (string)rk.GetValue("InstallDir");
                rk.Close();

            }
            //Check local machine too; it takes precedence when set
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey rkml = hklm.OpenSubKey(@"Software\JalvoRio", false);
            if (rkml != null)
            {
                string temp = (string)(rkml.GetValue("InstallDir"));
                rkml.Close();
                path = (!string.IsNullOrEmpty(temp)) ? temp : path;
            }

            ///
            /// Debugging ways: /bririria_path=
            ///
            for (int i = 0; i < Environment.GetCommandLineArgs().Length;i++) {
                if (Environment.GetCommandLineArgs()[i].StartsWith(debugPathFlag))
                {
                    // A command-line argument of the form /bririria_path=dir overrides both
                    // registry values. The first such argument wins, and only the text after the
                    // first '=' is used.
                    path = Environment.GetCommandLineArgs()[i].Split(new[] { '=' }, 2)[1];
                    break;
                }
            }

            // With no path, nothing is loaded and Adapter stays null, so Startup skips
            // CheckAdapterState.
            if (string.IsNullOrEmpty(path))
            {
                Trace.TraceError("Could not find installation path");
                return;
            }

            Trace.TraceInformation("Install Path:" + path);
            LoadAdapter(path);
        }
        private void LoadAdapter(string path)
        {
            //Load the adaptee binary
            AppDomainSetup domaininfo = new AppDomainSetup();
            // Shadow copying loads copies of the assemblies in path, so the files in that
            // directory are not locked while loaded.
            domaininfo.ShadowCopyFiles = "true";
            domaininfo.ShadowCopyDirectories = path;
            // The adaptee's .config file is expected directly inside the install directory.
            domaininfo.ConfigurationFile = path + @"\JalvoRio.PowerPointAdaptee.dll.config";
            domaininfo.ApplicationBase = path;

            Evidence adevidence = new Evidence();
            // The new domain gets the permission set that the standard sandbox assigns to the
            // MyComputer zone.
            adevidence.AddHostEvidence(new Zone(System.Security.SecurityZone.MyComputer));

            try
            {
                domain = AppDomain.CreateDomain("Adapter_AppDomain",null, domaininfo, System.Security.SecurityManager.GetStandardSandbox(adevidence));
                Trace.TraceInformation("Starting AppDomain {0}\nBase: {1}\n {2}\n", domain.FriendlyName, domain.BaseDirectory, domain.ToString());

                String name = typeof(AdapterShim).Assembly.FullName;
                String type = typeof(AdapterShim).FullName;

                // Creates the AdapterShim inside the new domain, identified by this assembly's
                // full name and the type's name, and keeps the returned proxy.
                Adapter = (AdapterShim)domain.CreateInstanceAndUnwrap(name, type);

                // If any step fails, the error is only traced; Adapter may stay null or hold a
                // shim whose assembly never loaded.
                Adapter.LoadAssembly(path);
            }catch(Exception e)
            {
                Trace.TraceError("Failed to find any adapters in the installation directory");
                Trace.TraceError(e.Message);
            }
            
        }
        /// <summary>
        /// Gathers IUnknown pointers in tab, group, control order and passes them as three flat
        /// arrays. Every reference taken here is released at the end, after Adapter.Startup
        /// returns.
        /// </summary>
        private void SetupAdapter()
        {
            Trace.TraceInformation("Startup adapter");

            IntPtr application = Marshal.GetIUnknownForObject(Globals.ThisAddIn.Application);
            IntPtr addIn = Marshal.GetIUnknownForObject(this);

            IntPtr ribbonFactory = IntPtr.Zero;

            List<IntPtr> tabs = new List<IntPtr>();
            List<IntPtr> groups = new List<IntPtr>();
            List<IntPtr> controls = new List<IntPtr>();


            ribbonFactory = Marshal.GetIUnknownForObject(Globals.Factory.GetRibbonFactory());

            foreach (RibbonTab tab in Globals.Ribbons.Ribbon.Tabs)
            {
                tabs.Add(Marshal.GetIUnknownForObject(tab));
                foreach (RibbonGroup group in tab.Groups)
                {
                    groups.Add(Marshal.GetIUnknownForObject(group));
                    foreach (RibbonControl control in group.Items)
                    {
                        controls.Add(Marshal.GetIUnknownForObject(control));
                    }
                }
            }

            // Order of calls: Setup with the ribbon pointers, then the ribbon's proxy events, then
            // the proxy settings, and Startup last with the application pointer.
            Adapter.Setup(addIn, ribbonFactory, tabs.ToArray(), groups.ToArray(), controls.ToArray());

            Globals.Ribbons.Ribbon.SetupProxyEvents();
            Adapter.SetProxy(global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.proxy_host,
                                global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.proxy_port,
                                global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.proxy_username,
                                global::JalvoRio.PowerPointAddIn.Properties.Settings.Default.proxy_password
                            );
            Adapter.Startup(application);

            foreach(IntPtr tab in tabs)
            {
                Marshal.Release(tab);
            }

            foreach (IntPtr group in groups)
            {
                Marshal.Release(group);
            }

            foreach (IntPtr control in controls)
            {
                Marshal.Release(control);
            }

            Marshal.Release(application);
            Marshal.Release(addIn);
            Marshal.Release(ribbonFactory);
        }

        /// <summary>
        /// Any nonzero DisableUpdate under the HKLM key turns updates off; for example, 1 gives
        /// false. A missing key or value allows updates.
        /// </summary>
        private bool AllowUpdates()
        {
            RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\JalvoRio", false);
            var disableUpdates = 0;
            
            if (rk != null)
                {
                    disableUpdates = (int)rk.GetValue("DisableUpdate", 0);
                    rk.Close();

                }
            return disableUpdates == 0;
        }
        #region VSTO generated code

        /// <summary>
        /// This should be an auto-generated method for VSTO3 projects, yet we manually added it since there is no design surface to edit
        /// the addin from
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization calls this before OnStartup, so these handlers are attached
            // before the Startup event is raised.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
