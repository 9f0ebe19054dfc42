using System;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// A page that failed to load: its address, the browser's error code and the poll's embed id.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public string url;
        public int errorCode;
        public string embedId;
    }
}
