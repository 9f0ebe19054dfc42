/*
 * Declares a view holding a settable WPF browser and a data-taking Clone.
 */
using CefSharp.Wpf;

namespace JalvoRio.AwesomiumContainer
{
    public interface IMainView
    {
        IWpfWebBrowser WebView { get; set; }
        IMainView Clone(object data);
    }
}
