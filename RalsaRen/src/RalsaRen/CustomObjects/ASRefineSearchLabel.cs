/*
 * A link label styled in bold, with header back color and refine-search fore color for normal and
 * active links.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RalsaRen.CustomObjects {
    class ASRefineSearchLabel:LinkLabel {
        public ASRefineSearchLabel()
        {
            this.BackColor = UIUtil.GetHeaderBackColor();
            this.Font = new Font(this.Font, FontStyle.Bold);
            this.ForeColor =
                this.ActiveLinkColor =
                this.LinkColor = UIUtil.GetRefineSearchTabForeColor();
        }
    }
}
