using System.Drawing;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Draws a one-pixel border over a control after it has painted itself. The control passes
    /// every message it has handled to DrawBorder.
    /// </summary>
    class BorderDrawer
    {
        private const int WM_PAINT = 0x000F;
        private const int WM_NCPAINT = 0x0085;

        private Color _borderColor = Color.Black;

        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
            }
        }

        /// <summary>
        /// Only paint messages draw; the rectangle ends at width-1 and height-1 because
        /// DrawRectangle covers one pixel beyond its size.
        /// </summary>
        public void DrawBorder(ref Message m, int width, int height)
        {
            if (m.Msg == WM_PAINT || m.Msg == WM_NCPAINT)
            {
                using (Graphics g = Graphics.FromHwnd(m.HWnd))
                using (Pen pen = new Pen(_borderColor))
                {
                    g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                }
            }
        }
    }
}
