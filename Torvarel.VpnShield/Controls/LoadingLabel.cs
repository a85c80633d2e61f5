using System.Drawing;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// Shows the loading image and a text while a dialog waits for the server.
    /// </summary>
    public class LoadingLabel : Label
    {
        public LoadingLabel()
        {
            Image = Properties.Resources.ImgLoading;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Painted at once, since the caller blocks the UI thread right after.
        /// </summary>
        public void ShowProgress(string text)
        {
            Text = text;
            Visible = true;
            Refresh();
        }

        public void HideProgress()
        {
            Visible = false;
        }
    }
}
