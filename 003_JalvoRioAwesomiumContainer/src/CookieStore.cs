using System.Collections.Generic;
using System.Threading;
using CefSharp;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Gathers the browser's cookies by name; sync is set when the visit ends.
    /// </summary>
    public class CookieStore : ICookieVisitor
    {
        public readonly List<KeyValuePair<string, Cookie>> AllCookies = new List<KeyValuePair<string, Cookie>>();

        public readonly ManualResetEvent sync = new ManualResetEvent(false);

        public bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            AllCookies.Add(new KeyValuePair<string, Cookie>(cookie.Name, cookie));
            return true;
        }

        /// <summary>Called when the visit ends, also when there was no cookie to visit.</summary>
        public void Dispose()
        {
            sync.Set();
        }
    }
}
