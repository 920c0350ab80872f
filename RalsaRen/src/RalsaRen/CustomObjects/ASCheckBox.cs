using System.Drawing;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Flat check box in the theme's font colour on a transparent background.
    /// </summary>
    class ASCheckBox : CheckBox
    {
        public ASCheckBox()
        {
            this.ForeColor = UIUtil.GetFontForeColor();
            this.BackColor = Color.Transparent;
            this.Font = new Font(this.Font, FontStyle.Regular);
            this.FlatStyle = FlatStyle.Flat;
        }
    }
}
