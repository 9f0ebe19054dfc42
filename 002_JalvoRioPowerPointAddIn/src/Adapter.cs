/*
 * Loads a second assembly set into its own AppDomain and hands callers a remote shim object for
 * it. The first read of Instance builds the single Adapter, and its constructor runs Load at once.
 * Load first adds a file trace listener, then resolves an install directory, then creates the
 * domain there and asks the shim inside it to load from that directory. Any failure during loading
 * is traced, and Remote is left unset. The domain handle is static and is only released when
 * UnLoad is called.
 */
namespace JalvoRio.PowerPointAddIn
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using System.Security.Policy;
    using Microsoft.Win32;
    using Microsoft.VisualBasic.Logging;
    using Microsoft.Office.Core;


    // Class to manage loading in the Adaptee Dynamically
    public class Adapter : Interface.IAdapter
    {
        // Singleton
        private static Adapter instance;

        /// <summary>
        /// Lazily created on first read, and that first read also runs the whole load sequence
        /// through the constructor.
        /// </summary>
        public static Adapter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Adapter();
                }
                return instance;
            }
        }

        // Adaptee bindings ------
        public Interface.AdapterShim Remote { get; set; }
        /// <summary>
        /// Kept so UnLoad can tear down the same domain that loadAdaptee created.
        /// </summary>
        private static AppDomain domain;
        // -----------------------

        // --------------
        // The name of the log files
        private static readonly String logName = "BririRiaMin";

        // Debug Flag for running from a location different from the installation directory
        private static readonly String debugPathFlag = @"/bririria_path=";

        // Installation directory key in the registry
        private static readonly String subKey = @"Software\JalvoRio";
        private static readonly String installDirKey = @"InstallDir";
        private static readonly String appDomainName = "Adaptee_AppDomain";
        // ---------------

        private Adapter()
        {
            // Loading happens during construction, so merely touching Instance is enough to create
            // the domain.
            this.Load();
        }

        private FileLogTraceListener tracer;
        private void initializeLogging()
        {
            // Appends to a log in the temp directory and flushes after each write. Messages are
            // dropped rather than throwing when the disk is full.
            this.tracer = new FileLogTraceListener(logName)
                {
                    DiskSpaceExhaustedBehavior = DiskSpaceExhaustedOption.DiscardMessages,
                    Append = true,
                    Location = LogFileLocation.TempDirectory,
                    BaseFileName = logName,
                    AutoFlush = true,
                    TraceOutputOptions = TraceOptions.DateTime


                };
            // Once added, Trace.TraceInformation and Trace.TraceError calls in this AppDomain also
            // go to this file, including those in the ribbon handlers.
            Trace.Listeners.Add(this.tracer);
        }

        #region Load Adaptee
        /// <summary>
        /// Resolves the path in increasing order of precedence. A user registry value is replaced
        /// by a non-empty machine value, and both are replaced by a command-line flag. For example,
        /// user value A, machine value B and argument /bririria_path=C:\x give C:\x. Returns ""
        /// when none of the three yields a path.
        /// </summary>
        private string findAdaptee()
        {

            // User install
            var installDir = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32).OpenSubKey(subKey, false);

            var path = "";

            if (installDir != null)
            {
                // GetValue gives null when the value is absent, so path may become null; the
                // IsNullOrEmpty check below treats that like empty.
                path = (string)installDir.GetValue(installDirKey);
                installDir.Close();
            }

            // System install
            installDir = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(subKey, false);
            if (installDir != null)
            {
                var tmp = (string)installDir.GetValue(installDirKey);
                installDir.Close();
                // The machine entry only wins when it holds text, so an empty machine value keeps
                // the user path.
                path = string.IsNullOrEmpty(tmp) ? path : tmp;
            }

            // Debug/No Install (if there is a path flag it will use that instead)
            var args = Environment.GetCommandLineArgs();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith(debugPathFlag))
                {
                    // Takes the text after the first '=', e.g. '/bririria_path=C:\dev\out' gives
                    // 'C:\dev\out'.
                    path = args[i].Split(new[] { '=' }, 2)[1];
                    // Only the first matching argument is used.
                    break;
                }
            }
            if (string.IsNullOrEmpty(path))
            {
                Trace.TraceError("Could not find installation path");
                return "";
            }
            Trace.TraceInformation("Install Path:" + path);
            return path;
        }


        private void loadAdaptee(string path, string configName)
        {
            try
            {
                // Shadow copying runs the domain from copies of the files in path, and the
                // domain's config file is read from path\configName.
                var domainSetup = new AppDomainSetup()
                {
                    ShadowCopyFiles = "true",
                    ShadowCopyDirectories = path,
                    ConfigurationFile = path + @"\" + configName,
                    ApplicationBase = path
                };


                var evidence = new Evidence();

                // Loadup
                evidence.AddHostEvidence(new Zone(SecurityZone.MyComputer));
                // The domain is given the standard sandbox permission set for the local computer
                // zone.
                domain = AppDomain.CreateDomain(appDomainName, null, domainSetup, SecurityManager.GetStandardSandbox(evidence));
                Trace.TraceInformation("Starting AppDomain {0}\nBase: {1}\n {2}\n", domain.FriendlyName, domain.BaseDirectory, domain.ToString());


                // Creates an AdapterShim inside the new domain and returns a handle to it, so
                // calls on Remote are carried out in that domain.
                Remote = (Interface.AdapterShim)domain.CreateInstanceAndUnwrap(
                    typeof(Interface.AdapterShim).Assembly.FullName,
                    typeof(Interface.AdapterShim).FullName);

                Remote.LoadAssembly(path);

            }
            catch (Exception e)
            {
                // Any exception, from domain creation through LoadAssembly, ends up here. Remote
                // then keeps its earlier value, which is null on the first load.
                Trace.TraceError("Failed to find any adapters in the installation directory");
                Trace.TraceError(e.Message);
            }
        }
        #endregion
        public void Load()
        {
            // Logging is set up before findAdaptee so its path messages reach the file.
            this.initializeLogging();
            var path = this.findAdaptee();
            loadAdaptee(path, "JalvoRio.PowerPointAdaptee.dll.config");
        }

        public void UnLoad()
        {
            if (domain != null)
                AppDomain.Unload(domain);
        }
    }
}
