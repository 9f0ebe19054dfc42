using System;
using System.Windows;
using CefSharp;
using CefSharp.Wpf;
using JalvoRio.WCFContracts;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// A borderless window that shows a web app (the remote control, or an app the component opens)
    /// in a BrowserStack, and appears at Location when PositionAndShow is called.
    /// </summary>
    public class AppWindow
    {
        protected readonly Window window = new Window
        {
            WindowStyle = WindowStyle.None,
            ResizeMode = ResizeMode.NoResize,
            ShowInTaskbar = false
        };

        public AppWindow()
        {
            WebControl = new BrowserStack();
            window.Content = WebControl;
        }

        public RECT Location { get; set; }

        /// <summary>An incognito app keeps its cookies and cache apart from the other pages.</summary>
        public bool Incognito { get; set; }

        public BrowserStack WebControl { get; private set; }

        /// <summary>Loads the app's page at the given size, without showing the window.</summary>
        public void SetupApp(string url, string title, RECT coords, IRequestHandler handler)
        {
            window.Title = title;
            window.Width = coords.Width;
            window.Height = coords.Height;
            Open(url, handler);
        }

        public void PositionAndShow()
        {
            window.Left = Location.X;
            window.Top = Location.Y;
            window.Width = Location.Width;
            window.Height = Location.Height;
            window.Show();
        }

        /// <summary>Closes the window, from any thread.</summary>
        public void Close()
        {
            window.Dispatcher.Invoke(new Action(window.Close));
        }

        protected BrowserStackModel Open(string url, IRequestHandler handler)
        {
            BrowserStackModel model = new BrowserStackModel { Handler = handler, Window = this };
            WebControl.DataContext = model;
            model.AtIndex(model.ChangeTab(url));
            if (Incognito)
            {
                ((ChromiumWebBrowser)model.Current).RequestContext = new RequestContext();
            }
            return model;
        }
    }
}
