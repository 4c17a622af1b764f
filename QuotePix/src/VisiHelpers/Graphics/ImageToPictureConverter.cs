using System.Drawing;
using System.Windows.Forms;

namespace Jalteren.VisiHelpers.Graphics
{
    /// <summary>
    /// Turns an image into the OLE picture that command bar buttons take, through the framework's AxHost conversion.
    /// </summary>
    internal sealed class ImageToPictureConverter : AxHost
    {
        private ImageToPictureConverter() : base(string.Empty)
        {
        }

        internal static stdole.IPictureDisp Convert(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
