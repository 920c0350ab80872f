/*
 * Makes a text-box column whose cell template is a TreeGridCell and which holds a default node
 * image. Clone puts that image onto the copy made by the base clone, so a duplicated column keeps
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

using Cursors = System.Windows.Forms.Cursors;

namespace AdvancedDataGridView
{
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        internal Image _defaultNodeImage;

        public TreeGridColumn()
        {
            this.CellTemplate = new TreeGridCell();
        }

        public override object Clone()
        {
            TreeGridColumn c = (TreeGridColumn)base.Clone();
            c._defaultNodeImage = _defaultNodeImage;
            return c;
        }

        public Image DefaultNodeImage
        {
            get
            {
                return _defaultNodeImage;
            }
            set
            {
                _defaultNodeImage = value;
            }
        }

    }
}
