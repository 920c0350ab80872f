// Stand-in for GrayIris.Utilities.UI.Controls.YaTabDrawer (third-party UI library that no registry serves).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrayIris.Utilities.UI.Controls
{
    /// <summary>
    /// Draws one tab of a YaTabControl: a flat box with the page's text. Disposing releases its
    /// pen and brushes.
    /// </summary>
    public class YaTabDrawer : IDisposable
    {
        protected Pen _borderPen = new Pen(SystemColors.ControlDark);
        protected Brush _selectedBrush = new SolidBrush(SystemColors.Window);
        protected Brush _tabBrush = new SolidBrush(SystemColors.Control);

        /// <summary>
        /// Draws the tab in bounds; the selected tab is filled lighter and open at its bottom edge.
        /// </summary>
        public virtual void DrawTab(Graphics g, Rectangle bounds, string text, Font font, Color foreColor, bool selected)
        {
            g.FillRectangle(selected ? _selectedBrush : _tabBrush, bounds);
            g.DrawRectangle(_borderPen, bounds.X, bounds.Y, bounds.Width - 1, selected ? bounds.Height : bounds.Height - 1);
            TextRenderer.DrawText(g, text, font, bounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        public void Dispose()
        {
            _borderPen.Dispose();
            _selectedBrush.Dispose();
            _tabBrush.Dispose();
        }
    }
}
