using System.Drawing;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Flat drop-down list in black regular text, to match ASTextBox.
    /// </summary>
    class ASComboBox : ComboBox
    {
        public ASComboBox()
        {
            this.ForeColor = Color.Black;
            this.Font = new Font(this.Font, FontStyle.Regular);
            this.FlatStyle = FlatStyle.Flat;
        }
    }
}
