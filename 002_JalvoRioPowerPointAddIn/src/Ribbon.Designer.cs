using Microsoft.Office.Tools.Ribbon;
using System.Diagnostics;

namespace JalvoRio.PowerPointAddIn
{
    partial class Ribbon : RibbonBase
    {
        /// <summary>
        /// The number of buttons the component may show: half in each group.
        /// </summary>
        internal const int EXTRABUTTON = 20;
    }

}
