// Stand-in for GrayIris.Utilities.TooltipHelper (third-party UI library that no registry serves).
using System.Windows.Forms;

namespace GrayIris.Utilities
{
    /// <summary>
    /// Helpers for the look of tooltips.
    /// </summary>
    public class TooltipHelper
    {
        /// <summary>
        /// Shows the tooltip's texts in balloons instead of plain rectangles.
        /// </summary>
        public static void SetBalloonStyle(ToolTip toolTip)
        {
            toolTip.IsBalloon = true;
        }
    }
}
