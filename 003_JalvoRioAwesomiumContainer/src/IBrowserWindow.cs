/*
 * Declares a browser window contract covering navigation, running script, off-screen hiding,
 * polled setup with coordinates and a request handler, teardown, and error events.
 */
using System;
using JalvoRio.WCFContracts;
using CefSharp;

namespace JalvoRio.AwesomiumContainer
{
    public interface IBrowserWindow
    {
        event EventHandler<ErrorEventArgs> OnError;

        BrowserStack WebControl { get; }
        void Navigate(string url);
        void ExecuteJavaScript(string rawJavaScript);
        void Destroy();
        void OffScreenHide();
        void SetupPoll(string url, RECT coords, string embedId, bool show, IRequestHandler handler);
        void PositionAndShow();
    }
}
