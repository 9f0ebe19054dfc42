using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JalvoRio.Interface
{
    /// <summary>
    /// Created inside the sandbox domain: loads the feature component from the install folder and
    /// hands on to it every call the add-in makes.
    /// </summary>
    public class AdapterShim : MarshalByRefObject
    {
        public const string AdapteeFileName = "JalvoRio.PowerPointAdaptee.dll";

        private string path;
        private IAdaptee adaptee;

        public bool hasAdaptee
        {
            get { return adaptee != null; }
        }

        /// <summary>The component's ribbon calls (My Polls, Paste, Log In, Log Out, About).</summary>
        public IAdaptee AdapteeRibbon
        {
            get { return adaptee; }
        }

        /// <summary>
        /// Loads the component from the folder and creates its IAdaptee class. Throws when the
        /// folder has no component.
        /// </summary>
        public void LoadAssembly(string path)
        {
            this.path = path;
            adaptee = null;
            Assembly assembly = Assembly.LoadFrom(Path.Combine(path, AdapteeFileName));
            Type type = assembly.GetExportedTypes().First(t => typeof(IAdaptee).IsAssignableFrom(t) && !t.IsAbstract);
            adaptee = (IAdaptee)Activator.CreateInstance(type);
            Trace.TraceInformation("Loaded " + type.FullName);
        }

        /// <summary>Loads the component again from the same folder, after an update.</summary>
        public void RecomposeAdaptee()
        {
            try
            {
                LoadAssembly(path);
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
            }
        }

        public void Setup(IntPtr addIn, IntPtr ribbonFactory, IntPtr[] tabs, IntPtr[] groups, IntPtr[] controls)
        {
            adaptee.Setup(addIn, ribbonFactory, tabs, groups, controls);
        }

        public void SetProxy(string host, int port, string username, string password)
        {
            adaptee.SetProxy(host, port, username, password);
        }

        public void Startup(IntPtr application)
        {
            adaptee.Startup(application);
        }

        public void Shutdown()
        {
            adaptee.Shutdown();
        }

        public void SlideSelectionChanged(IntPtr slideRange)
        {
            adaptee.SlideSelectionChanged(slideRange);
        }

        public void Save(IntPtr presentation)
        {
            adaptee.Save(presentation);
        }

        public void Begin(IntPtr window)
        {
            adaptee.Begin(window);
        }

        public void End(IntPtr window, bool preserveCache)
        {
            adaptee.End(window, preserveCache);
        }

        public void Next(IntPtr window)
        {
            adaptee.Next(window);
        }

        public void FireLoginStateChanged(object ribbon)
        {
            adaptee.FireLoginStateChanged(ribbon);
        }

        public string RibbonXml()
        {
            return adaptee.RibbonXml();
        }

        /// <summary>The add-in lives as long as PowerPoint, so the shim's lease never ends.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
