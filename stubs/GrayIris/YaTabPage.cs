// Stand-in for GrayIris.Utilities.UI.Controls.YaTabPage (third-party UI library that no registry serves).
using System.Windows.Forms;

namespace GrayIris.Utilities.UI.Controls
{
    /// <summary>
    /// One page of a YaTabControl; its Text is the caption of its tab.
    /// </summary>
    public class YaTabPage : Panel
    {
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The tab strip shows the caption, so it is drawn again.
                if (Parent != null)
                {
                    Parent.Invalidate();
                }
            }
        }
    }
}
