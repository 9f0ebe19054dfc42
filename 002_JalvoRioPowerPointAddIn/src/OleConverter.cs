using System.Drawing;
using System.Windows.Forms;

namespace JalvoRio.PowerPointAddIn
{
    /// <summary>
    /// Turns an image into the OLE picture that the ribbon's getImage callback returns.
    /// </summary>
    internal class OleConverter : AxHost
    {
        private OleConverter() : base(null)
        {
        }

        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
