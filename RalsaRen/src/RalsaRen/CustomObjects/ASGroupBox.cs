using System.Drawing;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Group box with a bold caption in the theme's font colour. The AS controls inside set their
    /// own fonts, so they stay regular.
    /// </summary>
    class ASGroupBox : GroupBox
    {
        public ASGroupBox()
        {
            this.ForeColor = UIUtil.GetFontForeColor();
            this.Font = new Font(this.Font, FontStyle.Bold);
            this.FlatStyle = FlatStyle.Flat;
        }
    }
}
