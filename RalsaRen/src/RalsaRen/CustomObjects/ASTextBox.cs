/*
 * Text box with a flat single border whose colour is handed to a BorderDrawer after each window
 * message; the colour defaults to #CECFC6.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RalsaRen.CustomObjects
{
    class ASTextBox:TextBox
    {
        BorderDrawer borderDrawer = new BorderDrawer();

        public ASTextBox()
        {
            this.ForeColor = System.Drawing.Color.Black;
            this.Font = new Font(this.Font, FontStyle.Regular);
            this.BorderColor = ColorTranslator.FromHtml("#CECFC6");
            this.BorderStyle = BorderStyle.FixedSingle;
        }


        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            // Every message, after base handling, is passed on with the current size so the drawer
            // can paint the border.
            borderDrawer.DrawBorder(ref m, this.Width, this.Height);
        }

        public Color BorderColor
        {
            get
            {
                return borderDrawer.BorderColor;
            }
            set
            {
                borderDrawer.BorderColor = value;
                // Forces a repaint so a new colour shows at once.
                this.Invalidate();
            }
        }
    }
}
