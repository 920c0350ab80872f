/*
 * Picture box that shows a hand cursor when hovered.
 */
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    class FaxPictureBox : PictureBox
    {
        public FaxPictureBox()
        {
            this.Cursor = Cursors.Hand;
        }
    }
}
