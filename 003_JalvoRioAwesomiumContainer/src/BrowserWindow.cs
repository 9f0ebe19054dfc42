/*
 * Shows one poll page in a topmost, borderless window owned by the slide show window. The window
 * is placed at the poll's bounds, or off screen when the poll is loaded ahead. SlideshowHwnd must
 * be set before SetupPoll, which makes that handle the window's owner. BrowserManager must be set
 * before the page raises events. A load failure is reported through OnError and then replaced by
 * the error scheme's page. Destroy cleans up the stack's browsers and closes the window.
 */
using System;
using System.Windows.Interop;
using CefSharp;
using CefSharp.Wpf;
using JalvoRio.WCFContracts;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// A poll: a borderless window over the slide show window at the poll's bounds. A page that fails
    /// to load raises OnError and is replaced by the error page; the page's events go to the
    /// BrowserManager.
    /// </summary>
    public class BrowserWindow : AppWindow, IBrowserWindow
    {
        /// <summary>
        /// Left and top are set to this value, far outside any screen, so the window can be shown
        /// and its page can load without being seen.
        /// </summary>
        private const int OffScreen = -32000;

        private string embedId;

        public BrowserWindow()
        {
            window.Topmost = true;
        }

        public event EventHandler<ErrorEventArgs> OnError;

        public int SlideshowHwnd { get; set; }

        internal BrowserManager BrowserManager { get; set; }

        private BrowserStackModel Model
        {
            get { return (BrowserStackModel)WebControl.DataContext; }
        }

        public void SetupPoll(string url, RECT coords, string embedId, bool show, IRequestHandler handler)
        {
            this.embedId = embedId;
            Location = coords;
            // An owned window always stays above its owner and is hidden when the owner is
            // minimised.
            new WindowInteropHelper(window).Owner = new IntPtr(SlideshowHwnd);
            ChromiumWebBrowser browser = (ChromiumWebBrowser)Open(url, handler).Current;
            browser.LoadError += Browser_LoadError;
            // The page reaches PageEvents as browserWindow. Because the last argument asks for
            // camel-case names, the page calls it as handleBrowserEvent.
            browser.RegisterJsObject("browserWindow", new PageEvents(this), true);
            if (!show)
            {
                // Polls cached ahead load off screen.
                OffScreenHide();
            }
        }

        public void Navigate(string url)
        {
            Model.Current.Load(url);
        }

        public void ExecuteJavaScript(string rawJavaScript)
        {
            Model.Current.ExecuteScriptAsync(rawJavaScript);
        }

        public void OffScreenHide()
        {
            window.Left = OffScreen;
            window.Top = OffScreen;
            window.Show();
        }

        public void Destroy()
        {
            Model.CleanUpAll();
            Close();
        }

        private void Browser_LoadError(object sender, LoadErrorEventArgs e)
        {
            if (OnError != null)
            {
                OnError(this, new ErrorEventArgs { url = e.FailedUrl, errorCode = e.ErrorCode, embedId = embedId });
            }
            // Without this check, a failing error page would navigate to itself again and loop.
            if (!e.FailedUrl.StartsWith(ErrorSchemeHandlerFactory.SchemeName + ":"))
            {
                // Queued on the window's dispatcher because LoadError may be raised off the UI
                // thread, which owns the browser.
                window.Dispatcher.BeginInvoke((Action)(() => Navigate(ErrorSchemeHandlerFactory.SchemeName + "://error/")));
            }
        }

        /// <summary>Given to the poll's page as "browserWindow".</summary>
        public class PageEvents
        {
            private readonly BrowserWindow window;

            public PageEvents(BrowserWindow window)
            {
                this.window = window;
            }

            public void HandleBrowserEvent(int key)
            {
                // Page calls can arrive off the WPF UI thread. The call to BrowserManager is
                // therefore queued on the window's dispatcher, and the page's call returns without
                // waiting for it.
                window.window.Dispatcher.BeginInvoke((Action)(() => window.BrowserManager.HandleBrowserEvent(key)));
            }
        }
    }
}
