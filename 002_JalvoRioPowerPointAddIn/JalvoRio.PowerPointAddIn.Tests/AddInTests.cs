/*
 * Drives the add-in through the fixture's Start and checks startup with and without a component.
 * It covers finding the install folder from the registry or from the example host's argument,
 * PowerPoint events and ribbon clicks reaching RecordingAdaptee, and the tab label per host
 * version. Update tests cover asking about auto-update, putting an update off during a slide show,
 * and restoring the ribbon once replaced assemblies bring a new component. Others cover proxy
 * settings saved from the settings form and shutdown unloading the component's domain. Update
 * timing is driven by calling the private CheckUpdateStatus directly, one call per timer tick.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using AutoUpdaterDotNET;
using JalvoRio.PowerPointAdaptee;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace JalvoRio.PowerPointAddIn.Tests
{
    public class AddInTests : AddInFixture
    {
        /// <summary>
        /// Fetched on every use rather than stored, so the assertions read whatever ribbon Globals
        /// holds at that moment.
        /// </summary>
        static Ribbon Ribbon
        {
            get { return Globals.Ribbons.Ribbon; }
        }

        [Fact]
        public void StartsWithoutAComponentAndKeepsTheRibbon()
        {
            ThisAddIn addIn = Start();
            // With an empty registry no install path is found: the failure is traced, no adapter
            // is set, and the ribbon still loads and takes a click, with the default label and the
            // update group hidden.
            Assert.Contains("Could not find installation path", TraceText);
            Assert.Null(addIn.Adapter);
            Ribbon.RaiseLoad();
            Ribbon.mypolls.PerformClick();
            Assert.Equal("JalvoRio", Ribbon.peTab.Label);
            Assert.False(Ribbon.groupUpdate.Visible);
        }

        [Fact]
        public void TheExampleHostStartsTheAddInAndItsPathArgumentWinsOverTheRegistry()
        {
            // The registry names a user folder, but the /bririria_path argument given to the
            // example host must win.
            UserKey().SetValue("InstallDir", "/user/dir");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalvoRio.PowerPointAddIn.Example.exe");
            // Runs the example host under mono, writes its commands to stdin and reads stdout once
            // stdin is closed.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" /bririria_path=/argument/dir")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write("load\nclick login\nbegin\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                // Waits up to 60 seconds for the host to exit after its quit command.
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("Install Path:/argument/dir", output);
                Assert.Contains("Ribbon loaded: tab \"JalvoRio\"", output);
                Assert.Contains("Clicked login: label \"Log In\"", output);
                Assert.Contains("Raised SlideShowBegin", output);
                Assert.Contains("Add-in shut down", output);
            }
        }

        [Fact]
        public void BothLoadersFindTheInstallFolderInTheRegistry()
        {
            ThisAddIn addIn = new ThisAddIn(new Microsoft.Office.Tools.Factory(), null);
            // Built without running its constructor, so only its private findAdaptee is exercised.
            Adapter adapter = (Adapter)FormatterServices.GetUninitializedObject(typeof(Adapter));
            Func<string> thisAddInFinds = () =>
            {
                // Cleared before each lookup so every check sees only that lookup's output.
                Traced.Clear();
                // Mono lacks Evidence.AddHostEvidence, which LoadAdapter calls once a path is found.
                try { addIn.FindAdapter(); } catch (MissingMethodException) { }
                return TraceText;
            };
            Func<string> adapterFinds = () => (string)Call(adapter, "findAdaptee");

            Assert.Contains("Could not find installation path", thisAddInFinds());
            Assert.Null(addIn.Adapter);
            // With no registry value both lookups fail: the add-in traces it and the adapter
            // returns an empty string.
            Assert.Equal("", adapterFinds());

            UserKey().SetValue("InstallDir", "/user/dir");
            // An empty machine value counts as absent, so the user value is used.
            MachineKey().SetValue("InstallDir", "");
            Assert.Contains("Install Path:/user/dir", thisAddInFinds());
            Assert.Equal("/user/dir", adapterFinds());

            // A non-empty machine value takes priority over the user value.
            MachineKey().SetValue("InstallDir", "/machine/dir");
            Assert.Contains("Install Path:/machine/dir", thisAddInFinds());
            Assert.Equal("/machine/dir", adapterFinds());
        }

        [Fact]
        public void PowerPointEventsReachTheComponent()
        {
            ThisAddIn addIn = Start(LoadedShim());
            // Startup hands on 1 tab, 3 groups and 26 controls, the empty proxy settings with port
            // 0, then Startup.
            Assert.Equal(new[] { "Setup 1 3 26", "SetProxy  0  ", "Startup" }, RecordingAdaptee.Calls);
            RecordingAdaptee.Calls.Clear();

            PowerPoint.Presentation presentation = new PowerPoint.Presentation();
            PowerPoint.SlideShowWindow window = new PowerPoint.SlideShowWindow();
            Application.RaiseSlideSelectionChanged(new PowerPoint.SlideRange());
            // The before-save event hands Save on and returns false.
            Assert.False(Application.RaisePresentationBeforeSave(presentation));
            Application.RaiseSlideShowBegin(window);
            // The private presenting flag is set between SlideShowBegin and SlideShowEnd; the
            // component receives End with False.
            Assert.True((bool)Private(addIn, "presenting"));
            Application.RaiseSlideShowNextSlide(window);
            Application.RaiseSlideShowEnd(presentation);
            Assert.False((bool)Private(addIn, "presenting"));
            Assert.Equal(new[] { "SlideSelectionChanged", "Save", "Begin", "Next", "End False" }, RecordingAdaptee.Calls);
        }

        [Fact]
        public void RibbonButtonsReachTheComponent()
        {
            Start(LoadedShim());
            RecordingAdaptee.Calls.Clear();
            Ribbon.RaiseLoad();
            Ribbon.mypolls.PerformClick();
            Ribbon.login.PerformClick();
            Ribbon.logout.PerformClick();
            Ribbon.aboutButton.PerformClick();
            // Loading the ribbon passes the ribbon itself to FireLoginStateChanged; About is
            // handed false here.
            Assert.Equal(new[] { "FireLoginStateChanged Ribbon", "Polls", "Login", "Logout", "About False" }, RecordingAdaptee.Calls);

            RibbonButton extra = Ribbon.extraButtons[0];
            // The handler throws; after SetupProxyEvents the click's exception is traced as an
            // error with the TargetInvocationException message instead of escaping the click.
            extra.Click += (sender, e) => { throw new InvalidOperationException("component failed"); };
            Ribbon.SetupProxyEvents();
            extra.PerformClick();
            Assert.Contains("Error: 0 : Exception has been thrown by the target of an invocation", TraceText);
        }

        [Fact]
        public void TheTabLabelIsUpperCasedOnlyForOffice15()
        {
            // 15.0 gives an upper-case tab label and 16.0 the label as written; each Start is
            // followed by its own ribbon load.
            Start(version: "15.0");
            Ribbon.RaiseLoad();
            Assert.Equal("JALVORIO", Ribbon.peTab.Label);
            Start(version: "16.0");
            Ribbon.RaiseLoad();
            Assert.Equal("JalvoRio", Ribbon.peTab.Label);
        }

        [Fact]
        public void TheUpdateButtonAsksForAutoUpdateOnceAndShowsTheDownload()
        {
            Start(LoadedShim());
            // Makes sure the user key exists before the click.
            UserKey();
            // First click: asks about auto-update, stores AutoUpdate 1, shows the download,
            // disables the button labelled Updating and shuts the component down.
            Ribbon.buttonUpdate.PerformClick();
            Assert.Equal(1, UserKey().GetValue("AutoUpdate"));
            Assert.Contains("asked to show the auto-update dialog", TraceText);
            Assert.Contains("asked to show the download dialog", TraceText);
            Assert.False(Ribbon.buttonUpdate.Enabled);
            Assert.Equal("Updating", Ribbon.buttonUpdate.Label);
            Assert.Contains("Shutdown", RecordingAdaptee.Calls);

            Traced.Clear();
            // Second click: AutoUpdate is already set, so only the download dialog is asked for.
            Ribbon.buttonUpdate.PerformClick();
            Assert.DoesNotContain("auto-update dialog", TraceText);
            Assert.Contains("asked to show the download dialog", TraceText);
        }

        [Fact]
        public void AnUpdateWaitsForTheSlideShowAndStartsOnceThenTheReloadedComponentRestoresTheRibbon()
        {
            // Removing DisableUpdate and setting AutoUpdate lets the add-in check for updates at
            // start.
            MachineKey().DeleteValue("DisableUpdate");
            UserKey().SetValue("AutoUpdate", 1);
            ThisAddIn addIn = Start(LoadedShim());
            Assert.Contains("asked to check", TraceText);
            // Calls the private timer handler directly as one tick.
            Action tick = () => Call(addIn, "CheckUpdateStatus", (object)null);

            // An update that becomes ready during a slide show is put off on each tick, with the
            // traced wait growing from 2 to 4 minutes.
            AutoUpdater.Instance().RaiseUpdateReady();
            Application.RaiseSlideShowBegin(new PowerPoint.SlideShowWindow());
            tick();
            Assert.Contains("Trying to update in 2mins", TraceText);
            tick();
            Assert.Contains("Trying to update in 4mins", TraceText);
            Application.RaiseSlideShowEnd(new PowerPoint.Presentation());
            // The first tick after the show ends still doesn't start the update.
            tick();
            Assert.DoesNotContain("asked to start the update", TraceText);
            // The next tick shows the update group labelled Updating and shuts the component down.
            tick();
            Assert.True(Ribbon.groupUpdate.Visible);
            Assert.Equal("Updating", Ribbon.buttonUpdate.Label);
            Assert.Contains("Shutdown", RecordingAdaptee.Calls);
            // Forty more ticks must not start the update a second time.
            for (int i = 0; i < 40; i++) tick();
            Assert.Single(TraceText.Split('\n'), l => l.Contains("asked to start the update"));

            int created = RecordingAdaptee.Created;
            RecordingAdaptee.Calls.Clear();
            // Replaced assemblies make the add-in create a new component; once its Startup is
            // recorded, polled for up to 10 seconds, the update group is hidden and the button
            // restored.
            AutoUpdater.Instance().RaiseAssembliesReplaced();
            Assert.Equal(created + 1, RecordingAdaptee.Created);
            SpinWait.SpinUntil(() => RecordingAdaptee.Calls.Contains("Startup"), 10000);
            Assert.False(Ribbon.groupUpdate.Visible);
            Assert.True(Ribbon.buttonUpdate.Enabled);
            Assert.Equal("Update", Ribbon.buttonUpdate.Label);
        }

        [Fact]
        public void AnUpdatePutOffByALongSlideShowStillStartsAfterIt()
        {
            MachineKey().DeleteValue("DisableUpdate");
            UserKey().SetValue("AutoUpdate", 1);
            ThisAddIn addIn = Start(LoadedShim());
            Action tick = () => Call(addIn, "CheckUpdateStatus", (object)null);

            AutoUpdater.Instance().RaiseUpdateReady();
            Application.RaiseSlideShowBegin(new PowerPoint.SlideShowWindow());
            // Sixty ticks during the show, then max_update_interval ticks after it, still end with
            // the update started, however far the wait has grown.
            for (int i = 0; i < 60; i++) tick();
            Application.RaiseSlideShowEnd(new PowerPoint.Presentation());
            for (int i = 0; i < Properties.Settings.Default.max_update_interval; i++) tick();
            Assert.Contains("asked to start the update", TraceText);
        }

        [Fact]
        public void AnUpdateIsShownWhenFoundAndStartsOnlyWhenReadyAndAllowed()
        {
            MachineKey().DeleteValue("DisableUpdate");
            UserKey().SetValue("AutoUpdate", 1);
            ThisAddIn addIn = Start(LoadedShim());
            // UpdateAvailable alone shows the update group.
            AutoUpdater.Instance().RaiseUpdateAvailable();
            Assert.True(Ribbon.groupUpdate.Visible);
            Ribbon.groupUpdate.Visible = false;
            Call(addIn, "CheckUpdateStatus", (object)null);

            // Without AutoUpdate a ready update is not started and the group stays hidden.
            UserKey().DeleteValue("AutoUpdate");
            addIn = Start(LoadedShim());
            AutoUpdater.Instance().RaiseUpdateReady();
            Call(addIn, "CheckUpdateStatus", (object)null);
            Assert.DoesNotContain("asked to start the update", TraceText);
            Assert.False(Ribbon.groupUpdate.Visible);

            UserKey().SetValue("AutoUpdate", 1);
            // With AutoUpdate restored and no component loaded, a ready update still starts.
            addIn = Start();
            AutoUpdater.Instance().RaiseUpdateReady();
            Call(addIn, "CheckUpdateStatus", (object)null);
            Assert.Contains("asked to start the update", TraceText);
        }

        [Fact]
        public void TheNetworkSettingsAreSavedAndHandedToTheComponent()
        {
            // The settings persist, so Reset in finally returns them to their defaults for later
            // tests.
            Properties.Settings settings = Properties.Settings.Default;
            try
            {
                // Filling the form and clicking OK saves the proxy values; Reload reads them back
                // from storage to prove they were saved.
                using (SettingsForm form = new SettingsForm())
                {
                    form.Show();
                    form.hostBox.Text = "proxy.local";
                    form.portBox.Value = 3128;
                    form.requiresAuthenticationBox.Checked = true;
                    form.usernameBox.Text = "ann";
                    form.passwordBox.Text = "secret";
                    form.okButton.PerformClick();
                }
                settings.Reload();
                Assert.Equal("proxy.local", settings.proxy_host);
                Assert.Equal(3128, settings.proxy_port);
                Assert.True(settings.proxy_requires_authentication);
                Assert.Equal("ann", settings.proxy_username);
                Assert.Equal("secret", settings.proxy_password);

                Start(LoadedShim());
                // The next Start hands the saved proxy on to the component.
                Assert.Contains("SetProxy proxy.local 3128 ann secret", RecordingAdaptee.Calls);
            }
            finally
            {
                settings.Reset();
            }
        }

        [Fact]
        public void ShutdownStopsTheComponentAndUnloadsItsDomain()
        {
            ThisAddIn addIn = Start(LoadedShim());
            // A real domain is placed in the add-in's private domain field so shutdown has one to
            // unload.
            AppDomain domain = AppDomain.CreateDomain("Adapter_AppDomain");
            typeof(ThisAddIn).GetField("domain", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(addIn, domain);
            ((IEntryPoint)addIn).OnShutdown();
            Assert.Equal("Shutdown", RecordingAdaptee.Calls.Last());
            // Reading FriendlyName of an unloaded domain throws, which shows it was unloaded.
            Assert.Throws<AppDomainUnloadedException>(() => domain.FriendlyName);
        }
    }
}
