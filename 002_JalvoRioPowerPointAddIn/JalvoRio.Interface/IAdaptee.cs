using System;

namespace JalvoRio.Interface
{
    /// <summary>
    /// What the feature component (JalvoRio.PowerPointAdaptee.dll, installed separately)
    /// implements. Office objects cross the domain boundary as IUnknown pointers.
    /// </summary>
    public interface IAdaptee
    {
        void Setup(IntPtr addIn, IntPtr ribbonFactory, IntPtr[] tabs, IntPtr[] groups, IntPtr[] controls);
        void SetProxy(string host, int port, string username, string password);
        void Startup(IntPtr application);
        void Shutdown();
        void SlideSelectionChanged(IntPtr slideRange);
        void Save(IntPtr presentation);
        void Begin(IntPtr window);
        void End(IntPtr window, bool preserveCache);
        void Next(IntPtr window);
        void FireLoginStateChanged(object ribbon);
        string RibbonXml();

        void Polls();
        void Paste();
        void Login();
        void Logout();
        void About(bool hideAutoUpdate);
    }
}
