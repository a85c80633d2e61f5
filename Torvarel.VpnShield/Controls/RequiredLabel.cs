/*
 * Shows a red asterisk next to a form field, with a tool tip that the owning dialog sets through
 * SetHint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// The mark of a required field; its tool tip tells what the field needs.
    /// </summary>
    public class RequiredLabel : Label
    {
        /// <summary>
        /// The label owns this tool tip and releases it in Dispose.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();

        public RequiredLabel()
        {
            Text = "*";
            ForeColor = Color.DarkRed;
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public ToolTipIcon ToolTipIcon
        {
            get { return _toolTip.ToolTipIcon; }
            set { _toolTip.ToolTipIcon = value; }
        }

        public void SetHint(string title, string text)
        {
            _toolTip.ToolTipTitle = title;
            // The text is attached to this label alone; calling SetHint again replaces both the
            // title and the text.
            _toolTip.SetToolTip(this, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
