/*
 * Bold link label whose text, link and active colours all come from UIUtil, so pressing it does
 * not change its colour.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RalsaRen.CustomObjects
{
    internal class ASResultsLinkButton: LinkLabel
    {

        public ASResultsLinkButton()
        {
            this.Font = new Font(this.Font, FontStyle.Bold);
            this.ForeColor = this.ActiveLinkColor = this.LinkColor = UIUtil.GetResultsLinksColor();
        }
    }
}
