// Stand-in for CefSharp, the Chromium embedding library, which can't be had here. No browser
// engine runs: Cef takes its settings and keeps an in-memory cookie store so that the container's
// code runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace CefSharp
{
    public enum LogSeverity
    {
        Default,
        Verbose,
        Info,
        Warning,
        Error,
        Disable = 99
    }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class CefSettings
    {
        public CefSettings()
        {
            CefCommandLineArgs = new Dictionary<string, string>();
            CefCustomSchemes = new List<CefCustomScheme>();
        }

        public string BrowserSubprocessPath { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string LogFile { get; set; }
        public string UserAgent { get; set; }
        public string CachePath { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; private set; }
        public IList<CefCustomScheme> CefCustomSchemes { get; private set; }

        public void RegisterScheme(CefCustomScheme scheme)
        {
            CefCustomSchemes.Add(scheme);
        }
    }

    public static class Cef
    {
        private static CookieManager cookieManager;

        /// <summary>
        /// These give fixed text, unlike CefSharp, which reports the versions of the libraries it
        /// was built with.
        /// </summary>
        public static string CefSharpVersion { get { return "stand-in"; } }
        public static string CefVersion { get { return "stand-in"; } }
        public static string ChromiumVersion { get { return "stand-in"; } }

        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
            {
                return false;
            }
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            if (cookieManager == null)
            {
                cookieManager = new CookieManager();
            }
            return cookieManager;
        }

        private class CookieManager : ICookieManager
        {
            private readonly List<Cookie> cookies = new List<Cookie>();

            /// <summary>
            /// The path is ignored and true is returned, and cookies are kept only in memory.
            /// CefSharp moves its cookie store to the given path.
            /// </summary>
            public bool SetStoragePath(string path, bool persistSessionCookies)
            {
                return true;
            }

            public Task<bool> SetCookieAsync(string url, Cookie cookie)
            {
                if (string.IsNullOrEmpty(cookie.Domain))
                {
                    cookie.Domain = new Uri(url).Host;
                }
                lock (cookies)
                {
                    cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain);
                    cookies.Add(cookie);
                }
                return Task.FromResult(true);
            }

            /// <summary>
            /// The stub visits synchronously on the caller's thread and calls Dispose before
            /// returning. CefSharp instead visits on its own IO thread after this call has
            /// returned.
            /// </summary>
            public bool VisitAllCookies(ICookieVisitor visitor)
            {
                Cookie[] all;
                lock (cookies)
                {
                    all = cookies.ToArray();
                }
                for (int i = 0; i < all.Length; i++)
                {
                    bool delete = false;
                    // deleteCookie is ignored here, so a visitor that sets it deletes nothing. In
                    // CefSharp, setting it deletes the visited cookie.
                    if (!visitor.Visit(all[i], i, all.Length, ref delete))
                    {
                        break;
                    }
                }
                visitor.Dispose();
                return true;
            }
        }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }
    }

    public interface ICookieManager
    {
        bool SetStoragePath(string path, bool persistSessionCookies);
        Task<bool> SetCookieAsync(string url, Cookie cookie);
        bool VisitAllCookies(ICookieVisitor visitor);
    }

    /// <summary>Visits the cookies one by one; Dispose is called when the visit ends.</summary>
    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface IWebBrowser
    {
        string Address { get; }
        IRequestHandler RequestHandler { get; set; }
        void Load(string url);
        void ExecuteScriptAsync(string script);
        void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames);
    }

    public interface IRequestHandler
    {
        bool GetAuthCredentials(IWebBrowser browserControl, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface ISchemeHandlerResponse
    {
        Stream ResponseStream { get; set; }
        string MimeType { get; set; }
    }

    public delegate void OnRequestCompletedHandler();

    public interface ISchemeHandler
    {
        bool ProcessRequestAsync(IRequest request, ISchemeHandlerResponse response, OnRequestCompletedHandler requestCompletedCallback);
    }

    public interface ISchemeHandlerFactory
    {
        ISchemeHandler Create();
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(string failedUrl, int errorCode, string errorText)
        {
            FailedUrl = failedUrl;
            ErrorCode = errorCode;
            ErrorText = errorText;
        }

        public string FailedUrl { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorText { get; private set; }
    }

    /// <summary>A browser's own cookie and cache store, apart from the global one.</summary>
    public class RequestContext
    {
    }
}
