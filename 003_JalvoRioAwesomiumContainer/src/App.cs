using System;
using System.ServiceModel;
using System.Windows;
using JalvoRio.WCFContracts;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// The program: serves BrowserManager as IBrowserContainer on a named pipe, for the add-in's
    /// component, until BrowserManager.Shutdown ends the application.
    /// </summary>
    public class App : Application
    {
        public const string Address = "net.pipe://localhost/JalvoRio";
        public const string Endpoint = "BrowserContainer";

        private ServiceHost host;

        [STAThread]
        public static void Main()
        {
            App app = new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            app.Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Opened on the UI thread, so the service's calls run on it too.
            host = new ServiceHost(new BrowserManager(), new Uri(Address));
            host.AddServiceEndpoint(typeof(IBrowserContainer), new NetNamedPipeBinding(), Endpoint);
            host.Open();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            host.Close();
            base.OnExit(e);
        }
    }
}
