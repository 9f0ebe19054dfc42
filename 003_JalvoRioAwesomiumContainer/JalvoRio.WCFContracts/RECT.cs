using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace JalvoRio.WCFContracts
{
    /// <summary>
    /// A window's bounds on screen: where a poll or an app window is shown.
    /// </summary>
    [DataContract]
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        [DataMember] public int X;
        [DataMember] public int Y;
        [DataMember] public int Width;
        [DataMember] public int Height;
    }
}
