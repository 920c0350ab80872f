using System.Drawing;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Label in the theme's font colour on a transparent background.
    /// </summary>
    class ASLabel : Label
    {
        public ASLabel()
        {
            this.ForeColor = UIUtil.GetFontForeColor();
            this.BackColor = Color.Transparent;
            this.Font = new Font(this.Font, FontStyle.Regular);
        }
    }
}
