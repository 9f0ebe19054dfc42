namespace JalvoRio.AwesomiumContainer {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using CefSharp;
    using Microsoft.VisualBasic.Devices;

    using JalvoRio.ErrorHandler;
    using JalvoRio.WCFContracts;

    [ServiceBehavior(
         ConcurrencyMode         = ConcurrencyMode.Multiple,
         InstanceContextMode     = InstanceContextMode.Single)]
    class BrowserManager : IBrowserContainer {
        private List<PESlide> slides;
        private const int ForwardCacheCount = 2;
        private const int BackCacheCount = 2;
        private const int BrowserPoolSize = 0;
        private int slideShowHwnd = -3;
        private bool checkPollLoginOnNextSlide = true;
        private int currentSlideIndex = -1;
        private CookieInfo cookieInfo;
        private IPluginServer callbackProxy;

        private List<IBrowserWindow> browserPool = new List<IBrowserWindow>();
        private Dictionary<PESlide, List<IBrowserWindow>> browserMap = new Dictionary<PESlide, List<IBrowserWindow>>();
        private List<IBrowserWindow> currentOnscreen;

        private string proxy;

        private RequestHandler cefEvents = new RequestHandler();
        private ModalHelper modalHelper = new ModalHelper();
        private AppWindow controller;

        private AppWindow appContainer;

        public BrowserManager() { }

        public void Ping() { }

        public void Startup(string username, string password, string officeVersion) {
            callbackProxy           = (IPluginServer)OperationContext.Current.Channel;
            cefEvents.Username      = username;
            cefEvents.Password      = password;

            StartCefSharp(proxy, officeVersion);
            SetupPool();
        }

        public void Shutdown() {
            try {
                Trace.TraceInformation("Shutdown");
                DestroyAll();
                StopCefSharp();
                System.Windows.Application.Current.Shutdown();
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        public void BeginSlideShow(List<PESlide> slides, int slideShowHwnd, int hint, string remoteControlUrl, bool debug) {
            try {
                Trace.TraceInformation("BeginSlideShow");
                this.slideShowHwnd      = slideShowHwnd;
                checkPollLoginOnNextSlide = true;
                this.slides             = slides;
                currentSlideIndex       = -1;
                CreateRemoteControl(remoteControlUrl, debug);
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        public void EndSlideShow(bool preserveCache) {
            Trace.TraceInformation(string.Format("EndSlideShow preserve cache: {0}", preserveCache));
            try {
                CheckAndNotifyUserLoggedIn();
                if (!preserveCache) {
                    DestroyAll();
                } else {
                    HideAll();
                }
                CheckAndNotifyUserLoggedIn();
                currentSlideIndex =  -1;
                modalHelper.ResetModalHelper();
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }

        }

        public void SetProxy(string proxy) {
            Trace.TraceInformation("SetProxy");
            this.proxy = proxy;
        }

        public void ShowPolls(int index) {
            Trace.TraceInformation(string.Format("ShowPolls index = {0}", index));
            try {
                if (currentSlideIndex > -1) {
                    Hide(slides[currentSlideIndex]);
                }
                currentSlideIndex = index;
                CheckAndNotifyUserLoggedIn();
                if (slides == null || slides.Count == 0) { return; }
                CreateBrowsersForSlide(slides[index], true);
                SetupCache(index);
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        public void Login(CookieInfo info) {
            SetCookie(info);
            ReloadViews();
            RefreshRemoteControl();
        }

        public void Logout() {
            try {
                if (cookieInfo != null) {
                    cookieInfo.Value    = "";
                    cookieInfo.IsPluginLoggedIn = false;
                    ReloadViews();
                }
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        public bool CheckIfUserLoggedInFromPoll() {
            List<KeyValuePair<string, Cookie>> allCookies   = ParseCookies(Properties.Settings.Default.bririria_url);
            return FindCookie(Properties.Settings.Default.session_token_name, allCookies);
        }

        public void HideAll() {
            Trace.TraceInformation("HideAll");
            try {
                foreach (var key in browserMap.Keys) {
                    var browsers            = browserMap[key];
                    if (browsers != null) {
                        foreach (var browser in browsers) {
                            browser.OffScreenHide();
                        }
                        modalHelper.Stop();
                    }
                }
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        public void Hide(PESlide slide) {
            try {
                if (browserMap.ContainsKey(slide)) {
                    Trace.TraceInformation("Hide previous active");
                    List<IBrowserWindow> browsers   = browserMap[slide];
                    if (browsers != null) {
                        foreach (var browser in browsers) {
                            browser.OffScreenHide();
                        }
                    }
                }
            } catch (System.Exception e) {
                PEExceptionHandler.HandleUnexpectedException(e, null);
                Trace.TraceError(e.ToString());
            }
        }

        internal void HandleBrowserEvent(int key) {
            // Need to dispatch back to the presenter display app to let it know that we've
            // received a message from the dom.
            try {
                Trace.TraceInformation("HandleBrowserEvent for key: " + key);
                if (callbackProxy != null) {
                    if (key == 25 && currentSlideIndex == slides.Count - 1) {
                        CheckAndNotifyUserLoggedIn();
                        Trace.TraceInformation("Hiding all the polls at the end of slideshow");
                        HideAll();
                    }
                    callbackProxy.HandleBrowserEvent(key);
                }
            } catch (System.Exception e) {
                Trace.TraceError(e.ToString());
                PEExceptionHandler.HandleUnexpectedException(e, null);
            }
        }

        private void ReloadViews() {
            BrowserStackModel model;
            foreach (KeyValuePair<PESlide, List<IBrowserWindow>> pair in browserMap) {
                foreach (var window in pair.Value) {
                    if (currentOnscreen == null || !currentOnscreen.Contains(window)) {
                        model                = (BrowserStackModel)window.WebControl.DataContext;
                        if (window.WebControl != null && model.CurrentView != null) {
                            model.Current.ReloadCommand.Execute(null);
                        }
                    }
                }
            }
        }

        private void CheckAndNotifyUserLoggedIn() {
            var wasLoggedIn                 = false;
            List<KeyValuePair<string, Cookie>> allCookies = null;
            if (checkPollLoginOnNextSlide) {
                if (cookieInfo == null) {
                    return;
                }
                allCookies                  = ParseCookies(cookieInfo.Domain);
                var cookie                  = GetCookie(cookieInfo.Name, new Uri(cookieInfo.Domain).Host, allCookies);
                if (cookie == null) {
                    return;
                }
                wasLoggedIn                 = !string.IsNullOrEmpty(cookie.Value) && !cookieInfo.IsPluginLoggedIn;
            }
            if (wasLoggedIn) {
                checkPollLoginOnNextSlide   = false;
                var cb               = callbackProxy;
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() => {
                    var cname               = cookieInfo != null ? cookieInfo.Name : null;
                    if (string.IsNullOrEmpty(cname)) {
                        return;
                    }
                    var aCookie             = GetCookie(cookieInfo.Name, new Uri(cookieInfo.Domain).Host, allCookies);
                    if (aCookie == null) {
                        return;
                    }
                    if (cb != null) {
                        cb.NotifyLoginFromPoll(aCookie.Value);
                    }
                }), DispatcherPriority.Normal);
                cookieInfo.IsPluginLoggedIn = true;
                ReloadViews();
                RefreshRemoteControl();
            }
        }

        private string GetSessionCookieValue(string cookies) {
            List<KeyValuePair<string, Cookie>> store    = ParseCookies(cookies);
            var result                      = string.Empty;
            foreach (var pair in store) {
                if (pair.Key == cookieInfo.Name && !string.IsNullOrEmpty(pair.Value.Value)) {
                    result                  = pair.Value.Value;
                }
            }
            return result;
        }

        /// Mainly called at the start of the slideshow. If the user has a session in the plugin (as cookie) then
        /// we want to make sure that it is used on the website.
        public void SessionValueFromKey(CookieInfo info) {
            List<KeyValuePair<string, Cookie>> allCookies   = ParseCookies(info.Domain);
            var cb = callbackProxy;
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() => {
                if (string.IsNullOrEmpty(info.Name)) {
                    return;
                }
                var aCookie                 = GetCookie(info.Name, new Uri(info.Domain).Host, allCookies);
                if (aCookie == null) {
                    return;
                }
                if (cb != null) {
                    cb.NotifyLoginFromPoll(aCookie.Value);
                }
                ReloadViews();
            }), DispatcherPriority.Normal);
        }

        public static List<KeyValuePair<string, Cookie>> ParseCookies(string url) {
            // Creating a new cookie store each time we call ParseCookies to avoid issues with manual calls.
            // Blocking the thread until we have all the cookies available.
            var cookieStore             = new CookieStore();
            var cookieManager           = Cef.GetGlobalCookieManager();
            if (cookieManager.VisitAllCookies(cookieStore)) {
                cookieStore.sync.WaitOne();
                Trace.TraceInformation("Got cookies");
            }
            return cookieStore.AllCookies;
        }

        private bool FindCookie(string key, IEnumerable<KeyValuePair<string, Cookie>> store) {
            foreach (var pair in store) {
                if (pair.Key == key && !string.IsNullOrEmpty(pair.Value.Value)) {
                    return true;
                }
            }
            return false;
        }

        private Cookie GetCookie(string key, string domain, IEnumerable<KeyValuePair<string, Cookie>> store) {
            foreach (var pair in store) {
                if (pair.Key == key && pair.Value.Domain == domain) {
                    return pair.Value;
                }
            }
            return null;
        }

        private void SetCookie(CookieInfo info) {
            cookieInfo                      = info;
            var cookieManager               = Cef.GetGlobalCookieManager();
            if (cookieManager.SetStoragePath("", false)) {
                cookieManager.SetCookieAsync(cookieInfo.Domain, new Cookie {
                    Name                    = cookieInfo.Name,
                    Value                   = cookieInfo.Value,
                    Domain                  = "",
                    Path                    = "/",
                    Secure                  = false,
                    HttpOnly                = true,
                    Expires                 = System.DateTime.Now.AddHours(1)
                });
            }
        }

        private void SetupPool() {
            Trace.TraceInformation("Setup Pool");
            while (browserPool.Count < BrowserPoolSize) {
                Trace.TraceInformation("Adding browser window");
                IBrowserWindow window       = new BrowserWindow {
                    SlideshowHwnd           = slideShowHwnd,
                    BrowserManager          = this
                };
                window.OnError             += new EventHandler<ErrorEventArgs>(HandleError);
                browserPool.Add(window);
            }
            Trace.TraceInformation("Finished Setting up Pool");
        }

        private void SetupSession() {
        }

        private void SetupCache(int index) {
            CacheBrowsers(index);
            CleanupCache(index);
        }

        private void CacheBrowsers(int index) {
            if (slides == null) { return; }
            var iterations              = ForwardCacheCount;
            int cacheIndex              = index + 1;
            var shouldDelete            = true;
            while (iterations-- > 0) {
                if (cacheIndex >= slides.Count) { break; }
                var slide               = slides[cacheIndex++];
                foreach (var poll in slide.Polls) {
                    if (poll is PEWebsite && !((PEWebsite)poll).Cache) {
                        Trace.TraceInformation("Don't cache - " + cacheIndex);
                        shouldDelete    = false;
                    }
                }
                if (shouldDelete) {
                    Trace.TraceInformation("Creating forward browser cache - " + cacheIndex);
                    CreateBrowsersForSlide(slide, false);
                }
                shouldDelete            = true;
            }
            iterations                  = BackCacheCount;
            cacheIndex                  = index - 1;
            shouldDelete                = true;
            while (iterations-- > 0) {
                if (cacheIndex < 0) { break; }
                var slide               = slides[cacheIndex--];
                foreach (var poll in slide.Polls) {
                    if (poll is PEWebsite && !((PEWebsite)poll).Cache) {
                        Trace.TraceInformation("Don't cache - " + cacheIndex);
                        shouldDelete    = false;
                    }
                }
                if (shouldDelete) {
                    Trace.TraceInformation("Creating backward browser cache - " + cacheIndex);
                    CreateBrowsersForSlide(slide, false);
                }
                shouldDelete            = true;
            }
        }

        private void CleanupCache(int index) {
            Trace.TraceInformation("Cleanup Cache index - " + index);
            if (slides == null) { return; }
            var destroyList             = new List<PESlide>();
            int i;
            for (i = index + 1; i < slides.Count; i++) {
                foreach (var poll in slides[i].Polls) {
                    if (poll is PEWebsite) {
                        destroyList.Add(slides[i]);
                    }
                }
                if (i > index + ForwardCacheCount) {
                    destroyList.Add(slides[i]);
                }
            }
            for (i = index - 1; i >= 0; i--) {
                foreach (var poll in slides[i].Polls) {
                    if (poll is PEWebsite) {
                        destroyList.Add(slides[i]);
                    }
                }
                var backCacheStart      = index - BackCacheCount;
                if (i < backCacheStart) {
                    destroyList.Add(slides[i]);
                }
            }
            foreach (var slide in destroyList) {
                DestroyForSlide(slide, true);
            }
        }

        private void DestroyForSlide(PESlide info, bool saveForLaterUse) {
            List<IBrowserWindow> browsers   = null;
            if (browserMap.TryGetValue(info, out browsers)) {
                if (browsers != null) {
                    foreach (var browser in browsers) {
                        if (saveForLaterUse) {
                            if (browserPool.Count < BrowserPoolSize) {
                                browser.OffScreenHide();
                                browserPool.Add(browser);
                            } else {
                                browser.Destroy();
                            }
                            continue;
                        }
                        Trace.TraceInformation("Attempting destroy");
                        browser.Destroy();
                    }
                }
                browserMap.Remove(info);
            }
        }

        private void DestroyAll() {
            try {
                Trace.TraceInformation("DestroyAll");
                foreach (var pair in browserMap) {
                    foreach (var browser in pair.Value) {
                        browser.Destroy();
                    }
                }
                browserPool.ForEach((b) => {
                    b.Destroy();
                });
                browserPool         = new List<IBrowserWindow>();
                slides              = new List<PESlide>();
                browserMap          = new Dictionary<PESlide, List<IBrowserWindow>>();
            } catch (System.Exception e) {
                Trace.TraceError(e.ToString());
                PEExceptionHandler.HandleUnexpectedException(e, null);
            }
        }

        private void CreateBrowsersForSlide(PESlide slide, bool show) {
            if (slides == null || slides.Count == 0) { return; }
            List<IBrowserWindow> browsers = browserMap.ContainsKey(slide) ? browserMap[slide] : new List<IBrowserWindow>();
            if (browsers.Count == 0) {
                browserMap[slide] = browsers;
                if (slide.Polls != null) {
                    foreach (PEPoll pePoll in slide.Polls) {
                        Trace.TraceInformation("Getting browser from pool");
                        IBrowserWindow window = CheckPool();
                        if (window == null) {
                            Trace.TraceInformation("Creating new browser");
                            window      = new BrowserWindow {
                                Location        = pePoll.Bounds,
                                SlideshowHwnd   = slideShowHwnd,
                                BrowserManager  = this
                            };
                            window.OnError  += new EventHandler<ErrorEventArgs>(HandleError);
                        }
                        window.SetupPoll(pePoll.Url, pePoll.Bounds, pePoll.EmbedId, show, cefEvents);
                        browsers.Add(window);
                    }
                }
            }

            if (show) {
                currentOnscreen           = browsers;
                foreach (IBrowserWindow browser in browsers) {
                    browser.PositionAndShow();
                }
                modalHelper.Start();
            }

        }
        private IBrowserWindow CheckPool() {
          if (browserPool.Count > 0) {
            var result = browserPool.ElementAt(0);
            browserPool.RemoveAt(0);
            return result;
          }
          return null;
        }

        // Create detailed user agent string that is easy to parse e.g. from Webtrends.
        private string generateUserAgent(string officeVersion) {
          var result = "";
          try {
            var osName        = "";
            var os            = new ComputerInfo();
            osName            = os.OSFullName;
            var sp            = System.Environment.OSVersion.VersionString;
            int index         = sp.IndexOf("Service Pack", StringComparison.CurrentCultureIgnoreCase);
            index             = index >= 0 ? index : sp.Length;
            osName           += sp.Substring(index);
            osName            = String.Format("{0} {1}", osName, System.Environment.OSVersion.Version.ToString());
            result            = String.Format("BririRiaPresenter/{0} Office/{1} ({2}) CefSharp/{3} Cef/{4} Chromium/{5}",
                  System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                  officeVersion,
                  osName,
                  Cef.CefSharpVersion,
                  Cef.CefVersion,
                  Cef.ChromiumVersion);
          } catch (Exception) {}
          return result;
        }

        private void StartCefSharp(string proxy, string officeVersion) {
            Trace.TraceInformation("Starting CefSharp with proxy {0}", proxy);
            this.proxy          = proxy;
            var settings        = new CefSettings {
                BrowserSubprocessPath = "CefSharp.BrowserSubprocess.exe",
                LogSeverity = LogSeverity.Error,
                LogFile = Path.GetTempPath() + @"BririRiaBrowserCore.log",
                UserAgent = generateUserAgent(officeVersion),
                CachePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\LiveSlides\\cache\\",
                CefCommandLineArgs = {
                    {"enable-media-stream", "1"}
                }
            };
            if (!string.IsNullOrEmpty(proxy)) {
                settings.CefCommandLineArgs.Add("proxy-server", proxy);
            }
            settings.RegisterScheme(new CefCustomScheme {
                SchemeName              = ErrorSchemeHandlerFactory.SchemeName,
                SchemeHandlerFactory    = new ErrorSchemeHandlerFactory()
            });
#if DEBUG
            settings.RemoteDebuggingPort = 8088;
#endif
            if (!Cef.Initialize(settings)) {
                Trace.TraceInformation("Problem Initializing CefSharp");
            }
        }

        private void StopCefSharp() {
            if (Cef.IsInitialized) {
                Trace.TraceInformation("Shutting down Cefsharp");
                Cef.Shutdown();
            }
        }

        public void HandleError(object e, ErrorEventArgs args) {
            callbackProxy.HandleBrowserError(args.url, args.errorCode, args.embedId);
        }

        // Create the remote control window and load the remote control html.
        // If had already been created then refresh it.
        private void CreateRemoteControl(string remoteControlUrl, bool debug) {
            Trace.TraceInformation("Creating the remote control app " + remoteControlUrl);
            if (controller == null) {
                if (debug) {
                    Trace.TraceInformation("Debugging remote control");
                    controller = new AppWindow {
                        Location    = new RECT {
                            Height  = 400,
                            Width   = 400,
                            X       = 0,
                            Y       = 0
                        }
                    };
                    controller.SetupApp(remoteControlUrl, "Presentation Debug", new RECT { Height = 400, Width = 400, X = 0, Y = 0 }, cefEvents);
                    controller.PositionAndShow();
                } else {
                    controller = new AppWindow {
                        Location    = new RECT {
                            Height  = 0,
                            Width   = 0,
                            X       = 0,
                            Y       = 0
                        },
                        Incognito   = true
                    };
                    controller.SetupApp(remoteControlUrl, "Presentation Remote", new RECT { Height = 0, Width = 0, X = 0, Y = 0 }, cefEvents);
                }
            } else {
                RefreshRemoteControl();
            }
        }

        private void RefreshRemoteControl() {
            if (controller != null) {
                var model                       = (BrowserStackModel)controller.WebControl.DataContext;
                model.Current.ReloadCommand.Execute(null);
            }
        }

        public void CreateWebApp(string url, string title, int width, int height, int x, int y, bool incognito) {
                CloseWebApp();

                // Define new app container
                appContainer = new AppWindow {
                    Incognito = incognito,
                    Location = new RECT {
                        Height = 0,
                        Width  = 0,
                        X      = 0,
                        Y      = 0
                    }
                };

                // Load url and title into the app container, but don't show it yet
                appContainer.SetupApp(url, title, new RECT { Height = height, Width = width, X = x, Y = y }, cefEvents);
        }

        public void ShowWebApp(int width, int height, int x, int y) {
                // Move app container to the specified location
                appContainer.Location = new RECT {
                    Height = height,
                    Width = width,
                    X = x,
                    Y = y
                };
                appContainer.PositionAndShow();
        }

        public void CloseWebApp() {
            if (appContainer != null) {
                appContainer.Close();
            }
        }
    }
}
