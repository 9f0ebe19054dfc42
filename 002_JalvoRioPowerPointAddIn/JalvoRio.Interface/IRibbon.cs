using System;
using System.Drawing;

namespace JalvoRio.Interface
{
    /// <summary>
    /// The ribbon state the feature component sets and reads. Keys have the form '#id.property'.
    /// </summary>
    public interface IRibbon
    {
        void Set(string key, string val);
        void Set(string key, bool val);
        void Set(string key, Bitmap val);
        void Set(string key, Action action);
        void Get(string key, out string val);
        void Get(string key, out bool val);
        void Get(string key, out Bitmap image);
        void Get(string key, out Action action);
    }
}
