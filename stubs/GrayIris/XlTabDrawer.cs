// Stand-in for GrayIris.Utilities.UI.Controls.XlTabDrawer (third-party UI library that no registry serves).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GrayIris.Utilities.UI.Controls
{
    /// <summary>
    /// Draws tabs as slanted sheet tabs, the selected one in bold.
    /// </summary>
    public class XlTabDrawer : YaTabDrawer
    {
        public override void DrawTab(Graphics g, Rectangle bounds, string text, Font font, Color foreColor, bool selected)
        {
            // The sides slope inwards by a quarter of the height towards the top.
            int slope = bounds.Height / 4;
            Point[] outline = new Point[] {
                new Point(bounds.Left, bounds.Bottom),
                new Point(bounds.Left + slope, bounds.Top),
                new Point(bounds.Right - slope - 1, bounds.Top),
                new Point(bounds.Right - 1, bounds.Bottom) };
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillPolygon(selected ? _selectedBrush : _tabBrush, outline);
            g.DrawLines(_borderPen, outline);
            g.SmoothingMode = oldMode;
            using (Font textFont = new Font(font, selected ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(g, text, textFont, bounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
