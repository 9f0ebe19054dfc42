/*
 * Keeps an ordered list of browser tab views and tracks which one is current, raising
 * PropertyChanged when the current view changes so bound WPF controls can follow it. Tabs are
 * appended by AddTab, AddTabs or ChangeTab, each building its view through createMainView, either
 * by cloning the prototype given to the constructor or by constructing a MainView with Window and
 * Handler. AtIndex, Next and Previous move the current position, while ChangeAt reads a tab
 * without moving it. tabsCache maps a url to its tab index, and only ChangeTab fills it.
 * CleanUpAll empties both collections and resets the position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CefSharp;
using CefSharp.Wpf;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;


namespace JalvoRio.AwesomiumContainer
{
    public class BrowserStackModel : INotifyPropertyChanged
    {
        #region data

        private IMainView mainProto;

        /// <summary>
        /// Holds IMainView instances in tab order; a position in it is the tab index returned by
        /// the add methods.
        /// </summary>
        private ArrayList stack;

        private IMainView _currentView;

        public IMainView CurrentView
        {
            get { return _currentView; }
            set { _currentView = value; NotifyPropertyChanged("CurrentView"); }
        }

        public string Version
        {
            get
            {
                return Cef.CefSharpVersion;
            }
        }

        public IWpfWebBrowser Current
        {
            get
            {
                if (CurrentView != null)
                {
                    return CurrentView.WebView;
                }
                return null;
            }
        }

        /// <summary>
        /// -1 means no tab is current; AtIndex and CleanUpAll keep it in step with CurrentView.
        /// </summary>
        private int indexOfCurrent = -1;

        /// <summary>
        /// No method here removes a single tab, so a stored index stays valid until CleanUpAll
        /// clears both collections together.
        /// </summary>
        private Dictionary<string, int> tabsCache = new Dictionary<string, int>();

        /// <summary>
        /// Passed to every MainView built when no prototype is set, so set it and Window before
        /// adding tabs.
        /// </summary>
        public IRequestHandler Handler { get; set; }

        public AppWindow Window { get; set; }

        #endregion

        #region constructors

        public BrowserStackModel()
        {
            stack = new ArrayList();
        }

        public BrowserStackModel(IMainView mainProto)
        {
            stack = new ArrayList();
            this.mainProto = mainProto;
        }

        #endregion
        #region methods

        public IWpfWebBrowser AtIndex(int index)
        {
            if (index < stack.Count && index > -1)
            {
                // Skips the reassignment when the index is already current, so PropertyChanged
                // fires only on a real switch; the null check covers the first call and the state
                // after CleanUpAll.
                if (CurrentView == null || index != indexOfCurrent)
                {
                    indexOfCurrent = index;
                    CurrentView = (IMainView)stack[indexOfCurrent];

                }
                return Current;
            }
            // An out-of-range index returns null and leaves the current tab unchanged.
            return null;
        }

        public IWpfWebBrowser ChangeAt(int index)
        {
            if (index < stack.Count && index > -1)
            {
                return ((IMainView)stack[index]).WebView;
            }
            return null;
        }


        public int AtUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return -1;
            }
            if (tabsCache.ContainsKey(url))
            {
                return tabsCache[url];
            }
            return -1;
        }

        public void Next()
        {
            // At the last tab this does nothing; from -1 with a non-empty stack it selects tab 0.
            if (indexOfCurrent < this.stack.Count - 1)
            {
                this.AtIndex(indexOfCurrent + 1);
            }
        }

        public void Previous()
        {
            // At tab 0, or with nothing selected, this does nothing.
            if (this.indexOfCurrent > 0)
            {
                this.AtIndex(this.indexOfCurrent - 1);
            }
        }

        public int AddTab(string url)
        {

            if (String.IsNullOrEmpty(url))
            {
                return -1;
            }
            // Not recorded in tabsCache, so AtUrl and ChangeTab will not find this tab by its url.
            stack.Add(createMainView(url));

            return stack.Count - 1;
        }

        public int ChangeTab(string url)
        {
            
            if (String.IsNullOrEmpty(url))
            {
                return -1;
            }

            // Example: on an empty model ChangeTab("a") appends a tab and returns 0; a second
            // ChangeTab("a") returns 0 without adding another.
            if (tabsCache.ContainsKey(url))
            {
                return AtUrl(url);
            
            }
            stack.Add(createMainView(url));
            tabsCache.Add(url, stack.Count - 1);
            return stack.Count -1;
        }

        public int AddTabs(int numberOfTabs)
        {
            if (numberOfTabs < 0)
            {
                return -1;
            }
            for (int i = 0; i < numberOfTabs; i++)
            {
                stack.Add(createMainView("about:blank"));
            }
            // Returns the last index, e.g. 2 after adding 3 tabs to an empty model; adding 0 tabs
            // to an empty model also returns -1.
            return stack.Count - 1;
        }

        public void CleanUpAll()
        {
            stack.Clear();
            tabsCache.Clear();
            indexOfCurrent = -1;
            CurrentView = null;
        }

        public int Count
        {
            get
            {
                return stack.Count;
            }
        }
        #endregion

        #region Notify

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region Helpers
        private object createMainView(string url)
        {
            IMainView view = null;
            // A prototype takes precedence over building a new MainView.
            if (mainProto != null)
            {
                view = mainProto.Clone(url);
            }
            else
            {
                view = createWpfMainView(url);
            }
            if (view == null)
            {
                throw new ArgumentNullException("Failed to create a Browser Tab");
            }
            return view;
        }

        /// <summary>
        /// Builds the WPF view in a method of its own, so that the prototype path above never
        /// compiles a reference to WPF (a runtime without WPF can still use the model).
        /// </summary>
        private IMainView createWpfMainView(string url)
        {
            return new MainView(Window, Handler)
            {
                DataContext = new MainViewModel(url)
            };
        }
        #endregion

    } // END BrowserStackModel
}
