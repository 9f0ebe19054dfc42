/*
 * Base for the add-in tests, playing the host's part. Before each test it deletes the add-in's
 * registry keys, disables updates and resets the updater's private singleton. It also clears the
 * recorded component calls, installs a plain synchronization context, and registers itself as a
 * trace listener so traced output can be read as text. Dispose removes the listener and clears the
 * registry again. Start builds the add-in against an Application of a chosen version and runs the
 * three entry-point steps in order; Private and Call reach non-public members by reflection.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using AutoUpdaterDotNET;
using JalvoRio.Interface;
using JalvoRio.PowerPointAdaptee;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Win32;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalvoRio.PowerPointAddIn.Tests
{
    /// <summary>
    /// Does PowerPoint's part for each test: a clean JalvoRio registry (updates disabled unless a
    /// test allows them), a new updater, and the trace collected as text.
    /// </summary>
    public abstract class AddInFixture : TraceListener, IDisposable
    {
        /// <summary>
        /// Collected trace text; every read and write locks on it, since trace output can arrive
        /// from any thread.
        /// </summary>
        protected readonly StringBuilder Traced = new StringBuilder();
        /// <summary>
        /// Host application of the latest Start, through which tests raise PowerPoint events.
        /// </summary>
        protected PowerPoint.Application Application;

        protected AddInFixture()
        {
            // Cleared first so values left by an earlier test can't leak in.
            ClearRegistry();
            // Updates are disabled by default; the update tests delete this value to allow them.
            MachineKey().SetValue("DisableUpdate", 1);
            // Resets AutoUpdater's private static instance, so each test gets a new updater.
            typeof(AutoUpdater).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            RecordingAdaptee.Calls.Clear();
            // Gives the test thread a current synchronization context for code that posts to it.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Trace.Listeners.Add(this);
        }

        /// <summary>
        /// Hides TraceListener.Dispose; because the class lists IDisposable itself, xUnit's dispose
        /// after each test reaches this method.
        /// </summary>
        public new void Dispose()
        {
            Trace.Listeners.Remove(this);
            ClearRegistry();
        }

        public override void Write(string message)
        {
            lock (Traced) Traced.Append(message);
        }

        public override void WriteLine(string message)
        {
            lock (Traced) Traced.AppendLine(message);
        }

        protected string TraceText
        {
            get { lock (Traced) return Traced.ToString(); }
        }

        protected static RegistryKey UserKey()
        {
            // Both keys use the 32-bit registry view; CreateSubKey opens the key, creating it when
            // missing.
            return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32).CreateSubKey(@"Software\JalvoRio");
        }

        protected static RegistryKey MachineKey()
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(@"Software\JalvoRio");
        }

        private static void ClearRegistry()
        {
            // With false, DeleteSubKeyTree does not throw when the key is already absent.
            RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32).DeleteSubKeyTree(@"Software\JalvoRio", false);
            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(@"Software\JalvoRio", false);
        }

        protected static AdapterShim LoadedShim()
        {
            AdapterShim shim = new AdapterShim();
            // Loads the component from the test's own output folder.
            shim.LoadAssembly(AppDomain.CurrentDomain.BaseDirectory);
            return shim;
        }

        /// <summary>
        /// Creates the add-in and runs VSTO's start. A given shim stands for the component that
        /// LoadAdapter would load into its sandbox, which Mono can't create.
        /// </summary>
        protected ThisAddIn Start(AdapterShim shim = null, string version = "16.0")
        {
            // The version string lets a test choose which host version the add-in sees.
            Application = new PowerPoint.Application(version);
            ThisAddIn addIn = new ThisAddIn(new Factory(), new Services(Application));
            // The adapter is set before the entry-point calls, so startup sees the given shim, or
            // null.
            addIn.Adapter = shim;
            IEntryPoint entry = addIn;
            // Initialize, then data bindings, then FinishInitialization.
            entry.Initialize();
            entry.InitializeDataBindings();
            entry.FinishInitialization();
            return addIn;
        }

        protected static object Private(object target, string field)
        {
            // Reads a private instance field declared on the target's runtime type.
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private class Services : IServiceProvider
        {
            private readonly PowerPoint.Application application;

            public Services(PowerPoint.Application application)
            {
                this.application = application;
            }

            public object GetService(Type serviceType)
            {
                // Only the Application is served; any other service request gets null.
                return serviceType == typeof(PowerPoint.Application) ? application : null;
            }
        }
    }
}
