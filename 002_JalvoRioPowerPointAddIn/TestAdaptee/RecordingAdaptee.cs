/*
 * Test component loaded by the shim. It counts its constructions and appends one line per call to
 * a static list, formatting the arguments into that line. RibbonXml returns whatever static text a
 * test has set. As a MarshalByRefObject it can be called across application domains.
 */
using System;
using System.Collections.Generic;
using JalvoRio.Interface;

namespace JalvoRio.PowerPointAdaptee
{
    /// <summary>
    /// The tests' feature component: records each call the add-in hands on to it.
    /// </summary>
    public class RecordingAdaptee : MarshalByRefObject, IAdaptee
    {
        /// <summary>
        /// Static so tests can read calls made on whichever instance the shim created; the fixture
        /// clears it before each test.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();
        public static int Created;
        public static string Xml = "";

        public RecordingAdaptee()
        {
            // Counts every construction, including recomposes and reloads after an update.
            Created++;
        }

        public void Setup(IntPtr addIn, IntPtr ribbonFactory, IntPtr[] tabs, IntPtr[] groups, IntPtr[] controls)
        {
            // Only the array lengths are recorded.
            Calls.Add(string.Format("Setup {0} {1} {2}", tabs.Length, groups.Length, controls.Length));
        }

        public void SetProxy(string host, int port, string username, string password)
        {
            Calls.Add(string.Format("SetProxy {0} {1} {2} {3}", host, port, username, password));
        }

        public void Startup(IntPtr application) { Calls.Add("Startup"); }
        public void Shutdown() { Calls.Add("Shutdown"); }
        public void SlideSelectionChanged(IntPtr slideRange) { Calls.Add("SlideSelectionChanged"); }
        public void Save(IntPtr presentation) { Calls.Add("Save"); }
        public void Begin(IntPtr window) { Calls.Add("Begin"); }
        public void End(IntPtr window, bool preserveCache) { Calls.Add("End " + preserveCache); }
        public void Next(IntPtr window) { Calls.Add("Next"); }
        /// <summary>
        /// Records the caller's type name, such as Ribbon or the test class.
        /// </summary>
        public void FireLoginStateChanged(object ribbon) { Calls.Add("FireLoginStateChanged " + ribbon.GetType().Name); }
        public string RibbonXml() { return Xml; }
        public void Polls() { Calls.Add("Polls"); }
        public void Paste() { Calls.Add("Paste"); }
        public void Login() { Calls.Add("Login"); }
        public void Logout() { Calls.Add("Logout"); }
        public void About(bool hideAutoUpdate) { Calls.Add("About " + hideAutoUpdate); }
    }
}
