// Stand-in for CefSharp.Wpf's ChromiumWebBrowser, which can't be had here. It renders nothing: it
// keeps the address it is bound to or told to load, the objects registered for pages and the
// request handler, traces the scripts it is asked to run, and reloads by loading its address again.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CefSharp.Wpf
{
    public interface IWpfWebBrowser : IWebBrowser
    {
        ICommand ReloadCommand { get; }
    }

    public class ChromiumWebBrowser : Control, IWpfWebBrowser
    {
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, OnAddressChanged));

        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();

        public ChromiumWebBrowser()
        {
            ReloadCommand = new ReloadAddress(this);
        }

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public IRequestHandler RequestHandler { get; set; }
        public RequestContext RequestContext { get; set; }
        public ICommand ReloadCommand { get; private set; }

        /// <summary>Raised when a page fails to load.</summary>
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public void Load(string url)
        {
            Address = url;
        }

        public void ExecuteScriptAsync(string script)
        {
            Trace.TraceInformation("ChromiumWebBrowser: asked to run a script on {0}", Address);
        }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames)
        {
            jsObjects[name] = objectToBind;
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Trace.TraceInformation("ChromiumWebBrowser: asked to load {0}", e.NewValue);
        }

        private class ReloadAddress : ICommand
        {
            private readonly ChromiumWebBrowser browser;

            public ReloadAddress(ChromiumWebBrowser browser)
            {
                this.browser = browser;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                OnAddressChanged(browser, new DependencyPropertyChangedEventArgs(AddressProperty, browser.Address, browser.Address));
            }
        }
    }
}
