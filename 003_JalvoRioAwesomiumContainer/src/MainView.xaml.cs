/*
 * Hosts one Chromium browser as a tab view: Init loads the XAML, installs a request handler and
 * exposes .NET objects to page script as "webApp" and, inside a WCF call, "presentation".
 */
using System.Windows.Controls;
using System.Windows.Threading;
using System.ServiceModel;
using CefSharp;
using CefSharp.Wpf;
using JalvoRio.WCFContracts;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl, IMainView
    {
        #region Initialization
        /// <summary>
        /// Here Window and Handler are still null, so Init falls back to a default RequestHandler
        /// and hands WebAppAPI a null window.
        /// </summary>
        public MainView()
        {
            Init();
        }

        public MainView(AppWindow window, IRequestHandler handler)
        {
            Window = window;
            Handler = handler;
            Init();
        }

        private void Init()
        {
            // Must run first, since it creates webView, which the following lines configure.
            InitializeComponent();
            webView.RequestHandler = Handler ?? new RequestHandler();
            if (OperationContext.Current != null &&
                OperationContext.Current.Channel != null)
            {
                // The current channel is cast to IPluginServer to reach the calling plugin server.
                webView.RegisterJsObject("presentation", new PresentationAPI((IPluginServer)OperationContext.Current.Channel), true);
            }
            webView.RegisterJsObject("webApp", new WebAppAPI(Window), true);
        }
        #endregion

        public IWpfWebBrowser WebView
        {
            get { return webView; }
            // Any value that is not a ChromiumWebBrowser throws InvalidCastException.
            set { webView = (ChromiumWebBrowser)value; }
        }

        public IMainView Clone(object data)
        {
            return null;
        }
        
        public IRequestHandler Handler { get; set; }

        public AppWindow Window { get; set; }

    } //end MainView
}
