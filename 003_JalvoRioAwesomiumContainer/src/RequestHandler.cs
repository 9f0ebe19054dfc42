using CefSharp;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Answers the proxy's request for credentials with the user's name and password.
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public bool GetAuthCredentials(IWebBrowser browserControl, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password)
        {
            if (!isProxy)
            {
                return false;
            }
            username = Username;
            password = Password;
            return true;
        }
    }
}
