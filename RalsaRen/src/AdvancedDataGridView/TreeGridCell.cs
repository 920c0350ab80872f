using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>
    /// The cell of a TreeGridColumn: its text is indented by the node's level; in front of it a
    /// node with children has an expand/collapse glyph, and the column's node image follows.
    /// </summary>
    public class TreeGridCell : DataGridViewTextBoxCell
    {
        #region Fields

        /// <summary>
        /// The width of one level; the glyph sits in the middle of the node's own level.
        /// </summary>
        private const int _indentWidth = 16;
        private const int _glyphSize = 8;

        #endregion

        #region Properties

        private TreeGridNode Node
        {
            get
            {
                return this.OwningRow as TreeGridNode;
            }
        }

        private Image NodeImage
        {
            get
            {
                TreeGridColumn column = this.OwningColumn as TreeGridColumn;
                return column == null ? null : column.DefaultNodeImage;
            }
        }

        #endregion

        #region Methods

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            TreeGridNode node = this.Node;
            if (node == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            int level = node.Level;
            Image image = this.NodeImage;
            int indent = level * _indentWidth + (image == null ? 0 : image.Width + 2);
            // The text moves right by the indent; a copy of the style, as the grid may share it.
            DataGridViewCellStyle style = new DataGridViewCellStyle(cellStyle);
            Padding padding = style.Padding;
            style.Padding = new Padding(padding.Left + indent, padding.Top, padding.Right, padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);

            int center = cellBounds.Left + (level - 1) * _indentWidth + _indentWidth / 2;
            int middle = cellBounds.Top + cellBounds.Height / 2;
            Region clip = graphics.Clip;
            graphics.SetClip(cellBounds, CombineMode.Intersect);
            if (((TreeGridView)this.DataGridView).ShowLines)
                PaintLines(graphics, node, cellBounds, center, middle);
            if (node.HasChildren)
            {
                Rectangle glyph = new Rectangle(center - _glyphSize / 2, middle - _glyphSize / 2, _glyphSize, _glyphSize);
                graphics.FillRectangle(Brushes.White, glyph);
                graphics.DrawRectangle(SystemPens.ControlDarkDark, glyph);
                graphics.DrawLine(SystemPens.ControlText, glyph.Left + 2, middle, glyph.Right - 2, middle);
                if (!node.IsExpanded)
                    graphics.DrawLine(SystemPens.ControlText, center, glyph.Top + 2, center, glyph.Bottom - 2);
            }
            if (image != null)
                graphics.DrawImage(image, cellBounds.Left + level * _indentWidth, middle - image.Height / 2, image.Width, image.Height);
            graphics.Clip = clip;
        }

        /// <summary>
        /// Dotted lines: through the node's own level to its siblings, on to the text, and through
        /// the levels of ancestors that have siblings below.
        /// </summary>
        private static void PaintLines(Graphics graphics, TreeGridNode node, Rectangle cellBounds, int center, int middle)
        {
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                pen.DashStyle = DashStyle.Dot;
                TreeGridNodeCollection siblings = node.Parent.Nodes;
                bool first = node.Level == 1 && siblings[0] == node;
                bool last = siblings[siblings.Count - 1] == node;
                graphics.DrawLine(pen, center, first ? middle : cellBounds.Top, center, last ? middle : cellBounds.Bottom);
                graphics.DrawLine(pen, center, middle, center + _indentWidth / 2, middle);
                int x = center - _indentWidth;
                for (TreeGridNode parent = node.Parent; parent.Parent != null; parent = parent.Parent, x -= _indentWidth)
                {
                    TreeGridNodeCollection parentSiblings = parent.Parent.Nodes;
                    if (parentSiblings[parentSiblings.Count - 1] != parent)
                        graphics.DrawLine(pen, x, cellBounds.Top, x, cellBounds.Bottom);
                }
            }
        }

        /// <summary>
        /// A click on the glyph of a node with children expands or collapses it.
        /// </summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeGridNode node = this.Node;
            if (node == null || !node.HasChildren)
                return;
            int glyphLeft = (node.Level - 1) * _indentWidth;
            if (e.X >= glyphLeft && e.X < glyphLeft + _indentWidth)
            {
                TreeGridView grid = (TreeGridView)this.DataGridView;
                if (node.IsExpanded)
                    grid.CollapseNode(node);
                else
                    grid.ExpandNode(node);
            }
        }

        #endregion
    }
}
